using System.Collections.Generic;
using Assets.Scripts.Core.World;

namespace Assets.Scripts.Game.Widget
{
    /// <summary>
    /// Pops short texts as rising bubbles (UIBubbleTextItem) on the tip layer. A bubble that has
    /// finished is kept and reused for the next text.
    /// </summary>
    public class BubbleManager
    {
        private static BubbleManager sInstance;

        private readonly Stack<UIBubbleTextItem> mFreeItems = new Stack<UIBubbleTextItem>();

        public static BubbleManager Instance
        {
            get { return sInstance ?? (sInstance = new BubbleManager()); }
        }

        /// <summary>
        /// An empty text shows nothing.
        /// </summary>
        public void ShowBubble(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            UIBubbleTextItem item;
            if (mFreeItems.Count > 0)
            {
                item = mFreeItems.Pop();
            }
            else
            {
                item = new UIBubbleTextItem(LayerManager.Instance.GetLayerContainer(GameLayerType.TipLayer), text);
                item.OnPopFinished = OnPopFinished;
            }
            if (item.IsLoaded)
            {
                item.IsActive = true;
                item.StartPop(text);
            }
        }

        private void OnPopFinished(UIBubbleTextItem item)
        {
            item.IsActive = false;
            mFreeItems.Push(item);
        }
    }
}

using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
    /// <summary>
    /// A title, an optional icon and a content text, found among the children named "Title"
    /// (UILabel), "Icon" (UISprite) and "Content" (UILabel). The title is shown followed by the
    /// symbol (":" unless changed with SetSymbol); an empty title shows nothing.
    /// </summary>
    public class SimpleLabel : SkinAbleBehaviour
    {
        private UILabel mTitleLabel;
        private UILabel mContentLabel;
        private UISprite mIcon;
        private string mTitle = string.Empty;
        private string mContent = string.Empty;
        private string mSymbol = ":";

        protected override void InitSkin()
        {
            mTitleLabel = FindPart<UILabel>("Title");
            mContentLabel = FindPart<UILabel>("Content");
            mIcon = FindPart<UISprite>("Icon");
            Refresh();
        }

        private T FindPart<T>(string name) where T : Component
        {
            Transform part = transform.Find(name);
            return part != null ? part.GetComponent<T>() : null;
        }

        public void SetSymbol(string symbol)
        {
            mSymbol = symbol ?? string.Empty;
            ShowTitle();
        }

        public string Title
        {
            get { return mTitle; }
            set
            {
                CheckInit();
                mTitle = value ?? string.Empty;
                ShowTitle();
                Refresh();
            }
        }

        public string Content
        {
            get { return mContent; }
            set
            {
                CheckInit();
                mContent = value ?? string.Empty;
                if (mContentLabel != null)
                {
                    mContentLabel.text = mContent;
                }
                Refresh();
            }
        }

        /// <summary>
        /// An empty name hides the icon.
        /// </summary>
        public string IconName
        {
            set
            {
                CheckInit();
                if (mIcon != null)
                {
                    mIcon.spriteName = value;
                    mIcon.gameObject.SetActive(!string.IsNullOrEmpty(value));
                }
                Refresh();
            }
        }

        public bool IsActive
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        private void ShowTitle()
        {
            if (mTitleLabel != null)
            {
                mTitleLabel.text = mTitle.Length > 0 ? mTitle + mSymbol : string.Empty;
            }
        }

        /// <summary>
        /// Runs after each change; sizes the icon to its sprite.
        /// </summary>
        protected virtual void Refresh()
        {
            IconMakePixelPerfect();
        }

        protected void IconMakePixelPerfect()
        {
            if (mIcon != null)
            {
                mIcon.MakePixelPerfect();
            }
        }
    }
}

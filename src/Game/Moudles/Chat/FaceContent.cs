/*
 * Builds the emoticon picker. Once ChatManager supplies the face atlas, it cuts every sprite name
 * down to its frame prefix, drops duplicates and one excluded prefix, and fills the list with
 * UIFaceItem cells. SetData must supply a callback for selections to have any effect. Each
 * selection is passed through ChatUtil.FaceSimpleName and then into that callback.
 */
namespace Assets.Scripts.Game.Moudles.Chat
{
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    internal class FaceContent : UIWindow
    {
        private Action<string> callBack;
        private UIList faceList;

        public FaceContent(GameObject obj)
        {
            this.ViewRoot = obj;
        }

        public void SetData(Action<string> callBack)
        {
            this.callBack = callBack;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.faceList = base.FindChildComponent<UIList>("FaceList");
            this.faceList.onChange += new Action(this.OnSelectHandler);
            // The list is built inside the atlas callback, so it stays empty until the atlas is
            // delivered.
            ChatManager.Singleton.GetFaceAtlas(delegate (UIAtlas atlas) {
                List<string> dataList = new List<string>();
                using (IEnumerator<UISpriteData> enumerator = atlas.spriteList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        string item = enumerator.Current.name;
                        int index = item.LastIndexOf('_');
                        // Cuts just after the last underscore so every frame of one face maps to
                        // one key; names ending in "_03" and "_04" with the same stem both become
                        // that stem plus the underscore.
                        item = item.Remove(index + 1);
                        if ((item == "biaoqing_100_") || dataList.Contains(item))
                        {
                            continue;
                        }
                        dataList.Add(item);
                    }
                }
                int count = dataList.Count;
                // Lays entries out over three lines: 10 prefixes give ceil(10/3) = 4 per line.
                this.faceList.maxPerLine = Mathf.CeilToInt(((float) count) / 3f);
                this.faceList.Initialize<UIFaceItem>(count);
                // The picker is hidden right after its list is built.
                this.IsActive = false;
                this.faceList.SetDataProvider<string>(dataList, true, true);
            });
        }

        private void OnSelectHandler()
        {
            // Without a callback from SetData, selections are ignored.
            if (this.callBack != null)
            {
                string data = (string) this.faceList.SelectedItem;
                data = ChatUtil.FaceSimpleName(data);
                this.callBack(data);
            }
        }
    }
}

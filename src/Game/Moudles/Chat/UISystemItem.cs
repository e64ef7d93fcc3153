/*
 * A list cell for one system message. It converts the content's image markup, formats the result
 * as HTML and, once layout is done, sizes its background to the rendered text.
 */
namespace Assets.Scripts.Game.Moudles.Chat
{
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Widget;
    using System.Collections;
    using UnityEngine;

    internal class UISystemItem : ListItem
    {
        private UISprite bgSprite;
        private NGUIHTML outHtml;
        private ChatMessageData msgData;
        /// <summary>
        /// Minimum background height, 0x73 (115).
        /// </summary>
        private int minHeight = 0x73;

        public UISystemItem()
        {
            Load("Chat/UISystemItem", null);
        }

        protected override void OnData()
        {
            base.OnData();
            this.msgData = base.Data as ChatMessageData;
            // Inline images are drawn at 40 by 40.
            string str = ChatUtil.ConvertImage(this.msgData.Content, true, 40, 40);
            string html = ChatUtil.FormatMessageHtml(str, this.msgData.FromRoleName, this.msgData.FromRoleUuid, this.msgData.ToRoleName, this.msgData.ToRoleUuid, this.msgData.Scope, 30, false);
            this.outHtml.html = html;
            base.StartCoroutine(this.UpdateBg());
        }

        protected override void OnInitComponents()
        {
            this.bgSprite = base.FindChildComponent<UISprite>("Sprite_Bg");
            this.outHtml = base.FindChildComponent<NGUIHTML>("Html");
            this.outHtml.enabled = true;
        }

        private IEnumerator UpdateBg()
        {
            // Waits until the end of the frame so the HTML has been laid out before its bounds are
            // measured.
            yield return new WaitForEndOfFrame();
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(this.outHtml.transform, true);
            // Adds 70 of padding and clamps to minHeight: text 30 tall gives 100, which is raised
            // to 115, while text 80 tall gives 150.
            int height = ((int) b.size.y) + 70;
            if (height < this.minHeight)
            {
                height = this.minHeight;
            }
            this.bgSprite.height = height;
        }
    }
}

/*
 * Builds an invitation text from the server name, player name, spread id and game name, and shows
 * it. When the share sprite is clicked, the same text is shared through ActivitysManager.
 */
namespace Assets.Scripts.Game.Moudles.Activitys
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.Login;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using UnityEngine;

    internal class WindowSpreadPartner : UIWindow
    {
        private UILabel contentLabel;
        /// <summary>
        /// Filled in OnShow and passed unchanged to SpreadPartnerShare; it stays null until the
        /// window has been shown.
        /// </summary>
        private string content;
        public WindowSpreadPartner()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            ActivitysManager.Singleton.InitShareSDK();
            this.contentLabel = base.FindChildComponent<UILabel>("Label_Desc");
            AddChildMouseClickEvent("Sprite_Weixin", new EventHandler<EventArgs>(this.OnShare));
            AddChildMouseClickEvent("IconButton_Close", new EventHandler<EventArgs>(this.OnClose));
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        private void OnShare(object sender, EventArgs e)
        {
            ActivitysManager.Singleton.SpreadPartnerShare(this.content, null, null);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The window data becomes the id through ToString, and a missing id, server or
            // character becomes an empty string, so none of them stops the text being built; for
            // example, with no selected server the first format argument is empty.
            string expandId = (Data == null) ? string.Empty : Data.ToString();
            string serverName = (LoginController.Instance.SelectServer == null) ? string.Empty : LoginController.Instance.SelectServer.serverName;
            string playerName = (PlayerModelLocator.Singleton.character == null) ? string.Empty : PlayerModelLocator.Singleton.character.name;
            this.content = Lang.GetValue(MoudleName.activity, "spreadContent", new object[] { serverName, playerName, expandId, AppManager.Instance.AppSetting.GameName });
            this.contentLabel.text = this.content;
        }
    }
}

/*
 * Shows a maintenance notice. OnInitComponents sets the localized title and confirm label, and
 * OnShow fills the labels from a string passed as Data. Pressing confirm reloads the service
 * config and closes the window.
 */
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Login
{
    public class WindowMaintainNotice : UIWindow
    {
        private UILabel titleLabel;
        private UILabel contentLabel;

        private Widget.SimpleButton sureButton;
        private UILabel serverLabel;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            titleLabel = this.FindChildComponent<UILabel>("Label_Title");
            serverLabel = this.FindChildComponent<UILabel>("Server_Title");
            contentLabel = this.FindChildComponent<UILabel>("Label_Content");
            sureButton = this.FindChildComponent<Widget.SimpleButton>("SimpleButton_Sure");
            sureButton.Label = Lang.GetValue(MoudleName.common, "confirm");
            titleLabel.text = Lang.GetValue(MoudleName.maintainNotice, "notice");

            AddMouseClickEvent(sureButton.gameObject, closeHandler);
        }

        protected override void OnShow()
        {
            base.OnShow();

            if (Data == null)
            {
                return;
            }

            // Data is expected to be the notice text, optionally split into a server part and body
            // by '@'.
            string content = Data as string;

            if (content.IndexOf("@") != -1)
            {
                // For "A@B" the server label gets "A" and the content gets "B". Anything after a
                // second '@' is not shown.
                string[] contents = content.Split('@');

                serverLabel.text = contents[0];
                contentLabel.text = contents[1];
            }
            else
            {
                // Without '@', a localized title fills the server label and the whole string
                // becomes the content.
                serverLabel.text = Lang.GetValue(MoudleName.maintainNotice,"title");
                contentLabel.text = content;
            }
        }

        private void closeHandler(object sender, EventArgs e)
        {
            // The service config is reloaded before the window hides.
            LoginController.Instance.ReLoadServiceConfig();
            Hide();
        }
    }
}

/*
 * Displays one login server entry and reports clicks on it. SetValue stores a click callback and
 * the server, shows the server's name, and maps its state code to a status sprite. Clicking
 * anywhere on the item root calls OnItemClick, which passes that stored server to the callback.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config.App;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Moudles.Login
{
    public class ItemServer : UIView
    {
        private UILabel serverNameLabel;
        private UISprite statusSprite;
        public Action<object> callback;
        public object param;
        private static Dictionary<string, int> ya;

        public ItemServer()
            : base()
        {
            Load("Login/Item_Server");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            serverNameLabel = FindChildComponent<UILabel>("ServerName");
            statusSprite = FindChildComponent<UISprite>("StatusSprite");
            AddMouseClickEvent(ViewRoot, OnItemClick);
            // SetValue overwrites this text with the server's own name.
            serverNameLabel.text = "S38-雄霸天下(火爆)";
        }

        public void SetValue(Server server, Action<object> callback)
        {
            this.callback = callback;
            string state = string.Empty;
            // Codes "1" to "5" each select a sprite; any other value leaves state empty, so
            // spriteName is set to an empty string, e.g. "3" gives "label_g".
            switch (server.serverState)
            {
                //1-流畅，2-新开，3-火爆，4-维护，5-关闭
                case "1":
                    state = "label_b";
                    break;
                case "2":
                    state = "label_new";
                    break;
                case "3":
                    state = "label_g";
                    break;
                case "4":
                    state = "label_r";
                    break;
                case "5":
                    state = "label_grey";
                    break;
            }
            serverNameLabel.text = server.serverName;
            statusSprite.spriteName = state;
            // Kept as object so OnItemClick can pass it to the callback unchanged.
            param = server;
        }

        public void OnItemClick(object sender, EventArgs e)
        {
            // Passes whatever SetValue stored last; each SetValue replaces both the callback and
            // param.
            callback(param);
        }
    }
}

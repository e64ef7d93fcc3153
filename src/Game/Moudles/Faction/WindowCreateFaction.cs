/*
 * Lets the player name and create a guild, paying with either gold or silver. Each pay button
 * compares the player's currency with the guild template's cost and then calls CreateFaction.
 * CreateFaction checks the name, the guild member state and the player level, then sends the
 * create request with type 1 for gold or 2 for silver. The server reply arrives through the
 * "GC_GUILD_CREATE" notification. On code 1 it hides the window and offers a jump to the guild
 * scene; any other code shows the server message.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.guild;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction {
    /// <summary>
    /// 创建公会主窗口
    /// </summary>
    public class WindowCreateFaction : UIWindow {
        #region 界面组件变量

        //账号
        private UIInput createAccount;

        //白银创建 按钮
        private Assets.Scripts.Game.Widget.SimpleButton simpleButton_SilverCreate;

        //金币创建 按钮
        private Assets.Scripts.Game.Widget.SimpleButton simpleButton_GoldCreate;

        private UILabel label_FactionTitle;

        private UILabel label_SilverCostValue;

        private UILabel label_GoldCostValue;

        private UILabel label_LoginAccount;

        private GuildTemplate guildTemplate;

        private String inputString;

        #endregion 界面组件变量

        public WindowCreateFaction() {
        }

        protected override void OnInitComponents() {
            this.label_FactionTitle = this.FindChildComponent<UILabel>("Label_FactionTitle");
            this.label_FactionTitle.text = Lang.GetValue(MoudleName.faction, "labelFactionTitle");

            this.label_LoginAccount = this.FindChildComponent<UILabel>("Label_LoginAccount");
            this.label_LoginAccount.text = Lang.GetValue(MoudleName.faction, "labelCreateName");

            this.createAccount = this.FindChildComponent<UIInput>("Input_CreateAccount");

            this.label_SilverCostValue = this.FindChildComponent<UILabel>("Label_SilverCostValue");
            this.label_GoldCostValue = this.FindChildComponent<UILabel>("Label_GoldCostValue");
            this.simpleButton_SilverCreate = this.FindChildComponent<SimpleButton>("SimpleButton_SilverCreate");
            this.simpleButton_GoldCreate = this.FindChildComponent<SimpleButton>("SimpleButton_GoldCreate");
            this.simpleButton_GoldCreate.Label = Lang.GetValue(MoudleName.faction, "btnGoldCreate");
            this.simpleButton_SilverCreate.Label = Lang.GetValue(MoudleName.faction, "btnSilverCreate");
            AddMouseClickEvent(simpleButton_GoldCreate.gameObject, OnGoldCreate);
            AddMouseClickEvent(simpleButton_SilverCreate.gameObject, OnSilverCreate);
            AddChildMouseClickEvent("CloseButton", OnClose);
            AddChildMouseClickEvent("InputClear", OnClear);
            // This subscription is paired with the UnSubscribe in OnDestroy rather than with show
            // and hide, so it stays registered for the whole life of the window.
            NotificationManager.Instance.Subscribe("GC_GUILD_CREATE", GC_GUILD_CREATE);
        }

        protected override void OnShow() {
            base.OnShow();
            createAccount.defaultText = Lang.GetValue(MoudleName.faction, "tipInputName");
            // The template is re-read on every show so the displayed costs match it. The pay
            // handlers read it again before comparing, which also sets guildTemplate before
            // CreateFaction reads its level requirement.
            guildTemplate = GuildManager.Singleton.GetGuildTemplate();
            label_SilverCostValue.text = guildTemplate.Silver.ToString();
            label_GoldCostValue.text = guildTemplate.Glod.ToString();
        }

        private void OnClear(object sender, EventArgs e) {
            createAccount.value = string.Empty;
        }

        protected override void OnDestroy() {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_GUILD_CREATE", GC_GUILD_CREATE);
        }

        /// <summary>
        /// The payload is an object array with the result code at index 0 and a message at index 1.
        /// Unboxing with (byte)code only succeeds if the boxed value is exactly a byte.
        /// </summary>
        private void GC_GUILD_CREATE(MessageObject eb) {
            if (eb == null) return;
            object[] p = (object[])eb.MsgValue;
            object code = p[0];
            object msg = p[1];
            // Code 1 is the success path; every other code falls through to showing the server's
            // message as a bubble.
            if ((byte)code == 1) {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipCreateSuccess"));
                Hide();
                // The input still holds the typed name after Hide(), because nothing in this path
                // clears it, so the name can go into the success text.
                var text = string.Format(Lang.GetValue(MoudleName.faction, "tipSuccessJump"), this.createAccount.value);
                // Confirm hides the create window and opens the guild scene; cancel only hides it.
                TipManager.Instance.Alert(-1, text, true, delegate(bool res) {
                    if (res) {
                        WindowManager.HideWindow(Assets.Scripts.Game.Constant.WindowType.WINDOW_CREATEFACTION);
                        WindowManager.ShowWindow(Constant.WindowType.WINDOW_FACTIONSCENE);
                    }
                    else {
                        Hide();
                        WindowManager.HideWindow(Assets.Scripts.Game.Constant.WindowType.WINDOW_CREATEFACTION);
                    }
                }, Lang.GetValue(MoudleName.common, "confirm"), Lang.GetValue(MoudleName.common, "cancel"), string.Empty, string.Empty, false,false);
                return;
            }
            // Concatenating with string.Empty turns the message object into a string and yields an
            // empty string if msg is null.
            BubbleManager.Instance.ShowBubble(msg + string.Empty);
        }

        private void OnGoldCreate(object sender, EventArgs e) {
            guildTemplate = GuildManager.Singleton.GetGuildTemplate();
            var goldneeded = guildTemplate.Glod;
            var mygold = PlayerModelLocator.Singleton.TotalGold;
            // The gold cost is compared against TotalGold. For example, a cost of 100 with 120
            // gold passes and a cost of 100 with 80 gold shows tipNoGold.
            var hasgold = mygold >= goldneeded;
            if (hasgold) {
                // Type 1 tells the create request that gold is the payment.
                CreateFaction(1);
            }
            else {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipNoGold"));
            }
        }

        private void OnSilverCreate(object sender, EventArgs e) {
            guildTemplate = GuildManager.Singleton.GetGuildTemplate();
            // Silver is read as a role property, not from a dedicated total like gold.
            var mysilver = PlayerModelLocator.Singleton.GetProperty((int)Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_SILVER);
            var silverneeded = guildTemplate.Silver;
            var hassilver = mysilver >= silverneeded;
            if (hassilver) {
                // Type 2 tells the create request that silver is the payment.
                CreateFaction(2);
            }
            else {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipNoSilver"));
            }
        }

        /// <summary>
        /// The checks run in order: a non-empty name, then a member state other than 2, then the
        /// level. The first failing check shows its bubble and stops. guildTemplate must already be
        /// set, which both pay handlers do just before calling.
        /// </summary>
        private void CreateFaction(int createType) {
            var factionName = createAccount.value;
            if (string.IsNullOrEmpty(factionName)) {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipInputName"));
                return;
            }

            var falg = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_GUILD_MEMBER_STATE);
            // A member state of 2 blocks creation and shows the tipHaveRequestFaction message.
            if (falg == 2) {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.faction, "tipHaveRequestFaction"));
                return;
            }
            var mylevel = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL);
            var levelneeded = guildTemplate.CreateGuildNeedLevel;
            // For example, if CreateGuildNeedLevel is 20 and the player is level 18, tipShortLevel
            // is formatted with 20 and no request is sent.
            var hasEnough = mylevel >= levelneeded;
            if (hasEnough) {
                // Only the request is sent here; success or failure comes back later through
                // GC_GUILD_CREATE.
                GuildCGMessage.CG_GUILD_CREATE(factionName, (byte)createType);
            }
            else {
                BubbleManager.Instance.ShowBubble(string.Format(Lang.GetValue(MoudleName.faction, "tipShortLevel"), levelneeded));
            }
        }

        private void OnClose(object sender, EventArgs e) {
            Hide();
        }
    }
}

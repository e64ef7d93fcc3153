/*
 * Popup that shows a title, a description and a set of rewards. OpenTip stores its arguments in
 * static fields and asks WindowManager to show the window, and OnData reads those statics later,
 * so OpenTip is the entry point. A second OpenTip call before OnData replaces the first call's
 * data. Tapping the background block hides the window, toggles the battle win view and destroys
 * this window.
 */
namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.RenderUI;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.Template.reward;
    using System;
    using System.Collections.Generic;

    internal class WindowGetSanGuoZhi : UIWindow
    {
        /// <summary>
        /// Holds either an int reward template id or a List&lt;RewardInfo&gt;; any other value
        /// leaves the reward display unchanged.
        /// </summary>
        private static object TipData;
        private static string Title;
        private static string Content;
        private UILabel titleLbl;
        private UILabel contentLbl;
        private DropInfosDisplay prizes;
        private UIEffect uiEffect;

        public static void OpenTip(object mdata, string title, string desc, string image = "npc6", string name = "")
        {
            TipData = mdata;
            Title = title;
            Content = desc;
            WindowManager.ShowWindow(Constant.WindowType.WINDOW_GETSANGUOZHI, null, null, 0);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.titleLbl = base.FindChildComponent<UILabel>("LabelCanJuan");
            this.contentLbl = base.FindChildComponent<UILabel>("LabelDescription");
            this.prizes = new DropInfosDisplay(base.FindChild("RewardsDisplay", null), true, true, RewardStyle.Normal, 0x6c, true, false);
            this.uiEffect = new UIEffect(base.FindChild("UIEffect", null).transform);
            // The effect is loaded and its render queue is set once at init, not on each show.
            this.uiEffect.Load("eff_519_zdshengli-02", UIEffect.EffectLayerType.UI);
            this.uiEffect.SetShaderRenderQueue(0xc1c, false);
            base.AddChildMouseClickEvent("Bg_Block", new EventHandler<EventArgs>(this.OnClose));
        }

        protected override void OnData()
        {
            base.OnData();
            object tipData = TipData;
            this.titleLbl.text = Title;
            this.contentLbl.text = Content;
            // An int is looked up as a reward template and that template's Rewards are shown; a
            // list is passed to the display as it is.
            if (tipData is int)
            {
                int rewardId = (int) tipData;
                List<RewardInfo> rewards = RewardManager.Instance.GetRewardTemplateById(rewardId).Rewards;
                this.prizes.ShowDrops(rewards);
            }
            else if (tipData is List<RewardInfo>)
            {
                this.prizes.ShowDrops(tipData as List<RewardInfo>);
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            // The window is hidden first, then the battle win view is toggled, and then the window
            // is destroyed, so its components are built again the next time it opens.
            this.Hide();
            WindowManager.ToggleView(Constant.WindowType.WINDOW_BATTLEWIN, null);
            this.Destroy();
        }
    }
}

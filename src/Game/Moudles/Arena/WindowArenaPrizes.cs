/*
 * Shows a short rank-breakthrough popup. Callers use the static ShowArenaPrizes, which stores the
 * old rank, new rank and reward in static fields and toggles the window. OnShow then reads those
 * fields into the labels. The popup hides itself after autoHideTime seconds or on a mask click,
 * and both paths send ARENA_PLAY_REPLACE_ANIM.
 */
namespace Assets.Scripts.Game.Moudles.Arena
{
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.UI;
    using System;
    using System.Runtime.CompilerServices;
    using System.Collections;
    using UnityEngine;

    public class WindowArenaPrizes : UIWindow
    {
        private UILabel label_RankNum;
        private UILabel label_RankUpNum;
        private UILabel label_RewardNum;
        /// <summary>
        /// These statics are shared by every instance and are only set through ShowArenaPrizes.
        /// </summary>
        private static int RankNum;
        private static int RankUpNum;
        private static int RewardNum;
        private UILabel Label_Title;
        private UILabel Label_RankTitle;
        private UILabel Label_RankUp;
        private UILabel Label_TitleReward;
        private GameObject label_TitleRewardObj;
        /// <summary>
        /// Seconds before the popup hides on its own.
        /// </summary>
        private float autoHideTime = 3f;

        public WindowArenaPrizes()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.label_RankNum = base.FindChildComponent<UILabel>("Label_RankNum", null);
            this.label_RankUpNum = base.FindChildComponent<UILabel>("Label_RankUpNum", null);
            this.label_RewardNum = base.FindChildComponent<UILabel>("Label_RewardNum", null);
            this.Label_Title = base.FindChildComponent<UILabel>("Label_Title", null);
            this.Label_Title.text = Lang.GetValue(MoudleName.arena, "arenaRankBreak", new object[0]);
            this.Label_RankTitle = base.FindChildComponent<UILabel>("Label_RankTitle", null);
            this.Label_RankTitle.text = Lang.GetValue(MoudleName.arena, "arenaRankBreakTo", new object[0]);
            this.Label_RankUp = base.FindChildComponent<UILabel>("Label_RankUp", null);
            this.Label_RankUp.text = Lang.GetValue(MoudleName.arena, "arenaRankUp", new object[0]);
            this.Label_TitleReward = base.FindChildComponent<UILabel>("Label_TitleReward", null);
            this.Label_TitleReward.text = Lang.GetValue(MoudleName.arena, "arenaRankReward", new object[0]);
            this.label_TitleRewardObj = base.FindChild("Label_TitleReward", null);
            base.AddChildMouseClickEvent("Mask", new EventHandler<EventArgs>(this.OnClose));
        }

        /// <summary>
        /// WindowArena passes (oldRank, newRank, topYuanbao). The fields must be set before
        /// ToggleView, because OnShow reads them.
        /// </summary>
        public static void ShowArenaPrizes(int rankNum, int rankUpNum, int rewardNum)
        {
            RankNum = rankNum;
            RankUpNum = rankUpNum;
            RewardNum = rewardNum;
            WindowManager.ToggleView(WindowType.Window_ARENAPRIZES, null);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Example: RankNum 120 and RankUpNum 85 show 85 as the new rank and 35 as the gain.
            this.label_RankNum.text = RankUpNum.ToString();
            this.label_RankUpNum.text = (RankNum - RankUpNum).ToString();
            // A zero reward hides the reward title, while its number label is still written.
            this.label_TitleRewardObj.SetActive(RewardNum != 0);
            this.label_RewardNum.text = RewardNum.ToString();
            // Stopping the running coroutines first makes a repeated show restart the full timer.
            base.StopAllCoroutines();
            base.StartCoroutine(this.DoAutoHide());
        }

        private IEnumerator DoAutoHide()
        {
            yield return new WaitForSeconds(this.autoHideTime);
            this.Hide();
            NotificationManager.Instance.Notify(NotificationType.ARENA_PLAY_REPLACE_ANIM, new object[0]);
        }

        /// <summary>
        /// The mask click does the same as the timer: it hides the popup and sends the
        /// replace-animation notification.
        /// </summary>
        protected virtual void OnClose(object sender, EventArgs e)
        {
            this.Hide();
            NotificationManager.Instance.Notify(NotificationType.ARENA_PLAY_REPLACE_ANIM, new object[0]);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}

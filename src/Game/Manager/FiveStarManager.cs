/*
 * Shows the five-star window once the server sends outlink info. Init subscribes to
 * GC_OUTLINK_INFO, and the handler stores the address and reward id and sets the show flag.
 * CheckFiveStar opens the window only while that flag is set, no guide is running, no notice is up
 * and no battle is in progress. Complete clears the flag and notifies the server.
 */
namespace Assets.Scripts.Game.Manager
{
    using Assets.Scripts.Core;
    using Assets.Scripts.Core.Manager;
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Message;
    using Assets.Scripts.Game.Moudles.Battle;
    using System;

    internal class FiveStarManager
    {
        public int rewardId;
        private bool isCanShow;
        public string address = string.Empty;

        public static FiveStarManager Singleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new FiveStarManager();
                }
                return instance;
            }
        }

        public void Reset()
        {
            instance = null;
        }

        public void Init()
        {
            NotificationManager.Instance.Subscribe(NotificationType.GC_OUTLINK_INFO, new NotificationManager.MsgCallback(this.GC_OUTLINK_INFO));
        }

        private void GC_OUTLINK_INFO(MessageObject eb)
        {
            // Payload layout: [0] address string, [1] reward id int.
            object[] values = (object[])eb.MsgValue;
            this.address = (string)values[0];
            this.rewardId = (int)values[1];
            this.isCanShow = true;
            this.CheckFiveStar();
        }

        /// <summary>
        /// When a condition fails, the flag stays set, so a later call can still open the window.
        /// </summary>
        public void CheckFiveStar()
        {
            if ((this.isCanShow && !GuideManager.Singleton.IsRunning) && (!GuideManager.Singleton.isExistNotice && (BattleResult.CurBattleStatus == BattleResult.BATTLESTATUS.NONE)))
            {
                WindowManager.ToggleView(WindowType.WINDOW_FIVE_STAR, null);
            }
        }

        public void Complete()
        {
            this.isCanShow = false;
            EngageCGMessage.CG_CLICK_OUTLINK();
        }

        private static FiveStarManager instance = null;
    }
}

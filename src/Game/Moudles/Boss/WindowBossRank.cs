/*
 * Shows world boss rankings in four tabs. Each tab asks the server for rank type 1–4 and relabels
 * the value column. A GC_WORLD_BOSS_RANK reply carries the rank type, the player's rank, the
 * player's value and the rank rows. The handler fills the list and the player's own row. It then
 * creates reward icons for that rank from WorldBossManager under the "Reward" child. Reset
 * destroys the icons before each tab request. The subscription lasts from OnInitComponents to
 * OnDestroy.
 */
using System.Collections.Generic;

using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Boss.Item;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Template.WorldBoss;
namespace Assets.Scripts.Game.Moudles.Boss
{
    public class WindowBossRank : UIWindow
    {
        private ToggleGroup menuGroup;

        private SimpleButton pointRankButton;
        private SimpleButton damegeRankButton;
        private SimpleButton killRankButton;
        private SimpleButton fationRankButton;

        private UILabel titleLabel;
        private UILabel rankLabel;
        private UILabel playerNameLabel;
        private UILabel awardNameLabel;
        private UILabel killCountLabel;

        private UILabel myRankLabel;
        private UILabel myNameLabel;
        private UILabel myKillCountLabel;

        private UITable awardGrid;

        private UISprite clostBtn;

        private UIList rankList;

        /// <summary>
        /// Holds every icon created by the reply handler, so Reset can destroy them.
        /// </summary>
        List<UIRewardItem> rewardItems;

        /// <summary>
        /// Starts at 1 and is overwritten by each reply's data[0]. It decides the name shown and
        /// the awards looked up.
        /// </summary>
        byte rankType = 1;
        /// <summary>
        /// int.MaxValue shows the "norank" text instead of a number.
        /// </summary>
        private int currentRank;
        List<RankMsgInfoData> bossRankInfo;
        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            titleLabel = FindChildComponent<UILabel>("Title");
            titleLabel.text = Lang.GetValue(MoudleName.worldboss, "rankList");

            rankLabel = FindChildComponent<UILabel>("RankLabel");
            rankLabel.text = Lang.GetValue(MoudleName.worldboss, "rank");//"排名";

            playerNameLabel = FindChildComponent<UILabel>("PlayerNameLabel");
            playerNameLabel.text = Lang.GetValue(MoudleName.worldboss, "playerName");//"玩家名称";

            awardNameLabel = FindChildComponent<UILabel>("AwardNameLabel");
            awardNameLabel.text = Lang.GetValue(MoudleName.worldboss, "awardName"); //"奖励";

            killCountLabel = FindChildComponent<UILabel>("KillCountLabel");//"累计击杀数";

            pointRankButton = FindChildComponent<SimpleButton>("SimpleButton_PeerlessRank");
            damegeRankButton = FindChildComponent<SimpleButton>("SimpleButton_DamageRank");
            killRankButton = FindChildComponent<SimpleButton>("SimpleButton_KillNumReward");
            fationRankButton = FindChildComponent<SimpleButton>("SimpleButton_AllianceReward");

            pointRankButton.Label = Lang.GetValue(MoudleName.worldboss, "unrivaledList");
            damegeRankButton.Label = Lang.GetValue(MoudleName.worldboss, "damageList");
            killRankButton.Label = Lang.GetValue(MoudleName.worldboss, "killList");
            fationRankButton.Label = Lang.GetValue(MoudleName.worldboss, "fationList");

            myRankLabel = FindChildComponent<UILabel>("RankValue");
            myNameLabel = FindChildComponent<UILabel>("PlayerName");
            myKillCountLabel = FindChildComponent<UILabel>("MyKillCountLabel");


            clostBtn = FindChildComponent<UISprite>("Sprite_Exit");

            rankList = FindChildComponent<UIList>("RankList");
            rankList.Initialize<BossRankItem>(5);

            menuGroup = FindChildComponent<ToggleGroup>("MenuGroup");
            menuGroup.OnChange += OnChanegMenu;

            rewardItems = new List<UIRewardItem>();
            AddChildMouseClickEvent("Sprite_Exit", onCloseHandler);

            NotificationManager.Instance.Subscribe("GC_WORLD_BOSS_RANK", GC_WORLD_BOSS_RANK);
        }

        protected override void OnShow()
        {
            base.OnShow();
            menuGroup.SelectIndex = 0;
            OnChanegMenu();
        }

        void OnChanegMenu()
        {
            // Clears the old icons before the new request, so the previous tab's rewards vanish
            // while waiting for the reply.
            Reset();
            // Tab index n requests rank type n+1. Tabs 0 and 3 share the unrivaledPoint column
            // label. Any other index sends nothing.
            switch(menuGroup.SelectIndex)
            {
                case 0:
                    killCountLabel.text = Lang.GetValue(MoudleName.worldboss, "unrivaledPoint");
                    WorldbossCGMessage.CG_WORLD_BOSS_RANK(1);
                    break;
                case 1:
                    killCountLabel.text = Lang.GetValue(MoudleName.worldboss, "damagePoint");
                    WorldbossCGMessage.CG_WORLD_BOSS_RANK(2);
                    break;
                case 2:
                    killCountLabel.text = Lang.GetValue(MoudleName.worldboss, "killCount");
                    WorldbossCGMessage.CG_WORLD_BOSS_RANK(3);
                    break;
                case 3:
                    killCountLabel.text = Lang.GetValue(MoudleName.worldboss, "unrivaledPoint");
                    WorldbossCGMessage.CG_WORLD_BOSS_RANK(4);
                    break;
            }


        }

        void GC_WORLD_BOSS_RANK(MessageObject eb)
        {
            // Expects [0] a byte rank type, [1] an int rank, [2] a long value and [3] the row
            // list. Unboxing needs those exact types, so for example a boxed int in [0] throws
            // InvalidCastException.
            object[] data = (object[])eb.MsgValue;
            this.rankType = (byte)data[0];
            currentRank = (int)data[1];
            if (currentRank == int.MaxValue)
            {
                myRankLabel.text = Lang.GetValue(MoudleName.worldboss, "norank");
            }
            else
            {
                myRankLabel.text = currentRank.ToString();
            }
            bossRankInfo = (List<RankMsgInfoData>)data[3];
            rankList.SetDataProvider(bossRankInfo);
            // The player's value, turned into plain decimal text by concatenating it with
            // string.Empty.
            myKillCountLabel.text = (long)data[2] + string.Empty;
            if (rankType == 4)
            {
                // Only rank type 4 replaces the character name with player string property 506.
                myNameLabel.text = PlayerModelLocator.Singleton.GetStringProperty(506);//所属军团
            }
            else
            {
                myNameLabel.text = PlayerModelLocator.Singleton.character.name;   //玩家名称 
            }
            

            // Looked up by rank and type even when the rank is int.MaxValue. A null result leaves
            // no icons.
            List<BonusInfo> awards = WorldBossManager.Singleton.getAwardsByRankIndex(currentRank, rankType);
            if (awards == null)
            {
                return;
            }
            int i = 0;
            foreach (BonusInfo item in awards)
            {
                // Entries with BonusType 0 are skipped without advancing i, so the icons after
                // them stay packed with no gap.
                if (item.BonusType == 0)
                {
                    continue;
                }
                UnityEngine.Debug.Log(item.BonusType + "  " + item.BonusValue);
                UIRewardItem rewardV = new UIRewardItem(FindChild("Reward").transform,
                                                                      false, true, RewardStyle.Horizontal);
                rewardV.SetData((RewardConstent.RewardType)item.BonusType, item.BonusId, item.BonusValue);
                // Icons step 150 units right from x 60 at y -6. Example: i 0, 1 and 2 give x 60,
                // 210 and 360.
                rewardV.ViewRoot.transform.localPosition = new UnityEngine.Vector3(i * 150f + 60f, -6 , 0);

                rewardItems.Add(rewardV);
                i++;
            }
        }

        private void Reset()
        {
            int amount = rewardItems.Count;
            // Destroys every icon, walking from the end of the list, then empties the list.
            for (var i = amount - 1; i >= 0; i--)
            {
                UIRewardItem rewardV = rewardItems[i];
                rewardV.Destroy();
            }
            rewardItems.Clear();

        }
        /// <summary>
        /// Only hides the window. Existing icons stay until the next tab change calls Reset.
        /// </summary>
        private void onCloseHandler(object sender, System.EventArgs e)
        {
            Hide();
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Paired with the init-time Subscribe, so the handler does not run for a destroyed
            // window.
            NotificationManager.Instance.UnSubscribe("GC_WORLD_BOSS_RANK", GC_WORLD_BOSS_RANK);
        }
    }
}

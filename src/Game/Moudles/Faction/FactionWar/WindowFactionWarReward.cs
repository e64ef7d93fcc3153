/*
 * A window that previews the star-based rewards of the guild battle, together with its row type.
 * On init it fills the fixed labels, sets up the list with ItemFactionWarReward rows and
 * subscribes to GC_GUILD_BATTLE_STAR_BONUS. OnShow sends the star bonus request and at once shows
 * the current star count held by GuildModelLocator. The list is filled later, when the reply's
 * list of StarBonusInfoData arrives. Each row shows its star level, passes its reward id to a
 * DropInfosDisplay, and makes the reward icons forward drags to the enclosing scroll view.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Faction.FactionWar
{
    public class WindowFactionWarReward : UIWindow
    {
        private UILabel Label_Name;
        private UILabel Label_SelfCurentAttName;
        private UILabel starLabel;
        private UILabel tipLabel;
        private UIList rewardList;

        public WindowFactionWarReward()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            tipLabel = this.FindChildComponent<UILabel>("Label_Tip");
            tipLabel.text = Lang.GetValue(MoudleName.factionWar, "endRewardTip");
            Label_Name = this.FindChildComponent<UILabel>("Label_Name");
            Label_Name.text = Lang.GetValue(MoudleName.unique, "rewardPreCheck");
            Label_SelfCurentAttName = this.FindChildComponent<UILabel>("Label_SelfCurentAttName");
            Label_SelfCurentAttName.text = Lang.GetValue(MoudleName.unique, "cur");
            starLabel = this.FindChildComponent<UILabel>("Label_CurrentValue");
            rewardList = this.FindChildComponent<UIList>("RewardList");
            rewardList.Initialize<ItemFactionWarReward>(5);
            AddChildMouseClickEvent("IconButton_Close", OnClickClose);
            // Subscribed once at init and removed only in OnDestroy, so replies also reach a
            // hidden window.
            NotificationManager.Instance.Subscribe("GC_GUILD_BATTLE_STAR_BONUS", GC_GUILD_BATTLE_STAR_BONUS);
        }
        protected override void OnShow()
        {
            base.OnShow();
            GuildbattleCGMessage.CG_GUILD_BATTLE_STAR_BONUS();
            // The star count comes from the model at show time; the bonus reply handler never
            // updates this label.
            starLabel.text = GuildModelLocator.Singleton.FactionWarCurrentStar.ToString();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_GUILD_BATTLE_STAR_BONUS", GC_GUILD_BATTLE_STAR_BONUS);
        }

        private void OnClickClose(object sender, System.EventArgs e)
        {
            Hide();
        }
        
        private void GC_GUILD_BATTLE_STAR_BONUS(MessageObject msgObj)
        {
            // A payload of another type throws on this cast. A null list is skipped, and the list
            // keeps its previous rows.
            List<StarBonusInfoData> starRewardList = (List<StarBonusInfoData>)msgObj.MsgValue;
            if (null != starRewardList)
            {
                rewardList.SetDataProvider(starRewardList);
            }
        }
    }
    public class ItemFactionWarReward : ListItem
    {
        private UILabel starTitleLabel;
        private UILabel starValueLabel;
        private DropInfosDisplay rewardInfo;
        private UIGrid grid;

        public ItemFactionWarReward()
        {
            this.Load("Faction/FactionWar/ItemFactionWarReward");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            starTitleLabel = this.FindChildComponent<UILabel>("PreLbl");
            starTitleLabel.text = Lang.GetValue(MoudleName.unique, "reach");
            starValueLabel = this.FindChildComponent<UILabel>("StarLbl");
            rewardInfo = new DropInfosDisplay(this.FindChild("DropRewards"), false, true, RewardStyle.Normal, 90);
            grid = this.FindChildComponent<UIGrid>("Grid");
        }

        protected override void OnData()
        {
            base.OnData();
            StarBonusInfoData starInfo = this.Data as StarBonusInfoData;
            if (starInfo == null)
            {
                return;
            }
            starValueLabel.text = starInfo.starLv.ToString();
            rewardInfo.Data = starInfo.rewardId;
            // The grid's children are read after rewardInfo.Data is set, so the icons present at
            // that point are the ones that get forwarders.
            var items = grid.GetChildList();
            // Reward icons get a drag forwarder so dragging over them still scrolls the parent
            // list; an icon that already has one reuses it.
            foreach (var v in items)
            {
                UIDragScrollView scroll = NGUITools.AddMissingComponent<UIDragScrollView>(v.gameObject);
                // This runs on every OnData, so a reused row is pointed at the UIScrollView found
                // on its ViewRoot's parent each time. If the parent has none, scrollView is set to
                // null.
                scroll.scrollView = ViewRoot.transform.parent.GetComponent<UIScrollView>();
            }
        }
    }
}

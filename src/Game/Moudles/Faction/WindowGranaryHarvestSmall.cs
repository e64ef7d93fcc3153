/*
 * Shows the confirmation window for a small harvest and prices each harvest by how many are left
 * today. OnShow sends a left-times request and fills the description text. The
 * GC_GUILD_SMALL_HARVEST_LEFTTIMES handler turns the remaining count into CurrentTimes and shows
 * the matching cost from GuildManager. OnSure checks that cost against the guild's total
 * contribution, then either shows a bubble or sends the harvest request and hides. The
 * subscription made in OnInitComponents lasts until OnDestroy, so replies update the labels even
 * while the window is hidden.
 */
using Assets.Scripts.Core.World;
using UnityEngine;
using Assets.Scripts.Core.World.UI;

using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template.engage;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.Template.activity;
using Assets.Scripts.Game.Template.guild;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Game.Moudles.Home;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Core;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowGranaryHarvestSmall : UIWindow
    {
         private UILabel titleLabel;
         private UILabel jiansheduLabel;
         private UILabel costLabel;
         private UILabel openLabel;
         private UILabel titleHarvestLabel;
         private UILabel descLabel;
         private UILabel leftTimesLabel;
         private UILabel tipLabel;        
         private UILabel costTitleLabel;        
         private SimpleButton cancelButton;
         private SimpleButton sureButton;
         /// <summary>
         /// One-based number of the harvest the next confirm would make. It stays 1 until the
         /// left-times reply arrives, so a confirm before that is priced as the first harvest.
         /// </summary>
         private int CurrentTimes = 1;

        public WindowGranaryHarvestSmall()
        { 
        
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            titleLabel = FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.faction, "harvestSmallTitle");

            jiansheduLabel=FindChildComponent<UILabel>("JiansheduLabel");
            costLabel=FindChildComponent<UILabel>("CostLabel");            
            jiansheduLabel.text=Lang.GetValue(MoudleName.faction,"jianshedu");
            
            openLabel=FindChildComponent<UILabel>("Open_Label");
            openLabel.text=Lang.GetValue(MoudleName.faction,"openHarvest");

            titleHarvestLabel=FindChildComponent<UILabel>("TitleHarvest_Label");
            titleHarvestLabel.text="“"+Lang.GetValue(MoudleName.faction,"harvestSmallTitle")+"”";

            descLabel=FindChildComponent<UILabel>("Harvest_Label");
            leftTimesLabel=FindChildComponent<UILabel>("LeftTimes_TipLabel");

            tipLabel=FindChildComponent<UILabel>("DescLabel");
            tipLabel.text=Lang.GetValue(MoudleName.faction,"harvestSmallTip");

            costTitleLabel=FindChildComponent<UILabel>("CostTitle_Label");
            costTitleLabel.text=Lang.GetValue(MoudleName.faction,"costOrNot");

            cancelButton = FindChildComponent<SimpleButton>("SimpleButton_Cancel");
            cancelButton.Label = Lang.GetValue(MoudleName.common, "cancel");

            sureButton = FindChildComponent<SimpleButton>("SimpleButton_Sure");
            sureButton.Label = Lang.GetValue(MoudleName.common, "confirm");


            AddMouseClickEvent(sureButton.gameObject, OnSure);
            AddMouseClickEvent(cancelButton.gameObject, OnCancel); 
            AddChildMouseClickEvent("IconButton_Close", OnClose);

            // Paired with the UnSubscribe in OnDestroy. The handler writes to labels found above,
            // so it must not be registered before they are looked up.
            NotificationManager.Instance.Subscribe("GC_GUILD_SMALL_HARVEST_LEFTTIMES", GC_GUILD_SMALL_HARVEST_LEFTTIMES);
        }

        private void GC_GUILD_SMALL_HARVEST_LEFTTIMES(MessageObject messageObject)
        {
             // MsgValue must hold a boxed int. Unboxing any other boxed type to int throws.
             int leftTimes =(int)messageObject.MsgValue; 

             leftTimesLabel.text=Lang.GetValue(MoudleName.faction,"harvestSmallLeftTimes",leftTimes);

            //依据剩余数量的多少决定费用.
            int totalTimes=GuildManager.Singleton.GetHarvestSmallTotalTimes();
            // Turns the remaining count into the number of the next harvest. With 5 in total and 3
            // left, harvests 1 and 2 are used, so CurrentTimes = 5 - 3 + 1 = 3. With 0 left it
            // becomes 6, and that value is still priced and shown.
            CurrentTimes=totalTimes-leftTimes+1;
            costLabel.text=GuildManager.Singleton.GetHarvestSmallCostByTimes(CurrentTimes).ToString();

             
        }

        protected override void OnShow()
        {         
            base.OnShow();                                                                       
            //消息请求 
            GuildCGMessage.CG_GUILD_SMALL_HARVEST_LEFTTIMES();
            string titleStr= "“"+Lang.GetValue(MoudleName.faction,"harvestSmallTitle")+"”";
            // The description always gets 1 as its second argument, whatever the current harvest
            // count is.
            descLabel.text = Lang.GetValue(MoudleName.faction, "harvestDesc",titleStr,1);
            
        }

        private void OnSure(object sender, System.EventArgs e)
        {
            // The cost is priced again from CurrentTimes at click time, so it matches the cost
            // label as long as no newer left-times reply came in between.
            int cost=GuildManager.Singleton.GetHarvestSmallCostByTimes(CurrentTimes);
           // The check uses the guild's total contribution (curTotalContirb), not the player's own
           // contribution.
           if (cost > GuildModelLocator.Singleton.curTotalContirb)
           {
               //弹窗提示没钱了
               TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "jiansheShort"),null, CSS.Styles.STYLE_GREEN_TIP_Label);
               return;
           }
            //消息请求
           GuildCGMessage.CG_GUILD_SMALL_HARVEST();
           // The window hides as soon as the request is sent. It does not wait for a server
           // result, and any failure is handled elsewhere.
           Hide();
        }

        private void OnCancel(object sender, System.EventArgs e)
        {
            Hide();
        }

        private void OnClose(object sender, System.EventArgs e)
        {
            Hide();
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();

            NotificationManager.Instance.UnSubscribe("GC_GUILD_SMALL_HARVEST_LEFTTIMES", GC_GUILD_SMALL_HARVEST_LEFTTIMES);
        }

    }
}

/*
 * A window that describes the rotary table's prize pool: its name, its current total gold and how
 * much gold each draw adds. No Data is used. OnShow reads RotaryTableManager each time the window
 * opens. currentRotaryType 1 selects the normal pool, and any other value selects the deluxe pool.
 * Both close controls just hide the window.
 */
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Template.Richman;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.Manager;

namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    public class WindowBonusPool : UIWindow
    {
        private UILabel titleLabel;
        private UILabel totalGoldLabel;
        private UILabel tipLabel;

        public WindowBonusPool() 
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Label_Title");
            totalGoldLabel = FindChildComponent<UILabel>("Label_TotalGold");
            tipLabel = FindChildComponent<UILabel>("Label_Tip");
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            UIView.AddMouseClickEvent(FindChild("SimpleButton_Close"), OnClose);
        }

        /// <summary>
        /// The texts are filled on every show, not once at init, so reopening reflects the
        /// manager's current totals.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            // Only the value 1 picks the normal pool. 0, 2 or any other value shows the deluxe
            // figures.
            if (RotaryTableManager.Singleton.currentRotaryType == 1)
            {
                titleLabel.text = Lang.GetValue(MoudleName.rotaryTable, "poolNormal");
                // The gold amounts go in as format arguments of the localized strings, not as
                // plain text.
                totalGoldLabel.text = Lang.GetValue(MoudleName.rotaryTable, "poolTotalGold", RotaryTableManager.Singleton.commonTotalGold);
                tipLabel.text = Lang.GetValue(MoudleName.rotaryTable, "poolGoldAddTip", RotaryTableManager.Singleton.commonAddGold);  
            }
            else
            {
                titleLabel.text = Lang.GetValue(MoudleName.rotaryTable, "poolDelux");
                totalGoldLabel.text = Lang.GetValue(MoudleName.rotaryTable, "poolTotalGold", RotaryTableManager.Singleton.deluxeTotalGold);
                tipLabel.text = Lang.GetValue(MoudleName.rotaryTable, "poolGoldAddTip", RotaryTableManager.Singleton.deluxeAddGold);  
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }
}

/*
 * Opens a list of meltable treasures and reports the player's pick through the static OnMeltCommit
 * callback. OpenSelectTreasure sorts the candidates with TreasureManager.TreasureCompare, then
 * takes one of three paths. With no candidates it shows a bubble. When auto-adding, it passes the
 * first sorted entry straight to the callback. Otherwise it opens this window with the list as
 * Data. Each row is a UISelectTreasureItem, which invokes the callback and closes this window.
 */
namespace Assets.Scripts.Game.Moudles.Plunder
{
    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Constant;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;

    internal class WindowSelectMeltTreasure : UIWindow
    {
        private UIList treasureList;
        private List<CommonItemData> itemList;
        /// <summary>
        /// Shared static hook: whoever sets it receives the chosen CommonItemData, and while it is
        /// null, picks are dropped.
        /// </summary>
        public static Action<CommonItemData> OnMeltCommit;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            UILabel label = base.FindChildComponent<UILabel>("Label_Title");
            label.text = Lang.GetValue(MoudleName.treasureWindow, "selectTitle");
            this.treasureList = base.FindChildComponent<UIList>("TreatureList");
            this.treasureList.Initialize<UISelectTreasureItem>(10);
            base.AddChildMouseClickEvent("IconButton_Close", new EventHandler<EventArgs>(this.OnClose));
        }

        public static void OpenSelectTreasure(bool audoAdd = false)
        {
            List<CommonItemData> getCanMeltTreasure = TreasureManager.Singleton.GetCanMeltTreasure;
            // Sort runs in place on the returned list; index 0 after sorting is the entry auto-add
            // uses.
            getCanMeltTreasure.Sort(new Comparison<CommonItemData>(TreasureManager.TreasureCompare));
            if (getCanMeltTreasure.Count == 0)
            {
                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.plunder, "meltNoHave"));
            }
            else if (audoAdd)
            {
                // Auto-add never opens the window; with no callback set, nothing happens at all.
                if (OnMeltCommit != null)
                {
                    OnMeltCommit(getCanMeltTreasure[0]);
                }
            }
            else
            {
                WindowManager.ToggleView(WindowType.WINDOW_SELECT_MELT_TREATURE, getCanMeltTreasure);
            }
        }

        protected override void OnData()
        {
            base.OnData();
            if (base.Data != null)
            {
                // Data must be a List<CommonItemData>; null Data leaves the previous list on
                // screen.
                this.itemList = (List<CommonItemData>) base.Data;
                this.treasureList.SetDataProvider<CommonItemData>(this.itemList, true, true);
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            base.Hide();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}

/*
 * Lists the four country lottery entries, marking the current one, the one after it in order, and
 * all others. OnInitComponents builds one ZhenyingItem per child ZhenItem1 to ZhenItem4. OnShow
 * pairs each item by index with PubManager.LotteryCountryTemplates and gives it a status. Hide
 * detaches every item's clock handlers.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config.Platform;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Lottery;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using Timer = System.Timers.Timer;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Assets.Scripts.Game.Moudles.Pub
{
    class WindowZhenyingInfo : UIWindow
    {
        List<ZhenyingItem> itemList;
        public WindowZhenyingInfo() { }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            itemList = new List<ZhenyingItem>();
            for (int i = 1; i <= 4; i++)
            {
                ZhenyingItem item = new ZhenyingItem(FindChild("ZhenItem" + i));
                itemList.Add(item);
            }
            AddChildMouseClickEvent("IconButton_Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();

            int index = 0;
            // The current country's template supplies the order that the status of each entry is
            // measured from.
            LotteryCountryTemplate currenZhenYingTemplate = PubManager.Singleton.GetLotteryCountryTemplate(PubManager.Singleton.zhenyingCountry);
            int curOrder = currenZhenYingTemplate.Order;
            // The order wraps after 4: current 2 gives next 3, and current 4 gives 0, which marks
            // only a template whose Order is 0.
            int nextOrder = curOrder < 4 ? curOrder + 1 : 0;
            foreach (ZhenyingItem item in itemList)
            {
                // Pairing is by position, so the template list needs at least as many entries as
                // there are items.
                LotteryCountryTemplate t = PubManager.Singleton.LotteryCountryTemplates[index];
                if (t.Order == curOrder)
                {
                    item.SetData(t, 0);
                }
                else if (t.Order == nextOrder)
                {
                    item.SetData(t, 1);
                }
                else
                {
                    // Status 3 is the greyed, inactive state in ZhenyingItem.SetData.
                    item.SetData(t, 3);
                }
                index++;
            }
        }

        void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Clearing the clocks here, after OnClose as well, stops hidden items from redrawing or
        /// reacting to the shared clock.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            foreach (ZhenyingItem item in itemList)
            {
                item.ClearClock();
            }
        }
    }
}

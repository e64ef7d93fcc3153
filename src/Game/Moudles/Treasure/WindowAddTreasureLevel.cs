/*
 * Lets the player pick which treasures to spend as experience for leveling another treasure.
 * TreasureDetailManager holds the state: the candidate list, the chosen costs, the gained Exp and
 * the NeedExp. Each time the window shows, it rebuilds the list from the manager. Each row's
 * checkbox reports its choice back to the manager by item index. The two labels re-read the
 * manager's totals whenever the manager's level-up notification fires. Both buttons return to the
 * treasure detail window, but only the close button clears the manager's data first.
 */
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Moudles.Treasure
{
    class WindowAddTreasureLevel : UIWindow
    {
        SimpleLabel needExpLabel;
        SimpleLabel expLabel;
        UIList treatureList;
        SimpleButton okBtn;


        public WindowAddTreasureLevel()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            needExpLabel = FindChildComponent<SimpleLabel>("SimpleLabel_NeedExp");
            needExpLabel.Title = Lang.GetValue(MoudleName.plunder, "needExpTitle");
            expLabel = FindChildComponent<SimpleLabel>("SimpleLabel_GetExp");
            expLabel.Title = Lang.GetValue(MoudleName.plunder, "getExpTitle");
            treatureList = FindChildComponent<UIList>("TreatureList");
            // Every row in the list is a UIAddTreasureItem, so rows are built by the class below.
            treatureList.Initialize<UIAddTreasureItem>(10);
            okBtn = FindChildComponent<SimpleButton>("SimpleButton_Ok");
            okBtn.Label = Lang.GetValue(MoudleName.common,"confirm");
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddMouseClickEvent(okBtn.gameObject, OnClickOk);
            // The subscription lasts from component setup until OnDestroy, so Refresh can run
            // while the window is hidden as well as shown.
            NotificationManager.Instance.Subscribe(TreasureDetailManager.TEST_TREATURE_LEVELUP_RESULT, Refresh);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(TreasureDetailManager.TEST_TREATURE_LEVELUP_RESULT, Refresh);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The candidates are fetched again on every show and sorted in place with the
            // manager's AutoCompare before binding, so the row order comes from that comparer.
            List<CommonItemData> datas = TreasureDetailManager.Singleton.GetCanBeLevelTreauress();
            datas.Sort(TreasureDetailManager.AutoCompare);
            treatureList.SetDataProvider(datas, true, true);
            // Refresh ignores its argument, so passing null fills the labels from the manager's
            // current values without waiting for a notification.
            Refresh(null);
        }

        /// <summary>
        /// The manager's selection is left as it is, so the chosen costs carry into the detail
        /// window opened with argument 1. When IsContainPurple is true, the window switches only
        /// after the alert's callback reports confirmation. Cancelling keeps this window open.
        /// </summary>
        void OnClickOk(object sender ,EventArgs e)
        {
            if (TreasureDetailManager.Singleton.IsContainPurple)
            {
                TipManager.Instance.Alert(-1,Lang.GetValue(MoudleName.treasureWindow, "commitSelect"),true,(isOk)=>
                {
                    if (isOk)
                    {
                        Hide();
                        WindowManager.ToggleView(WindowType.WINDOW_TREASURE_DETAIL, 1);
                    }
                });
            }
            else
            {
                Hide();
                WindowManager.ToggleView(WindowType.WINDOW_TREASURE_DETAIL, 1);
            }
        }

        void OnClose(object sender, EventArgs e)
        {
            Hide();
            // The reset runs before the detail window is toggled, so that window opens without the
            // choices made here.
            TreasureDetailManager.Singleton.ResetData();
            WindowManager.ToggleView(WindowType.WINDOW_TREASURE_DETAIL, 1);
        }

        private void Refresh(MessageObject eb)
        {
            expLabel.Content = TreasureDetailManager.Singleton.Exp.ToString();
            needExpLabel.Content = TreasureDetailManager.Singleton.NeedExp.ToString();
        }
    }

    /// <summary>
    /// One row of the cost list, showing a treasure's level, refine level and the exp it would
    /// give, plus a checkbox that adds it to or removes it from the manager's cost list.
    /// </summary>
    class UIAddTreasureItem : UITreasureBaseItem
    {
        private UILabel levelLabel;
        private UILabel refineLabel;
        private CommonItemData itemData;
        private UILabel expLabel;
        private SelectBox selectBox;
        /// <summary>
        /// A local mirror of whether this row's item is chosen. OnData reloads it from the manager
        /// and OnSelectTreasure flips it.
        /// </summary>
        private bool IsSelect;

        public UIAddTreasureItem()
        {
            Load("Treasure/UIAddTreasureItem", null);
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            levelLabel = FindChildComponent<UILabel>("Label_Level");
            refineLabel = FindChildComponent<UILabel>("Label_RefineLevel");
            expLabel = FindChildComponent<UILabel>("Label_Exp");
            selectBox = FindChildComponent<SelectBox>("SelectBox");
            selectBox.IsSelect = false;
            selectBox.OnChange = OnSelectTreasure;
        }

        protected override void OnData()
        {
            base.OnData();
            itemData = Data as CommonItemData;
            TreasureItemTemplate template = ItemManager.Singleton.GetTreasureTemplateById(itemData.templateId);
            SetData(template);
            levelLabel.text = itemData.level.ToString();
            refineLabel.text = Lang.GetValue(MoudleName.equipWindow, "textRefineLevel", itemData.washLevel);
            // Rows are rebound with new data, so the checked state is read again from the manager
            // by item index rather than kept from the previous item.
            IsSelect = TreasureDetailManager.Singleton.IsSelectedCost(itemData.index);
            selectBox.IsSelect = IsSelect;
            expLabel.text = Lang.GetValue(MoudleName.treasureWindow, "expTitle",TreasureDetailManager.Singleton.GetTreauresBeEatExp(itemData));
        }

        /// <summary>
        /// Deselecting is always allowed. Selecting is refused once costList.Count has reached
        /// MaxCostCount: for example, with a maximum of 5 and 5 already chosen, a sixth click
        /// forces the box back off and shows a bubble. The int argument is not used.
        /// </summary>
        private void OnSelectTreasure(int obj)
        {
            if (!IsSelect && TreasureDetailManager.Singleton.costList.Count >= TreasureDetailManager.Singleton.MaxCostCount)
            {
                selectBox.IsSelect = false;
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.treasureWindow, "noCanSelect"),null,Styles.STYLE_GREEN_TIP_Label);
                return;
            }
            IsSelect = !IsSelect;
            // The manager receives the new state keyed by the item's index, not by its template
            // id.
            TreasureDetailManager.Singleton.SetSelectHandler(itemData.index,IsSelect);
        }
    }
}

/*
 * Covers two treasure windows. WindowSaleTreasure lists sellable treasures from
 * TreasureSaleManager, which owns the selection, count and price. The window binds its rows, hands
 * the manager two callbacks (OnRefreshPrice updates the totals, OnRefreshItem rebinds every row),
 * and sells through the manager. When the server's sell result arrives, it plays a reward sound
 * and rebuilds the panel. UISaleTreasureItem rows read and write their selection through the same
 * manager by item index. WindowSelectTreasure is opened through a static method that fetches
 * candidates for a subtype. If there are none, it shows where to obtain a default item instead.
 * Otherwise it passes the list as window data, re-sorts it on treasure item updates, and hides
 * when an equip change succeeds.
 */
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.itemconf;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;


namespace Assets.Scripts.Game.Moudles.Treasure
{
    public class WindowSaleTreasure : UIWindow
    {
        UIList treatureList;
        SimpleLabel selectCountLabel;
        SimpleLabel getMoneyLabel;
        SimpleButton starSelectBtn;
        SimpleButton saleBtn;

        public WindowSaleTreasure():base()
        {

        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            treatureList = FindChildComponent<UIList>("TreatureList");
            // Every row is a UISaleTreasureItem.
            treatureList.Initialize<UISaleTreasureItem>(10);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            selectCountLabel = FindChildComponent<SimpleLabel>("SimpleLabel_SelectCount");
            getMoneyLabel = FindChildComponent<SimpleLabel>("SimpleLabel_GetMoney");
            starSelectBtn = FindChildComponent<SimpleButton>("SimpleButton_Select");
            saleBtn = FindChildComponent<SimpleButton>("SimpleButton_Sale");

            selectCountLabel.Title = Lang.GetValue(MoudleName.sale, "selectCount");
            getMoneyLabel.Title = Lang.GetValue(MoudleName.sale, "saleGetMoney");

            saleBtn.Label = Lang.GetValue(MoudleName.sale, "btnSale");
            starSelectBtn.Label = Lang.GetValue(MoudleName.heroWindow, "qualitySelect");

            AddMouseClickEvent(starSelectBtn.gameObject, OnSelect);
            AddMouseClickEvent(saleBtn.gameObject, OnSale);
            // Paired with the UnSubscribe in OnDestroy, so sell results are handled for the
            // component's whole lifetime.
            NotificationManager.Instance.Subscribe(NotificationType.GC_SELL_TREASURE_RESULT, GC_SELL_TREASURE_RESULT);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_SELL_TREASURE_RESULT, GC_SELL_TREASURE_RESULT);
        }

        protected override void OnShow()
        {
            base.OnShow();
            UpdatePanel();
        }

        private void UpdatePanel()
        {
            // Clearing first means every show, and every completed sale through
            // GC_SELL_TREASURE_RESULT, starts with nothing selected, and UpdatePrice then shows
            // the cleared totals.
            TreasureSaleManager.Singleton.Clear();
            treatureList.SetDataProvider(TreasureSaleManager.Singleton.GetSaleList,true,true);
            // The callbacks are stored on the singleton manager, so the most recently updated
            // window instance is the one the manager calls back.
            TreasureSaleManager.Singleton.OnRefreshPrice = UpdatePrice;
            TreasureSaleManager.Singleton.OnRefreshItem = UpdateSelectItem;
            UpdatePrice();
        }

        private void GC_SELL_TREASURE_RESULT(MessageObject eb)
        {
            AudioManager.Instance.PlayEffectSound(EffectAudioDefine.AudioEffectSoundType.OnReward);
            UpdatePanel();
        }
        
        void OnSelect(object sender, EventArgs e)
        {
            // The chosen star and flag go straight to the manager, which then updates its
            // selection and is expected to call the callbacks registered in UpdatePanel.
            WindowSelectSaleStar.Select((star, isSelect)=>
            {
                TreasureSaleManager.Singleton.OnSelectSaleTreasure(star, isSelect);
            },2);
        }

        /// <summary>
        /// Rebinds each row with its existing data so every row's OnData re-reads its checked state
        /// from the manager. This is needed after bulk changes such as selecting by star.
        /// </summary>
        void UpdateSelectItem()
        {
            int index = 0;
            // The index counts in the DataProvider's enumeration order, which is the position
            // passed to UpdateItemData.
            foreach (object data in treatureList.DataProvider)
            {
                treatureList.UpdateItemData(index,data,true);
                ++index;
            }
        }

        void UpdatePrice()
        {
            selectCountLabel.Content = TreasureSaleManager.Singleton.TotalSelectCount.ToString();
            getMoneyLabel.Content = TreasureSaleManager.Singleton.TotalPrice.ToString();
        }

        void OnSale(object sender, EventArgs e)
        {
            TreasureSaleManager.Singleton.SaleTreasure();
        }

        void OnClose(object sender, EventArgs e)
        {
            Hide();
            // After hiding, the window manager's current window is set back to its previous view.
            WindowManager.CurrentWindow = WindowManager.PreviousView;
        }
    }

    class UISaleTreasureItem : UITreasureBaseItem
    {
        UILabel levelLabel;
        UILabel priceLabel;
        UILabel refineLabel;
        SelectBox selectBox;
        CommonItemData commonItemData;
        TreasureItemTemplate treasureItemTemplate;
        public UISaleTreasureItem()
        {
            Load("Treasure/UISaleTreasureItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            levelLabel = this.FindChildComponent<UILabel>("Label_Level");
            refineLabel = this.FindChildComponent<UILabel>("Label_RefineLevel");
            priceLabel = this.FindChildComponent<UILabel>("Label_Price");
            selectBox = FindChildComponent<SelectBox>("SelectBox");
            selectBox.IsSelect = false;
            selectBox.OnChange = OnSelectTreasure;
        }

        protected override void OnData()
        {
            base.OnData();
            // The manager's price and selection lookups are keyed by the item's index, not its
            // template id.
            commonItemData = Data as CommonItemData;
            treasureItemTemplate = ItemManager.Singleton.GetTreasureTemplateById(commonItemData.templateId);
            SetData(treasureItemTemplate);
            levelLabel.text = commonItemData.level.ToString();
            refineLabel.text = Lang.GetValue(MoudleName.equipWindow, "textRefineLevel",commonItemData.washLevel);
            priceLabel.text = Lang.GetValue(MoudleName.sale, "price", TreasureSaleManager.Singleton.GetTreasureSilver(commonItemData.index));
            selectBox.IsSelect = TreasureSaleManager.Singleton.IsBeSelect(commonItemData.index);
        }

        /// <summary>
        /// The int argument is ignored. The box's state after the change is read and sent to the
        /// manager, which owns the selection and totals.
        /// </summary>
        void OnSelectTreasure(int index)
        {
            TreasureSaleManager.Singleton.SelectTreasure(commonItemData.index,selectBox.IsSelect);
        }
    }

    class WindowSelectTreasure : UIWindow
    {
        UIList treasureList;
        List<CommonItemData> itemList;
        /// <summary>
        /// Static so that OpenSelectTreasure can set them before any instance exists. CurWearIndex
        /// exposes the wear index to other code.
        /// </summary>
        static private int curWearIndex;
        static private int openType;
        static public int CurWearIndex
        {
            get
            {   
                return curWearIndex;
            }
        }
        public WindowSelectTreasure() : base()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            UILabel title = FindChildComponent<UILabel>("Label_Title");
            title.text = Lang.GetValue(MoudleName.treasureWindow, "selectTitle");

            treasureList = FindChildComponent<UIList>("TreatureList");
            treasureList.Initialize<UISelectTreasureItem>(10);
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            NotificationManager.Instance.Subscribe("GC_ITEM_UPDATE", OnChangeList);
            NotificationManager.Instance.Subscribe("GC_TEAM_CHANGE_EQUIP_SUCC", OnChangeEquipSucc);
        }

        static public void OpenSelectTreasure(int type,int wearIndex, int subType)
        {
            openType = type;
            if (openType == 1)
            {
            }
            curWearIndex = wearIndex;
            List<CommonItemData> treasuresList = TreasureManager.Singleton.GetSelectTreasureList(subType);
            // When there are no candidates, no window opens. Subtype 5 uses the config's
            // DefaultBook, subtype 6 uses DefaultSeal, and any other subtype keeps 0.
            // WindowFromWay then shows how to obtain that item. For example, subtype 6 with an
            // empty list opens WindowFromWay for DefaultSeal and returns.
            if (treasuresList.Count == 0)
            {
                ItemConfigTemplate configTemplate = ItemManager.Singleton.GetItemConfigTemplate;
                int defaultId = 0;
                switch (subType)
                {
                    case 5:
                        defaultId = configTemplate.DefaultBook;
                        break;
                    case 6:
                        defaultId = configTemplate.DefaultSeal;
                        break;
                    default:
                        break;
                }

                WindowFromWay.ShowFromWay(RewardConstent.RewardType.Item, defaultId, 0);
                return;
            }
            // Type 1 uses ShowWindow and every other type uses ToggleView. Either way the list
            // becomes the window's Data and reaches OnData.
            if (openType == 1)
            {
                WindowManager.ShowWindow(WindowType.WINDOW_SELECT_TREATURE, treasuresList);
            }
            else
            {
                WindowManager.ToggleView(WindowType.WINDOW_SELECT_TREATURE, treasuresList);       
            }
        }

        protected override void OnData()
        {
            base.OnData();
            // A null Data returns early, leaving itemList and the bound rows as they were.
            if (Data == null)
            {
                return ;
            }
            itemList = (List<CommonItemData>)Data;
            UpdateList();
        }

        private void OnChangeList(MessageObject eb)
        {
            // The message value must be an object array with the updated CommonItemData at index
            // 1. Only updates whose item type is treasure trigger a refresh.
            object[] data = (object[])eb.MsgValue;
            CommonItemData itemData = data[1] as CommonItemData;
            if (itemData.itemType == ItemTemplate.ITEM_TYPE_TREASURE)
            {
                UpdateList(); 
            }
        }

        private void UpdateList()
        {
            // Sorts in place and rebinds the list received in OnData; TreasureManager is not
            // queried again here.
            itemList.Sort(TreasureManager.TreasureCompare);
            treasureList.SetDataProvider(itemList, true, true);
        }
            
        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        private void OnChangeEquipSucc(MessageObject eb)
        {
            Hide();
        }

        /// <summary>
        /// Removes the same two subscriptions made in OnInitComponents.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_ITEM_UPDATE", OnChangeList);
            NotificationManager.Instance.UnSubscribe("GC_TEAM_CHANGE_EQUIP_SUCC", OnChangeEquipSucc);
        }
    }
}

/*
 * Builds two activity windows and their list rows. WindowSpreadWelfare has two tabs. The first
 * lists referral goals from ActivitysManager as UISpreadItem rows, whose claim button sends a
 * receive request. The second lists goods of mall 10 as UIScoreShopItem rows, whose buy button
 * buys one unit. Each tab shows cached data when it has some and otherwise asks the server, then
 * refreshes from notifications, redrawing single rows by index after a claim or purchase.
 * WindowTongQueTai requests rest-activity info on every show and works out from server time which
 * of two daily periods is open and whether a claim is still possible.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Shop;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Core.World.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Activitys
{
    /// <summary>
    /// 推广有礼
    /// </summary>
    class WindowSpreadWelfare : UIWindow
    {
        private ToggleGroup menuGroup;
        private SimpleLabel scoreLabel;
        private UILabel personNumLabel;
        private SimpleButton spreadBtn;
        private UIList spreadList, shopList;
        private List<GoodsItemData> goods;
        /// <summary>
        /// Set only when the first tab is selected; its activityId is the filter both activity
        /// notification handlers compare against.
        /// </summary>
        private ActivityGroupInfoData activityGroupInfo;
        private List<ActivityDestMsgData> activityInfoList;
        private GameObject spreadObj, shopObj;
        /// <summary>
        /// Referral id from GC_EXPAND_INFO, passed on to the partner window by OnSpread; it stays
        /// null until that message arrives.
        /// </summary>
        private string expandId;
        /// <summary>
        /// Last known status per destId, filled by UpdateSpreadList; GC_ACTIVITYL_UPDATE reads the
        /// old value before overwriting it to decide whether to open a prize tip.
        /// </summary>
        private Dictionary<int, int> itemStatus;
        public WindowSpreadWelfare()
        {
            Load("Activitys/Window_SpreadWelfare");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.spreadObj = FindChild("SpreadObj");
            this.shopObj = FindChild("ShopObj");

            menuGroup = FindChildComponent<ToggleGroup>("MenuGroup");
            menuGroup.OnChange += OnChange;
            scoreLabel = FindChildComponent<SimpleLabel>("SimpleLabel_Score");
            personNumLabel = FindChildComponent<UILabel>("Label_PersonNum");
            // Starts with a count of 0 until GC_EXPAND_INFO supplies the real number.
            personNumLabel.text = Lang.GetValue(MoudleName.activity, "spreadTip3", 0);
            spreadBtn = FindChildComponent<SimpleButton>("SimpleButton_Spread");
            spreadBtn.Label = Lang.GetValue(MoudleName.activity, "spreadName1");
            scoreLabel.Title = Lang.GetValue(MoudleName.activity, "spreadName2");
            // The first two buttons in child order are labelled to match SelectIndex 0 and 1,
            // which OnChange maps to the referral and shop panels.
            SimpleButton[] buttons = menuGroup.GetComponentsInChildren<SimpleButton>();
            buttons[0].Label = Lang.GetValue(MoudleName.activity, "spreadName1");
            buttons[1].Label = Lang.GetValue(MoudleName.activity, "spreadName2");
            spreadList = FindChildComponent<UIList>("SpreadList");
            spreadList.Initialize<UISpreadItem>(8);
            shopList = FindChildComponent<UIList>("ShopList");
            shopList.Initialize<UIScoreShopItem>(8);
            goods = new List<GoodsItemData>();
            itemStatus = new Dictionary<int, int>();
            
            AddChildMouseClickEvent("IconButton_AddScore", OnAddScore);
            UIView.AddMouseClickEvent(spreadBtn.gameObject, OnSpread);
            AddChildMouseClickEvent("IconButton_Help", OnHelp);

            // Every subscription here has a matching UnSubscribe in OnDestroy with the same key
            // and handler; adding one without the other leaves a handler on a destroyed window.
            NotificationManager.Instance.Subscribe(NotificationType.GC_ACTIVITY_GROUPS, GC_ACTIVITY_GROUPS);
            NotificationManager.Instance.Subscribe(NotificationType.GC_ACTIVITYL_UPDATE, GC_ACTIVITYL_UPDATE);
            NotificationManager.Instance.Subscribe(NotificationType.GC_GOODS_LIST_RESULT, OnUpdateShopList);
            NotificationManager.Instance.Subscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
            NotificationManager.Instance.Subscribe(NotificationType.GC_EXPAND_INFO, GC_EXPAND_INFO);
            // The key is built by appending the property id to the prefix, so the UnSubscribe in
            // OnDestroy must build exactly the same string.
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_EXPAND_POINTS, UpdateScore);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ACTIVITY_GROUPS, GC_ACTIVITY_GROUPS);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ACTIVITYL_UPDATE, GC_ACTIVITYL_UPDATE);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_GOODS_LIST_RESULT, OnUpdateShopList);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_BUY_GOODS_RESULT, GC_BUY_GOODS_RESULT);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_EXPAND_INFO, GC_EXPAND_INFO);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_EXPAND_POINTS, UpdateScore);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Each show resets to the referral tab.
            menuGroup.SelectIndex = 0;
            ActivityCGMessage.CG_SPECIAL_ACTIVITYINFO(5);
            // Called directly with no argument, which is why UpdateScore gives its message
            // parameter a default of null.
            UpdateScore();
        }

        /// <summary>
        /// Shows the panel for the selected tab, moves the score label to that tab's layout
        /// position and fills the tab's list from cache or by a server request.
        /// </summary>
        private void OnChange()
        {
            spreadObj.SetActive(menuGroup.SelectIndex ==0);
            shopObj.SetActive(menuGroup.SelectIndex == 1);
            switch (menuGroup.SelectIndex)
            {
                case 0:
                    scoreLabel.transform.localPosition = new Vector3(-127, 95, 0);
                    activityGroupInfo = ActivitysManager.Singleton.GetBigGroupInfoData(5);
                    activityInfoList = ActivitysManager.Singleton.GetActivityInfoDict(activityGroupInfo.activityId);
                    // No cached goals for this activity: a loading indicator is shown and the
                    // group is requested. GC_ACTIVITY_GROUPS clears the indicator and fills the
                    // list.
                    if (activityInfoList == null)
                    {
                        SetLoading(true, 5, true);
                        ActivityCGMessage.CG_ACTIVITY_GROUPS(activityGroupInfo.activityId);
                    }
                    else
                    {
                        UpdateSpreadList();
                    }
                    break;
                case 1:
                    scoreLabel.transform.localPosition = new Vector3(-60, 107, 0);
                    goods = ShopModelLocator.Instance.GetGoodsDataList(10);
                    // A refresh is requested when the cache is missing, empty or flagged stale;
                    // OnUpdateShopList then fills the list from the reply.
                    if (goods == null || goods.Count == 0 || ShopModelLocator.Instance.NeedRefresh(10))
                    {
                        StoreCGMessage.CG_GOODS_LIST(10);
                    }
                    else
                    {
                        shopList.SetDataProvider(goods);
                    }
                    break;
            }
        }

        private void GC_ACTIVITY_GROUPS(MessageObject eb)
        {
            // The loading indicator is cleared before the id check, so a reply for another
            // activity still hides it.
            SetLoading(false, 5);
            int id = (int)eb.MsgValue;
            if (id != activityGroupInfo.activityId)
                return;
            UpdateSpreadList();
        }

        private void GC_ACTIVITYL_UPDATE(MessageObject eb)
        {
            SetLoading(false, 5);
            // Payload layout: activity id, destId, new got count and new status as a short.
            object[] values = (object[])eb.MsgValue;
            int activityId = (int)values[0];
            if (activityId != activityGroupInfo.activityId)
                return;
            int destId = (int)values[1];
            int destGotNum = (int)values[2];
            short status = (short)values[3];
            int idx = 0;
            // idx counts rows in DataProvider order, so UpdateItemData redraws only the matched
            // row.
            foreach (ActivityDestMsgData item in spreadList.DataProvider)
            {
                if (item.activityId == activityId && item.destId == destId)
                {
                    // Only the first dest info is updated, the same entry UISpreadItem.OnData
                    // reads.
                    item.destInfos[0].destGotNum = destGotNum;
                    item.status = status;
                    spreadList.UpdateItemData(idx, item);
                    if (itemStatus[destId] == 1)
                        WindowPrizeTip.OpenPrizeTip(item.rewardId, string.Empty);
                    itemStatus[destId] = status;
                    break;
                }
                idx++;
            }
        }

        private void UpdateSpreadList()
        {
            activityInfoList = ActivitysManager.Singleton.GetActivityInfoDict(activityGroupInfo.activityId);
            // The fetched list is sorted in place with ActivitysManager.Sort before it is shown,
            // so row order follows that comparer.
            activityInfoList.Sort(ActivitysManager.Sort);
            spreadList.SetDataProvider(activityInfoList);
            foreach (ActivityDestMsgData item in activityInfoList)
            {
                // Records each goal's current status; if two items share a destId, the later one
                // in sorted order wins.
                itemStatus[item.destId] = item.status;
            }
        }

        private void OnUpdateShopList(MessageObject eb)
        {
            object[] values = (object[])eb.MsgValue;
            int mallId = (int)values[0];
            // Lists for other malls arrive on the same notification and are ignored.
            if (mallId != 10)
                return;
            List<GoodsItemData> result = (List<GoodsItemData>)values[1];
            goods = result;
            shopList.SetDataProvider(goods);
        }

        private void GC_BUY_GOODS_RESULT(MessageObject eb)
        {
            object[] values = (object[])eb.MsgValue;
            int mallId = (int)values[0];
            if (mallId != 10)
                return;
            // The goods id sits at index 5 of the purchase payload.
            int goodsId = (int)values[5];
            int idx = 0;
            foreach (GoodsItemData item in goods)
            {
                if (item.goodsId == goodsId)
                {
                    // The row is redrawn with fresh data from ShopModelLocator rather than the
                    // stale item in goods. The index is valid because goods is the list last
                    // handed to shopList.
                    GoodsItemData data = ShopModelLocator.Instance.GetGoodsData(mallId, goodsId);
                    shopList.UpdateItemData(idx, data);
                    break;
                }
                idx++;
            }
        }

        private void GC_EXPAND_INFO(MessageObject eb)
        {
            object[] values = (object[])eb.MsgValue;
            // This first value is shown as the count in the spreadTip3 text.
            int uid = (int)values[0];
            expandId = (string)values[1];
            personNumLabel.text = Lang.GetValue(MoudleName.activity, "spreadTip3", uid);
        }

        private void UpdateScore(MessageObject eb = null)
        {
            // Reads the expand-points property again on each call and ignores the message payload.
            scoreLabel.Content = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_EXPAND_POINTS).ToString();
        }

        private void OnSpread(object sender, System.EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_SPREAD_PARTNER, expandId);
        }

        private void OnAddScore(object sender, System.EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_SPREAD_GET_SCORE);
        }

        private void OnHelp(object sender, System.EventArgs e)
        {
            WindowManager.ToggleView(WindowType.WINDOW_COMMON_HELP, HelpType.spread);
        }
    }

    class UISpreadItem : ListItem
    {

        private UILabel nameLabel;
        private DropInfosDisplay rewardDisplay;
        private SimpleLabel progressLabel;
        private SimpleButton getBtn;
        private GameObject stateObj;
        private ActivityDestMsgData activityMsgData;

        public UISpreadItem()
        {
            Load("Activitys/UISpreadItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.nameLabel = this.FindChildComponent<UILabel>("Label_ItemName");
            this.rewardDisplay = new DropInfosDisplay(FindChild("RewardsDisplay"));
            this.progressLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Progress");
            this.getBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Get");
            getBtn.Label = Lang.GetValue(MoudleName.activity, "receiveState"); 
            progressLabel.Title = Lang.GetValue(MoudleName.activity, "progress3");
            this.stateObj = FindChild("State");
            UIView.AddMouseClickEvent(getBtn.gameObject, OnGet);
        }

        /// <summary>
        /// Button states: hidden once the reward is RecvedPrize, enabled and shown in colour only
        /// while UnRecvPrize, and greyed in every other state. The finished marker shows only for
        /// RecvedPrize.
        /// </summary>
        protected override void OnData()
        {
            base.OnData();
            activityMsgData = Data as ActivityDestMsgData;
            // Each goal row uses only its first dest info for name and progress.
            CarnivalDestInfo destInfo = activityMsgData.destInfos[0];
            nameLabel.text = destInfo.destDesc;
            Template.reward.RewardTemplate rewardTemplate = RewardManager.Instance.GetRewardTemplateById(this.activityMsgData.rewardId);
            // With no reward template, the reward display is left as it was.
            if (rewardTemplate != null)
            {
                rewardDisplay.ShowDrops(rewardTemplate.Rewards);
            }
            // Shown as got/required, for example 3/10 for three of ten referrals.
            progressLabel.Content = string.Format("{0}/{1}", destInfo.destGotNum, destInfo.destReqNum);
            getBtn.IsActive = !(activityMsgData.status == (int)DestinationStatus.RecvedPrize);
            getBtn.isEnabled = activityMsgData.status == (int)DestinationStatus.UnRecvPrize;
            StyleManager.Singleton.SetObjectGray(getBtn.gameObject, !(activityMsgData.status == (int)DestinationStatus.UnRecvPrize));
            stateObj.SetActive(activityMsgData.status == (int)DestinationStatus.RecvedPrize);
        }
        
        private void OnGet(object sender, System.EventArgs e)
        {
            // The row only changes when the window's GC_ACTIVITYL_UPDATE handler pushes new data
            // into it.
            ActivityCGMessage.CG_ACTIVITYL_RECEIVE(activityMsgData.activityId, activityMsgData.destId, -1);
        }
    }

    class UIScoreShopItem : ListItem
    {
        private UIPlus nameLabel;
        private SimpleLabel priceLabel;
        private UILabel buyCountLabel;
        private SimpleButton buyBtn;
        private UIRewardItem rewardItem;
        private GoodsItemData goodsItemData;
        private GoodsTemplate goodTempalte;

        public UIScoreShopItem()
        {
            Load("Activitys/UIScoreShopItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.nameLabel = this.FindChildComponent<UIPlus>("Label_ItemName");
            this.priceLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Price");
            this.buyCountLabel = this.FindChildComponent<UILabel>("Label_BuyCount");
            this.rewardItem = new UIRewardItem(this.FindChild("Item").transform, false, true);
            rewardItem.SetSize(95);
            this.buyBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Buy");
            buyBtn.Label = Lang.GetValue(MoudleName.shop, "btnBuy");
            UIView.AddMouseClickEvent(buyBtn.gameObject, OnBuy);
        }

        protected override void OnData()
        {
            base.OnData();
            goodsItemData = Data as GoodsItemData;
            goodTempalte = ShopManager.Singleton.GetItemTemplateById(goodsItemData.goodsId);
            // With no template the method returns before any widget is set, and only a warning is
            // logged.
            if (goodTempalte == null)
            {
                Debug.LogWarning("can't find goods template by id" + goodsItemData.goodsId);
                return;
            }
            RewardConstent.RewardType type = (RewardConstent.RewardType)goodTempalte.ItemType;
            // The RewardData is built only to get the display name and star colour; the icon
            // widget is set separately with the same values.
            RewardData rewardData = new RewardData(type, goodTempalte.ItemId, goodsItemData.itemCount);
            rewardItem.SetData(type, goodTempalte.ItemId, goodsItemData.itemCount);
            nameLabel.Text = rewardData.Name;
            nameLabel.Color = ColorType.GetColorByStar(rewardData.Star);
            priceLabel.IconName = MoneyType.GetMoneySpriteName(goodTempalte.CurrencyType);
            priceLabel.Content = goodsItemData.primPrice.ToString();
            // A buyLimitType of 1 means no count is shown and buying stays enabled. Any other type
            // shows the remaining count: a limit of 5 with 3 bought gives 2 and an enabled button,
            // and with 5 bought gives 0 and a disabled button.
            if (goodsItemData.buyLimitType != 1)
            {
                int restCount = goodsItemData.buyLimitCount - goodsItemData.buyCount;
                buyCountLabel.text = Lang.GetValue(MoudleName.activity, "spreadShopTip", restCount);
                buyBtn.isEnabled = restCount > 0;
            }
            else
            {
                buyCountLabel.text = string.Empty;
                buyBtn.isEnabled = true;
            }
        }

        private void OnBuy(object sender, System.EventArgs e)
        {
            // Always buys one unit from mall 10; GC_BUY_GOODS_RESULT in the window then redraws
            // this row.
            StoreCGMessage.CG_BUY_GOODS(10, goodsItemData.goodsId, 1);
        }
    }

    public class WindowTongQueTai : UIWindow
    {
        private SimpleButton eatBtn;
        private UILabel tipLabel, time1Label, time2Label, descLabel, finishLabel;
        private Template.engage.RestActivityTemplate restActivityTemplate;
        private long lastRestTime;
        private List<long> times;

        public WindowTongQueTai()
        {
            Load("Activitys/Window_TongQueTai");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            eatBtn = this.FindChildComponent<SimpleButton>("SimpleButton_Eat");
            tipLabel = this.FindChildComponent<UILabel>("Label_Tip");
            time1Label = this.FindChildComponent<UILabel>("Label_Time1");
            time2Label = this.FindChildComponent<UILabel>("Label_Time2");
            descLabel = this.FindChildComponent<UILabel>("Label_Desc");
            finishLabel = this.FindChildComponent<UILabel>("Label_Finish");
            finishLabel.text = Lang.GetValue(MoudleName.activity, "finishState");
            eatBtn.Label = Lang.GetValue(MoudleName.activity, "tongqueShare");
            UIView.AddMouseClickEvent(eatBtn.gameObject, OnEat);
            // Texts come from the template once at init. The claim button and finish label stay
            // hidden until the first info reply runs UpdatePanel.
            restActivityTemplate = ActivitysManager.Singleton.RestActivityTemplate;
            tipLabel.text = restActivityTemplate.Announces[(int)RestActivityStatus.None];
            time1Label.text = restActivityTemplate.Descs[0];
            time2Label.text = restActivityTemplate.Descs[1];
            descLabel.text = restActivityTemplate.Descs[2];
            eatBtn.gameObject.SetActive(false);
            finishLabel.gameObject.SetActive(false);
            NotificationManager.Instance.Subscribe(NotificationType.GC_REQ_REST_ACTIVITY_INFO, GC_REQ_REST_ACTIVITY_INFO);
            NotificationManager.Instance.Subscribe(NotificationType.GC_REST, GC_REST);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_REQ_REST_ACTIVITY_INFO, GC_REQ_REST_ACTIVITY_INFO);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_REST, GC_REST);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Info is requested on each show, so the panel is recomputed against current server
            // time.
            Message.Message.RestCGMessage.CG_REQ_REST_ACTIVITY_INFO();
        }

        private void GC_REQ_REST_ACTIVITY_INFO(MessageObject eb)
        {
            object[] values = (object[])eb.MsgValue;
            // Payload: the last claim time, then a list of four timestamps holding the begin and
            // end of each period.
            lastRestTime = (long)values[0];
            times = (List<long>)values[1];
            UpdatePanel();
        }

        /// <summary>
        /// Needs times to hold at least four entries, and Announces to have an entry for every
        /// status value. Taking times as 100,200,300,400: at curr 180 with lastRestTime 150, period
        /// 1 is open and already claimed, so Done1 with the button hidden and the finish label
        /// shown. At curr 350 with lastRestTime 150, the claim predates 300, so Do2 with the button
        /// shown. At curr 450 the result is None2End.
        /// </summary>
        private void UpdatePanel()
        {
            long curr = TimeUtils.GetServerTimeStampNow;
            long time1Begin = times[0];
            long time1End = times[1];
            long time2Begin = times[2];
            long time2End = times[3];
            bool isActivity1 = curr >= time1Begin && curr <= time1End;
            bool isActivity2 = curr >= time2Begin && curr <= time2End;
            bool isDo = false;
            int status = (int)RestActivityStatus.None;
            // Branch order matters at the edges: curr equal to time1End matches isActivity1 first,
            // so None1End covers only later times up to time2Begin.
            if (curr < time1Begin)
                status = (int)RestActivityStatus.None;
            else if (isActivity1)
            {
                // The player may still claim when the last claim came before this period began.
                if (lastRestTime < time1Begin)
                {
                    isDo = true;
                    status = (int)RestActivityStatus.Do1;
                }
                else
                    status = (int)RestActivityStatus.Done1;
            }
            else if (curr >= time1End && curr <= time2Begin)
                status = (int)RestActivityStatus.None1End;
            else if (isActivity2)
            {
                if (lastRestTime < time2Begin)
                {
                    isDo = true;
                    status = (int)RestActivityStatus.Do2;
                }
                else
                    status = (int)RestActivityStatus.Done2;
            }
            else if (curr > time2End)
                status = (int)RestActivityStatus.None2End;
            // The period text is tagged with a different colour while that period is open; the
            // time ranges are fixed strings, not read from times.
            time1Label.text = string.Format("[{0}]{1}[-]", isActivity1 ? "B1FF35" : "FFFFFF", "12:00-14:00");
            time2Label.text = string.Format("[{0}]{1}[-]", isActivity2 ? "B1FF35" : "FFFFFF", "18:00-20:00");
            // status is used directly as the index into Announces.
            tipLabel.text = restActivityTemplate.Announces[status];
            eatBtn.gameObject.SetActive(isDo);
            eatBtn.IsActive = isDo;
            finishLabel.gameObject.SetActive(status == (int)RestActivityStatus.Done1 || status == (int)RestActivityStatus.Done2);

        }

        private void GC_REST(MessageObject eb)
        {
            object[] values = (object[])eb.MsgValue;
            lastRestTime = (long)values[0];
            bool isDouble = (bool)values[1];
            Template.reward.RewardTemplate reward = RewardManager.Instance.GetRewardTemplateById(restActivityTemplate.RewardId);
            // The first reward entry's count is shown in the success bubble.
            Template.reward.RewardInfo item = reward.Rewards[0];
            // On a double result a prize tip for the random reward also opens.
            if(isDouble)
            WindowPrizeTip.OpenPrizeTip(restActivityTemplate.RandRewardId, string.Empty, Lang.GetValue(MoudleName.activity, "tongqueReward"));
            TipManager.Instance.Bubble(Lang.GetValue(MoudleName.activity, "tongqueSucc", item.Count));
            // lastRestTime is already updated above, so the redraw turns the open period into its
            // Done state and hides the button.
            UpdatePanel();
        }

        private void OnEat(object sender, System.EventArgs e)
        {
            Message.Message.RestCGMessage.CG_REST();
        }
    }

    /// <summary>
    /// Plain data pairing a VIP daily reward template with its receive state.
    /// </summary>
    public class VipPackageDailyData
    {
        public Template.vipPackage.VipDailyRewardTemplate DailyRewardTemplate;
        public UIRewardBox.ReceiveState ReceiveState;
    }
}

/*
 * Drives a refine window where a hero, equipment or treasure button picks the next batch of
 * candidates. The batch is stored in RefineManager, shown in six cost slots, and sent to the
 * server to ask which items it would give, and the OK button submits it. Server replies arrive
 * through NotificationManager subscriptions added in OnInitComponents and removed in OnDestroy.
 * Preview replies fill the gain list, and a successful result clears the window and broadcasts a
 * refresh. RefineManager.CurState decides which selection list every submit, preview and refresh
 * reads, so each button handler sets it before building its batch, while the per-type group
 * indexes keep the paging position between clicks.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;


namespace Assets.Scripts.Game.Moudles.Refine
{
    /// <summary>
    /// 炼化窗体
    /// </summary>
    public class ContentRefine : UIWindow
    {
        #region UI配置
        /// <summary>
        /// Number of cost slots built in OnInitComponents, which looks up children CostItem0
        /// through CostItem5. UpdateData and ClearAllItem index costItemList up to this count.
        /// </summary>
        public const short MaxCostitem = 6;           //扣除物品展示最大数量
        /// <summary>
        /// Slot count handed to itemList.Initialize&lt;UIGetItem&gt; for the gain list.
        /// </summary>
        public const short MaxGetitem = 5;            //获得物品展示最大数量
        private List<UIUseItem> costItemList;         //扣除物品列表
        private SimpleButton addHeroBtn;              //添加英雄按钮
        private SimpleButton addEquipBtn;             //添加装备按钮
        private SimpleButton addItemBtn;              //添加宝物按钮
        private UIList itemList;                      //获得物品列表
        //英雄提醒
        private UISprite heroFlag = null;
        //装备提醒
        private UISprite equipFlag = null;

        /// <summary>
        /// Paging position for the next hero button press. Each press takes the group starting at
        /// this index times MaxRefineSelectCount, then advances and wraps to 0 after the last
        /// group. Pressing another type's button or calling Clear resets it to 0.
        /// </summary>
        private int curHeroGroupIndex = 0;           //当前英雄选择的组索引
        private int curEquipGroupIndex = 0;          //当前装备选择的组索引
        private int curItemGroupIndex = 0;           //当前道具选择的组索引
        #endregion

        /// <summary>
        /// 构造一个已经实例化好的界面显示对象
        /// </summary>
        /// <param name="obj"></param>
        public ContentRefine(GameObject obj) 
        {
            // The view already exists, so its parts are looked up under ViewRoot in
            // OnInitComponents rather than created.
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            //获得物品列表
            itemList = FindChildComponent<UIList>("ItemList");
            // The gain list is filled only through SetDataProvider, by ResolveGets with server
            // data or by ClearGetItem with an empty list.
            itemList.Initialize<UIGetItem>(MaxGetitem);

            //扣除物品列表
            costItemList = new List<UIUseItem>();
            for (int i = 0; i < MaxCostitem; i++)
            {
                // Each slot binds to its child by name, and SetIndex tells it its position.
                UIUseItem item = new UIUseItem(FindChild("CostItem" + i));     //扣除物品界面元素
                item.SetIndex(i);
                costItemList.Add(item);
            }

            heroFlag = FindChildComponent<UISprite>("HeroRemindFlag");
            equipFlag = FindChildComponent<UISprite>("EquipRemindFlag");

            //按钮
            addHeroBtn = FindChildComponent<SimpleButton>("HeroButton");         //选择英雄按钮
            addEquipBtn = FindChildComponent<SimpleButton>("EquipButton");       //选择装备按钮
            addItemBtn = FindChildComponent<SimpleButton>("ItemButton");         //选择道具按钮
            // The treasure button starts hidden, yet its click handler is still registered below
            // and its label is still managed by SetButtonState.
            addItemBtn.gameObject.SetActive(false);

            addHeroBtn.Label = Lang.GetValue(MoudleName.refine, "refineAddHero");
            addEquipBtn.Label = Lang.GetValue(MoudleName.refine, "refineAddEquip");

            SimpleButton okBtn = FindChildComponent<SimpleButton>("OkButton");   //提交按钮
            okBtn.Label = Lang.GetValue(MoudleName.refine, "refineCommit");

            AddMouseClickEvent(addHeroBtn.gameObject, OnHeroHandler);
            AddMouseClickEvent(addEquipBtn.gameObject, OnEquipHandler);
            AddMouseClickEvent(addItemBtn.gameObject, OnItemHandler);
            AddMouseClickEvent(okBtn.gameObject, OnSubmit);

            AddChildMouseClickEvent("IconButton_HeroShop", OnHeroSubmit);
            AddChildMouseClickEvent("IconButton_ClothShop", OnClothSubmit);

            //清空
            Clear();

            // Every subscription here pairs with an UnSubscribe in OnDestroy. A subscription added
            // here without its removal there leaves the handler attached after the window is
            // destroyed.
            NotificationManager.Instance.Subscribe("REFINE_SELECTED", Refresh);
            NotificationManager.Instance.Subscribe("REFINE_REMOVEED", Removed);
            NotificationManager.Instance.Subscribe(NotificationType.GC_RESOVLE_RESULT, ResolveResult);
            // All three gain replies share ResolveGets, which reads each of them as a
            // List<GetItemData>.
            NotificationManager.Instance.Subscribe(NotificationType.GC_RESOVLE_HERO_GETS, ResolveGets);
            NotificationManager.Instance.Subscribe(NotificationType.GC_RESOVLE_EQUIP_GETS, ResolveGets);
            NotificationManager.Instance.Subscribe(NotificationType.GC_RESOVLE_TREASURE_GETS, ResolveGets);

            //引导触发事件
            UIModelLocator.Singleton.AddUI(
                "btn_refinecommitbreak",
                new UIPointObject(FindChild("OkButton"), OnSubmit));
            // Registers the OK and hero-shop buttons under guide keys so a guide can point at them
            // and run the same handlers a click runs.
            UIModelLocator.Singleton.AddUI(
                "btn_refineyiyushangren",
                new UIPointObject(FindChild("IconButton_HeroShop"), OnHeroSubmit));
        }

        /// <summary>
        /// 显示事件触发
        /// </summary>
        public void OnShow()
        {
            // Recomputes the remind flags each time the window is shown, so they match
            // RemindFlagManager at show time.
            SetRemindFlagState();
        }

        /// <summary>
        /// A flag shows only while its button is in Normal state and RemindFlagManager reports that
        /// something can be broken. In Add state a batch is already chosen, so the flag is hidden.
        /// SetButtonState calls this after every real state change.
        /// </summary>
        private void SetRemindFlagState()
        {
            if (addEquipBtn.State == (short)ButtonState.Add)
            {
                equipFlag.gameObject.SetActive(false);
            }
            else
            {
                if (RemindFlagManager.Singleton.CanEquipBreak())
                {
                    equipFlag.gameObject.SetActive(true);
                }
                else
                {
                    equipFlag.gameObject.SetActive(false);
                }
            }

            if (addHeroBtn.State == (short)ButtonState.Add)
            {
                heroFlag.gameObject.SetActive(false);
            }
            else
            {
                if (RemindFlagManager.Singleton.CanHeroBreak())
                {
                    heroFlag.gameObject.SetActive(true);
                }
                else
                {
                    heroFlag.gameObject.SetActive(false);
                }
            }
        }

        #region 销毁

        /// <summary>
        /// Removes exactly the handlers that OnInitComponents subscribed, with the same keys and
        /// delegates.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("REFINE_SELECTED", Refresh);
            NotificationManager.Instance.UnSubscribe("REFINE_REMOVEED", Removed);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RESOVLE_RESULT, ResolveResult);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RESOVLE_HERO_GETS, ResolveGets);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RESOVLE_EQUIP_GETS, ResolveGets);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_RESOVLE_TREASURE_GETS, ResolveGets);
        }
        #endregion

        void OnClothSubmit(object sender, System.EventArgs e)
        {
            ShopManager.Singleton.OpenUniqueShop();
        }

        void OnHeroSubmit(object sender, System.EventArgs e)
        {
            ShopManager.Singleton.OpenSpeicalShop();
        }

        /// <summary>
        /// 炼化结果返回
        /// </summary>
        /// <param name="eb"></param>
        private void ResolveResult(MessageObject eb)
        {
            // MsgValue must be an object array holding at least two boxed bytes: the refine type,
            // then the success flag. Any other element type fails to unbox with
            // InvalidCastException.
            object[] objs = (object[])eb.MsgValue;
            byte resType = (byte)objs[0];
            byte success = (byte)objs[1];

            // Stays empty for a type outside the three cases, so the tip is then formatted without
            // a type name.
            string name = string.Empty;
            switch (resType)
            {
                case (byte)RefineType.Hero:
                    name = Lang.GetValue(MoudleName.refine, "hero");
                    break;
                case (byte)RefineType.Equip:
                    name = Lang.GetValue(MoudleName.refine, "equip");
                    break;
                case (byte)RefineType.TreasureItem:
                    name = Lang.GetValue(MoudleName.refine, "treasure");
                    break;
            }

            // Zero means failure and any other value means success. On failure the selection and
            // slots are kept, so the player can submit again.
            if (success == 0)  //失败
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.refine, "refineFail", name), null);
            }
            else  //成功
            {
                // On success the batch is consumed, so Clear resets the slots, RefineManager and
                // paging before the tip. REFINE_RFRESHVIW is then broadcast to other listeners.
                Clear();
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.refine, "refineSuccess", name), null);
                NotificationManager.Instance.Notify("REFINE_RFRESHVIW");
            }
        }

        /// <summary>
        /// 获得物品列表返回
        /// </summary>
        /// <param name="eb"></param>
        private void ResolveGets(MessageObject eb)
        {
            // Replaces the whole gain list with the server's list. A MsgValue of another type
            // throws InvalidCastException.
            List<GetItemData> list = (List<GetItemData>)eb.MsgValue;
            itemList.SetDataProvider(list);
        }

        #region 事件处理

        private void OnSubmit(object sender, System.EventArgs e)
        {
            // Stays true when CurState matches none of the cases, in which case nothing is sent
            // but REFINE_SUBMIT is still broadcast.
            bool hasSelection = true;

            switch (RefineManager.Singleton.CurState)
            {
                case RefineType.Hero:
                    // Heroes are sent by id. Equipment and treasure are sent as short index lists
                    // that RefineManager derives from its selection, together with the type as an
                    // int.
                    List<long> heroIds = RefineManager.Singleton.SelectHeroList;
                    if (heroIds.Count != 0)
                    {
                        LianhuaCGMessage.CG_RESOVLE_HEROS(heroIds);
                    }
                    else
                    {
                        hasSelection = false;
                    }
                    break;
                case RefineType.Equip:
                    List<short> equipIndexes = RefineManager.Singleton.GetSelectEquipIndexList();
                    if (equipIndexes.Count != 0)
                    {
                        LianhuaCGMessage.CG_RESOVLE_ITEMS((int)RefineType.Equip, equipIndexes);
                    }
                    else
                    {
                        hasSelection = false;
                    }
                    break;
                case RefineType.TreasureItem:
                    List<short> itemIndexes = RefineManager.Singleton.GetSelectItemIndexList();
                    if (itemIndexes.Count != 0)
                    {
                        LianhuaCGMessage.CG_RESOVLE_ITEMS((int)RefineType.TreasureItem, itemIndexes);
                    }
                    else
                    {
                        hasSelection = false;
                    }
                    break;
            }

            // An empty selection shows a tip and skips REFINE_SUBMIT, so listeners hear of submits
            // only after a request has been sent.
            if (!hasSelection)
            {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.refine, "refineTip"), null);
            }
            else
            {
                NotificationManager.Instance.Notify("REFINE_SUBMIT");
            }
        }

        /// <summary>
        /// 重新获取物品信息
        /// </summary>
        private void RequestGetItemData()
        {
            // Mirrors OnSubmit's branching but sends the preview requests instead. An empty
            // selection sends nothing, which leaves the gain list as the caller cleared it.
            switch (RefineManager.Singleton.CurState)
            {
                case RefineType.Hero:
                    List<long> heroIds = RefineManager.Singleton.SelectHeroList;
                    if (heroIds.Count != 0)
                    {
                        LianhuaCGMessage.CG_REQ_RESOVLE_HEROS(heroIds);
                    }
                    break;
                case RefineType.Equip:
                    List<short> equipIndexes = RefineManager.Singleton.GetSelectEquipIndexList();
                    if (equipIndexes.Count != 0)
                    {
                        LianhuaCGMessage.CG_REQ_RESOVLE_ITEMS((int)RefineType.Equip, equipIndexes);
                    }
                    break;
                case RefineType.TreasureItem:
                    List<short> itemIndexes = RefineManager.Singleton.GetSelectItemIndexList();
                    if (itemIndexes.Count != 0)
                    {
                        LianhuaCGMessage.CG_REQ_RESOVLE_ITEMS((int)RefineType.TreasureItem, itemIndexes);
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles REFINE_SELECTED by redrawing the slots from the list that matches CurState. It
        /// is skipped while the window is inactive, so no preview request is sent then.
        /// </summary>
        private void Refresh(MessageObject eb)
        {
            if (!IsActive) 
            {
                return;
            }

            switch (RefineManager.Singleton.CurState)
            {
                case RefineType.Hero:
                    UpdateData(addHeroBtn, RefineManager.Singleton.SelectHeroList);
                    break;
                case RefineType.Equip:
                    UpdateData(addEquipBtn, RefineManager.Singleton.SelectEquipList);
                    break;
                case RefineType.TreasureItem:
                    UpdateData(addItemBtn, RefineManager.Singleton.SelectItemList);
                    break;
            }
        }

        /// <summary>
        /// Handles REFINE_REMOVEED. Only the gain list is cleared and requested again, and the cost
        /// slots and button states are left as they are.
        /// </summary>
        private void Removed(MessageObject eb)
        {
            if (!IsActive)
            {
                return;
            }

            //先清空获得物品列表
            ClearGetItem();

            RequestGetItemData();
        }

        /// <summary>
        /// 更新扣除列表数据
        /// </summary>
        /// <param name="targetButton"></param>
        /// <param name="list"></param>
        private void UpdateData<T>(SimpleButton targetButton, List<T> list)
        {
            // Generic because heroes are held as long ids and equipment and treasure as string
            // uuids. Each entry is passed to UIUseItem.SetData as it is.
            int length = list.Count;

            //更新扣除物品数据
            for (int i = 0; i < MaxCostitem; ++i)
            {
                UIUseItem item = costItemList[i];

                // Example: with 4 entries, slots 0 to 3 get data and slots 4 and 5 get null.
                // Entries beyond the sixth are not shown, though this method leaves them in the
                // list.
                if (i < length)
                {
                    item.SetData(list[i], null);
                }
                else
                {
                    item.SetData(null, null);
                }
            }

            SimpleButton[] buttons = { addHeroBtn, addEquipBtn, addItemBtn };

            //更新按钮状态
            for (int i = 0; i < 3; i++)
            {
                SimpleButton btn = buttons[i];

                if (btn == targetButton)
                {
                    // Only the target button turns to Add, and only when its list is non-empty.
                    // The other two drop to Normal, so at most one type shows as chosen.
                    SetButtonState(btn, ((length > 0) ? ButtonState.Add : ButtonState.Normal));
                }
                else
                {
                    SetButtonState(btn, ButtonState.Normal);
                }
            }

            // Old gains are cleared before the new request, so results for the previous batch do
            // not stay on screen while the reply is pending.
            ClearGetItem();
            RequestGetItemData();
        }

        /// <summary>
        /// 设置按钮状态
        /// </summary>
        /// <param name="button">指向按钮</param>
        /// <param name="state">按钮状态</param>
        private void SetButtonState(SimpleButton button, ButtonState state)
        {
            // This early return also skips SetRemindFlagState, so the flags change only when a
            // state actually changes.
            if (button.State == (short)state) //状态相同则无需设置了
            {
                return;
            }

            // Normal restores each button's own add label, and Add switches any button to the
            // shared change label.
            switch (state)
            {
                case ButtonState.Normal:

                    if (button == addHeroBtn)
                    {
                        button.Label = Lang.GetValue(MoudleName.refine, "refineAddHero");
                    }
                    else if (button == addEquipBtn)
                    {
                        button.Label = Lang.GetValue(MoudleName.refine, "refineAddEquip");
                    }
                    else if (button == addItemBtn)
                    {
                        button.Label = "添加宝物";
                    }
                    break;
                case ButtonState.Add:
                    button.Label = Lang.GetValue(MoudleName.refine, "refineChange");
                    break;
            }

            // Stored as a short because SimpleButton.State is compared as a short here and in
            // SetRemindFlagState.
            button.State = (short)state;

            SetRemindFlagState();
        }

        /// <summary>
        /// Switching to heroes resets the other types' paging and buttons. RefineManager is cleared
        /// before CurState is set, so later submits read only the hero list.
        /// </summary>
        private void OnHeroHandler(object sender, System.EventArgs e)
        {
            curEquipGroupIndex = 0;
            curItemGroupIndex = 0;
            SetButtonState(addEquipBtn, ButtonState.Normal);
            SetButtonState(addItemBtn, ButtonState.Normal);

            RefineManager.Singleton.Clear();
            RefineManager.Singleton.CurState = RefineType.Hero;

            List<HeroData> datalist = HeroManager.Singleton.GetAllRefineHeros(false);

            if (datalist.Count > 0)
            {
                List<long> list = new List<long>();
                // Example: with MaxRefineSelectCount 6 and 14 heroes, maxGroupIndex is
                // ceil(14/6)-1 = 2. Group 0 takes 0 to 5, group 1 takes 6 to 11, group 2 takes 12
                // and 13, and the next press wraps to group 0.
                int startIndex = curHeroGroupIndex * RefineManager.Singleton.MaxRefineSelectCount;
                int endIndex = (curHeroGroupIndex + 1) * RefineManager.Singleton.MaxRefineSelectCount;
                int maxGroupIndex = Mathf.Max(0, Mathf.CeilToInt(((float)datalist.Count / (float)RefineManager.Singleton.MaxRefineSelectCount)) - 1);
                for (int i = startIndex; i < endIndex; i++)
                {
                    // Guards the last, partial group, whose endIndex can pass the end of the list.
                    if (i < datalist.Count)
                    {
                        list.Add(datalist[i].uuid);
                    }
                }

                // Advances after building the batch, so the next press shows the following group,
                // and wraps once the last group has been shown.
                if (curHeroGroupIndex == maxGroupIndex)
                {
                    curHeroGroupIndex = 0;
                }
                else
                {
                    curHeroGroupIndex++;
                }

                // UpdateData fills the slots, sets this button to Add and requests the preview for
                // the new batch.
                RefineManager.Singleton.SelectHeroList = list;
                UpdateData(addHeroBtn, RefineManager.Singleton.SelectHeroList);
            }
            else
            {
                // With no candidates, the button is reset, any previous slots and gains are
                // emptied, and a tip explains why.
                SetButtonState(addHeroBtn, ButtonState.Normal);
                ClearAllItem();
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.refine, "refineTip2"), null);
                //在英雄属性中没有可供炼化的英雄
            }
        }

        private void OnEquipHandler(object sender, System.EventArgs e)
        {
            curHeroGroupIndex = 0;
            curItemGroupIndex = 0;
            SetButtonState(addHeroBtn, ButtonState.Normal);
            SetButtonState(addItemBtn, ButtonState.Normal);

            RefineManager.Singleton.Clear();
            RefineManager.Singleton.CurState = RefineType.Equip;

            // Uses the same paging scheme as OnHeroHandler, with equipment keyed by its string
            // uuid.
            List<CommonItemData> datalist = RefineManager.Singleton.GetAllRefineEquipmentItem(false);
            if (datalist.Count > 0)
            {
                List<string> list = new List<string>();
                int startIndex = curEquipGroupIndex * RefineManager.Singleton.MaxRefineSelectCount;
                int endIndex = (curEquipGroupIndex + 1) * RefineManager.Singleton.MaxRefineSelectCount;
                int maxGroupIndex = Mathf.Max(0, Mathf.CeilToInt(((float)datalist.Count / (float)RefineManager.Singleton.MaxRefineSelectCount)) - 1);
                for (int i = startIndex; i < endIndex; i++)
                {
                    if (i < datalist.Count)
                    {
                        list.Add(datalist[i].uuid);
                    }
                }

                if (curEquipGroupIndex == maxGroupIndex)
                {
                    curEquipGroupIndex = 0;
                }
                else
                {
                    curEquipGroupIndex++;
                }

                RefineManager.Singleton.SelectEquipList = list;
                UpdateData(addEquipBtn, RefineManager.Singleton.SelectEquipList);
            }
            else
            {
                SetButtonState(addEquipBtn, ButtonState.Normal);
                ClearAllItem();
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.refine, "refineTip3"), null);
            }
        }

        private void OnItemHandler(object sender, System.EventArgs e)
        {
            curHeroGroupIndex = 0;
            curEquipGroupIndex = 0;
            SetButtonState(addEquipBtn, ButtonState.Normal);
            SetButtonState(addItemBtn, ButtonState.Normal);
            RefineManager.Singleton.Clear();
            RefineManager.Singleton.CurState = RefineType.TreasureItem;

            // Uses the same paging scheme as the other handlers, over the treasure candidates from
            // RefineManager.
            List<CommonItemData> datalist = RefineManager.Singleton.GetAllRefineTreasureItem();
            if (datalist.Count > 0)
            {
                List<string> list = new List<string>();
                int startIndex = curItemGroupIndex * RefineManager.Singleton.MaxRefineSelectCount;
                int endIndex = (curItemGroupIndex + 1) * RefineManager.Singleton.MaxRefineSelectCount;
                int maxGroupIndex = Mathf.Max(0, Mathf.CeilToInt(((float)datalist.Count / (float)RefineManager.Singleton.MaxRefineSelectCount)) - 1);
                for (int i = startIndex; i < endIndex; i++)
                {
                    if (i < datalist.Count)
                    {
                        list.Add(datalist[i].uuid);
                    }
                }

                if (curItemGroupIndex == maxGroupIndex)
                {
                    curItemGroupIndex = 0;
                }
                else
                {
                    curItemGroupIndex++;
                }

                RefineManager.Singleton.SelectItemList = list;
                UpdateData(addItemBtn, RefineManager.Singleton.SelectItemList);
            }
            else
            {
                SetButtonState(addItemBtn, ButtonState.Normal);
                ClearAllItem();
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.refine, "refineTip4"), null);
            }
        }
        #endregion

        #region 清空

        /// <summary>
        /// 清空所有数据
        /// </summary>
        private void ClearAllItem()
        {
            // Empties all six cost slots through UIUseItem.Clear, regardless of how many were
            // filled.
            for (int i = 0; i < MaxCostitem; ++i)
            {
                UIUseItem item = costItemList[i];
                item.Clear();
            }

            //先清空获得物品列表
            ClearGetItem();
        }

        /// <summary>
        /// 清空获得的物品列表
        /// </summary>
        private void ClearGetItem()
        {
            // Passes an empty list rather than null, so the gain list gets a valid provider with
            // no rows.
            List<GetItemData> tempList = new List<GetItemData>(0);
            itemList.SetDataProvider(tempList);
        }

        /// <summary>
        /// 清除
        /// </summary>
        public override void Clear()
        {
            // Resets the slots, RefineManager's selection, the button labels and states, which
            // also refreshes the remind flags, and the paging. OnInitComponents and a successful
            // ResolveResult both call it.
            ClearAllItem();

            RefineManager.Singleton.Clear();

            SetButtonState(addHeroBtn, ButtonState.Normal);
            SetButtonState(addEquipBtn, ButtonState.Normal);
            SetButtonState(addItemBtn, ButtonState.Normal);

            curHeroGroupIndex = 0;
            curEquipGroupIndex = 0;
            curItemGroupIndex = 0;
        }
        #endregion

        /// <summary>
        /// Held in SimpleButton.State as a short. Normal shows the type's add label, and Add means
        /// a batch is chosen and shows the change label.
        /// </summary>
        public enum ButtonState
        {
            Normal,
            Add,
        }

        /// <summary>
        /// ResolveResult compares these values against the byte type in the server reply, and Equip
        /// and TreasureItem are sent as ints with item requests.
        /// </summary>
        public enum RefineType
        {
            Hero,
            Equip,
            TreasureItem,
        }
    }

    /// <summary>
    /// Binds its existing view and passes init and show to the base, and its Clear does nothing.
    /// </summary>
    public class ContentTransfer : UIWindow
    {
        /// <summary>
        /// 构造一个已经实例化好的界面显示对象
        /// </summary>
        /// <param name="obj"></param>
        public ContentTransfer(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
        }

        protected override void OnShow()
        {
            base.OnShow();
        }

        #region 清空

        public override void Clear()
        {
        }
        #endregion
    }
}

/*
 * Drives the red reminder dots on the home screen and in other open windows from player
 * properties, item and hero data, and server notifications. OnInitComponents builds the sub-panels
 * and subscribes the handlers to NotificationManager, and OnDestroy removes each of those
 * subscriptions. Each handler reads state from the model singletons and RemindFlagManager, works
 * out a true or false flag, and passes it to SetHomeFuncFlagState. SetHomeFuncFlagState routes a
 * flag id to the right panel, or to another window's refresh method if that window can be found.
 * ShowFuncFlag runs the full recomputation when the window is shown, and only when
 * PlayerModelLocator allows reminder flags.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Activitys;
using Assets.Scripts.Game.Moudles.Arena;
using Assets.Scripts.Game.Moudles.Challenge;
using Assets.Scripts.Game.Moudles.Chat;
using Assets.Scripts.Game.Moudles.Faction;
using Assets.Scripts.Game.Moudles.Friend;
using Assets.Scripts.Game.Moudles.Map;
using Assets.Scripts.Game.Moudles.Rolling;
using Assets.Scripts.Game.Moudles.Shop;
using Assets.Scripts.Game.Moudles.Unique;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Destiny;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.item;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Home
{
    public class FaceHome : UIWindow
    {
        /// <summary>
        /// Property id read by ActivityFlagShow for the custom-activity count. SetHomeFuncFlagState
        /// also uses it as a case label, so it shares one id space with the NotifyFlag and
        /// PlayerPropertyType values there.
        /// </summary>
        private const int PRO_CUSTOM_ACTIVITY_FLAG = 914;

        /// <summary>
        /// Child objects found by name in OnInitComponents. Each becomes the root of the matching
        /// panel wrapper below.
        /// </summary>
        private GameObject faceTopObj;
        private GameObject faceBottomRightObj;
        private GameObject faceRightObj;

        /// <summary>
        /// Panel wrappers that own the dot widgets. SetHomeFuncFlagState and the *FlagShow helpers
        /// call into them, so they must exist before any handler fires.
        /// </summary>
        private FaceTop faceTop;
        private FaceBottomRight faceBottomRight;
        private FaceRight faceRight;

        /// <summary>
        /// Overlays created under ViewRoot in OnInitComponents and shown again in OnShow.
        /// </summary>
        private FaceRollingSubtitles faceRolling;
        private FaceFriend faceFriend;


        /// <summary>
        /// The panels are built before the subscriptions, so a notification that arrives at once
        /// finds faceTop, faceBottomRight, faceRight and faceFriend ready. The chat panel is shown
        /// here but not kept in a field.
        /// </summary>
        protected override void OnInitComponents()
        {
            faceTopObj = this.FindChild("content_top");
            faceBottomRightObj = this.FindChild("layerBottomRight");
            faceRightObj = this.FindChild("layerRight");

            faceTop = new FaceTop(faceTopObj);
            faceBottomRight = new FaceBottomRight(faceBottomRightObj);
            faceRight = new FaceRight(faceRightObj);

            FaceChat faceChat = new FaceChat();
            faceChat.Show(base.ViewRoot.transform);

            faceFriend = new FaceFriend();
            faceFriend.Show(base.ViewRoot.transform);

            faceRolling = new FaceRollingSubtitles();
            faceRolling.Show(base.ViewRoot.transform);

            // RemindFlagManager is initialised before anything subscribes, because every handler
            // below reads its dictionaries and flags.
            RemindFlagManager.Singleton.Init();
            // The level key is built by concatenation, so only level changes reach OnChangeLvl.
            // OnDestroy must build the same string to remove it.
            NotificationManager.Instance.Subscribe("GC_PROPERTY_CHANGE_FLAG", this.OnRemindFlagChanged);
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL, this.OnChangeLvl);
            NotificationManager.Instance.Subscribe(NotificationType.GC_HOMEFORMATION_FLAG_CHANGE, FormationShowFlag);

            // Both hero-break and hero-spirit changes feed one handler, because the soldier dot is
            // an OR of "a chip can be combined" and "a hero can break through".
            NotificationManager.Instance.Subscribe(NotificationType.GC_HERO_BREAK_FLAG_CHANGE, HeroChipsCanCombine);
            NotificationManager.Instance.Subscribe(NotificationType.GC_HERO_SPIRIT_UPDATE, HeroChipsCanCombine);
            NotificationManager.Instance.Subscribe(NotificationType.GC_EQUIP_CHIP_UPDATE, EquipChipsCanCombine);

            NotificationManager.Instance.Subscribe(NotificationType.GC_FRIEND_ALERT, GC_FRIEND_ALERT);

            NotificationManager.Instance.Subscribe(NotificationType.GC_ITEM_UPDATE, GC_ITEM_UPDATE);
            NotificationManager.Instance.Subscribe(NotificationType.GC_REMOVE_ITEM, GC_REMOVE_ITEM);

            // The formation dot is updated both from the server notification and from
            // RemindFlagManager's own formation change event.
            NotificationManager.Instance.Subscribe(NotificationType.ON_CHANGE_FLAG + RemindFlagType.FLAG_FORMATION, FormationShowFlag);

            // Fills RemindFlagManager.FormationFlags, which FormationShowFlag reads per slot.
            RemindFlagManager.Singleton.GetFormationFlags();
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Shows faceTop again under the parent it already has.
            faceTop.Show(faceTop.ViewRoot.transform.parent);
            faceRolling.Show();
            faceFriend.Show();

            // When reminder flags are turned off, no dot is recomputed on show. The handlers that
            // check the same gate also return early.
            if (PlayerModelLocator.Singleton.OpenRemindFlagFunc())
            {
                ShowFuncFlag();
            }
        }

        /// <summary>
        /// Removes each subscription made in OnInitComponents, using the same keys and handlers.
        /// Without this, NotificationManager would keep calling handlers on a destroyed window.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_PROPERTY_CHANGE_FLAG", this.OnRemindFlagChanged);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ITEM_UPDATE, GC_ITEM_UPDATE);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL, this.OnChangeLvl);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_HOMEFORMATION_FLAG_CHANGE, FormationShowFlag);

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_HERO_BREAK_FLAG_CHANGE, HeroChipsCanCombine);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_HERO_SPIRIT_UPDATE, HeroChipsCanCombine);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_EQUIP_CHIP_UPDATE, EquipChipsCanCombine);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_REMOVE_ITEM, GC_REMOVE_ITEM);

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_FRIEND_ALERT, GC_FRIEND_ALERT);

            NotificationManager.Instance.UnSubscribe(NotificationType.ON_CHANGE_FLAG + RemindFlagType.FLAG_FORMATION, FormationShowFlag);
        }

        /// <summary>
        /// Lets outside code pass the quick state on to the bottom-right panel without reaching its
        /// fields.
        /// </summary>
        public void SetQuickState()
        {
            faceBottomRight.SetQuickState();
        }

        /// <summary>
        /// A level-up can unlock formation slots and change which destiny and plunder features
        /// count, so those flags are refreshed. FormationShowFlag runs on the formation flags
        /// RemindFlagManager holds at that moment, and GetFormationFlags is called after it.
        /// </summary>
        private void OnChangeLvl(MessageObject eb)
        {
            RemindFlagManager.Singleton.DestinyFlagChange();
            FormationShowFlag(null);
            RemindFlagManager.Singleton.PlunderFlagChange();
            RemindFlagManager.Singleton.GetFormationFlags();
        }

        /// <summary>
        ///  属性改变刷新左边6个功能按钮红点状态
        ///事件永久属性推送，Key=”GC_PROPERTY_CHANGE_&“+property1,value=newMoneyValue
        /// </summary>
        /// <param name="msg"></param>
        private void OnRemindFlagChanged(MessageObject msg)
        {
            // The payload is an object array: index 0 is the property id as an int, and index 1 is
            // its new int value. Any other shape makes the casts throw.
            object[] payload = (object[])msg.MsgValue;

            int notifyPropId = (int)payload[0];

            int newMoneyValue = (int)payload[1];

            // The activity dictionary is not touched when reminder flags are off, because the gate
            // is checked before the switch.
            bool isOpenFlagFunc = PlayerModelLocator.Singleton.OpenRemindFlagFunc();
            if (isOpenFlagFunc == false)
            {
                return;
            }
            bool showFlag;
            // Any positive value counts as "something to claim". Zero or a negative value clears
            // the dot.
            if (newMoneyValue > 0)
            {
                showFlag = true;
            }
            else
            {
                showFlag = false;
            }

            // Each case mirrors one property into RemindFlagManager.ActivityDic under an activity
            // key, then tells the activities window. Keys are added on first sight and overwritten
            // later. ActivityStaticFlagShow keeps the same keys up to date.
            switch (notifyPropId)
            {
                case PlayerPropertyType.PRO_FIRSTRECHARGE_ICOUN_FLAG:
                    if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(100))
                    {
                        RemindFlagManager.Singleton.ActivityDic[100] = newMoneyValue;
                    }
                    else
                    {
                        RemindFlagManager.Singleton.ActivityDic.Add(100, newMoneyValue);
                    }
                    OnPropertyChangeToActivityFlag(100, newMoneyValue);
                    break;//青云令
                case PlayerPropertyType.PRO_DIVINER_BOX_FLAG:
                    if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(101))
                    {
                        RemindFlagManager.Singleton.ActivityDic[101] = newMoneyValue;
                    }
                    else
                    {
                        RemindFlagManager.Singleton.ActivityDic.Add(101, newMoneyValue);
                    }
                    OnPropertyChangeToActivityFlag(101, newMoneyValue);
                    break;//神机宝库
                case PlayerPropertyType.PRO_TURNTABLEICOIN_FLAG:
                    if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(102))
                    {
                        RemindFlagManager.Singleton.ActivityDic[102] = newMoneyValue;
                    }
                    else
                    {
                        RemindFlagManager.Singleton.ActivityDic.Add(102, newMoneyValue);
                    }
                    OnPropertyChangeToActivityFlag(102, newMoneyValue);
                    break;//幸运转盘
                case PlayerPropertyType.PRO_LANDTURNTABLE_FLAG:
                    if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(104))
                    {
                        RemindFlagManager.Singleton.ActivityDic[104] = newMoneyValue;
                    }
                    else
                    {
                        RemindFlagManager.Singleton.ActivityDic.Add(104, newMoneyValue);
                    }
                    OnPropertyChangeToActivityFlag(104, newMoneyValue);
                    break;//地转
                // The two properties share activity key 107. Both are read fresh from the player
                // model and added, so if one is 2 and the other is 0, key 107 gets 2, whichever of
                // the two changed.
                case PlayerPropertyType.PRO_OPENSERVESEVE_FLAG:
                case PlayerPropertyType.PRO_SILVERDAYGIFT_FLAG:
                    int flagValue1 = PlayerModelLocator.Singleton.GetProperty(PlayerPropertyType.PRO_OPENSERVESEVE_FLAG);
                    int flagValue2 = PlayerModelLocator.Singleton.GetProperty(PlayerPropertyType.PRO_SILVERDAYGIFT_FLAG);
                    if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(107))
                    {
                        RemindFlagManager.Singleton.ActivityDic[107] = flagValue1 + flagValue2;
                    }
                    else
                    {
                        RemindFlagManager.Singleton.ActivityDic.Add(107, flagValue1 + flagValue2);
                    }
                    OnPropertyChangeToActivityFlag(107, flagValue1 + flagValue2);
                    break;//开服七日活动
                case PlayerPropertyType.PRO_FUNCTION_FIRSTRECHARGE_FLAG:
                    if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(8))
                    {
                        RemindFlagManager.Singleton.ActivityDic[8] = newMoneyValue;
                    }
                    else
                    {
                        RemindFlagManager.Singleton.ActivityDic.Add(8, newMoneyValue);
                    }
                    OnPropertyChangeToActivityFlag(8, newMoneyValue);
                    break;        //活动-程序指定活动-第一次充值
                case PlayerPropertyType.PRO_CUSTOM_ACTIVITY_DEFALE_FLAG:
                    if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(103))
                    {
                        RemindFlagManager.Singleton.ActivityDic[103] = newMoneyValue;
                    }
                    else
                    {
                        RemindFlagManager.Singleton.ActivityDic.Add(103, newMoneyValue);
                    }
                    OnPropertyChangeToActivityFlag(103, newMoneyValue);
                    break;        //活动-程序指定活动-测试
            }

            // The property id itself is used as the flag id. Ids with no case in
            // SetHomeFuncFlagState do nothing, and activity ids recompute from properties rather
            // than using showFlag.
            SetHomeFuncFlagState(notifyPropId, showFlag);
        }

        /// <summary>
        /// Removing an item can take away a piece a formation slot needs, so the slot flags are
        /// fetched again before the dot is worked out.
        /// </summary>
        private void GC_REMOVE_ITEM(MessageObject msg)
        {
            RemindFlagManager.Singleton.GetFormationFlags();//阵位红点
            FormationShowFlag(null);
        }

        private void GC_ITEM_UPDATE(MessageObject msg)
        {
            // The payload is an object array: index 0 is a byte (1 for items, 2 for equipment),
            // and index 1 is the changed CommonItemData, which may be null.
            object[] payload = (object[])msg.MsgValue;

            byte type = (byte)payload[0];//1:道具变化，2：装备变化

            bool isOpenFlagFunc = PlayerModelLocator.Singleton.OpenRemindFlagFunc();
            if (isOpenFlagFunc == false)
            {
                return;
            }
            CommonItemData commonItemData = (CommonItemData)payload[1];

            DestinyBaseTemplate destinyBaseTempate = DestinyManager.Singleton.GetDestinyBaseTemplate;
            // Destiny items are handled first, and the method then returns, so for them the
            // equipment and formation refresh below never runs.
            if (commonItemData != null && commonItemData.templateId == destinyBaseTempate.ItemId)
            {
                RemindFlagManager.Singleton.DestinyFlagChange();
                return;
            }

            if (type == 1 && commonItemData != null)//道具
            {
                UsableItemTemplate useItemTemplate = ItemManager.Singleton.GetUseItemTemplateById(commonItemData.templateId);
                if (useItemTemplate != null)
                {
                    // These three sub-types are the skeleton pieces, suits and equipment from the
                    // destiny set. The signboard dot is turned on only when the item bag has grown
                    // past the count RemindFlagManager last recorded. This path never turns it
                    // off.
                    if (useItemTemplate.SubType == (int)SuitItemManager.UseItemType.DestinymechanicalskeletonPiece ||
                        useItemTemplate.SubType == (int)SuitItemManager.UseItemType.DestinymechanicalskeletonSuit ||
                        useItemTemplate.SubType == (int)SuitItemManager.UseItemType.DestinymechanicalskeletonEquipment)
                    {
                        List<CommonItemData> bagItems = ItemModelLocator.Singleton.GetBagItemData(ItemManager.BagType.Item);
                        if (bagItems != null && bagItems.Count > RemindFlagManager.Singleton.BagListCount)
                        {
                            SetHomeFuncFlagState((int)NotifyFlag.ICON_SIGNBOARD, true);
                        }
                    }//天命道具
                }
            }
            // Equipment fragments set the equipment dot from CanEquipBreak alone.
            // EquipChipsCanCombine also adds the chip-combine check.
            if (type == 2 && commonItemData != null && commonItemData.itemType == (int)Refine.GetItemType.EQUIPFRAG)
            {
                bool isShowFlag = RemindFlagManager.Singleton.CanEquipBreak();
                if (isShowFlag)
                {
                    SetHomeFuncFlagState((int)NotifyFlag.ICON_ZHUANGBEI, true);
                }
                else
                {
                    SetHomeFuncFlagState((int)NotifyFlag.ICON_ZHUANGBEI, false);
                }
            }   //装备碎片
            // Item changes of any type, except the destiny item, end by refreshing the formation
            // slot flags and the formation dot.
            RemindFlagManager.Singleton.GetFormationFlags();//阵位红点
            FormationShowFlag(null);
        }

        /// <summary>
        /// The msg parameter is optional so ShowFuncFlag can call this directly. It stops at the
        /// first chip whose count reaches the template's ComposeNeedCount, then ORs that with
        /// CanEquipBreak to set the equipment dot.
        /// </summary>
        private void EquipChipsCanCombine(MessageObject msg = null)
        {
            List<EquipChipInfoData> eqChips = ItemModelLocator.Singleton.EquipChips;
            bool isShowFlag = false;
            foreach (EquipChipInfoData chip in eqChips)
            {
                EquipItemTemplate template = ItemManager.Singleton.GetEquipItemTemplateById(chip.templateId);
                if (template == null)
                {
                    return;
                }
                if (chip.count >= template.ComposeNeedCount)
                {
                    isShowFlag = true;
                    break;
                }
            }
            bool ret = RemindFlagManager.Singleton.CanEquipBreak();
            if (isShowFlag || ret)
            {
                SetHomeFuncFlagState((int)NotifyFlag.ICON_ZHUANGBEI, true);
            }
            else
            {
                SetHomeFuncFlagState((int)NotifyFlag.ICON_ZHUANGBEI, false);
            }
        }

        /// <summary>
        /// Sets the soldier dot when any hero chip meets ComposeCount and its template allows
        /// composing, or when CanHeroBreak is true. Chips with no template are skipped. For
        /// example, 30 chips where ComposeCount is 30 but CanCompose is false do not count.
        /// </summary>
        private void HeroChipsCanCombine(MessageObject messageObj = null)
        {
            bool isOpenFlagFunc = PlayerModelLocator.Singleton.OpenRemindFlagFunc();
            if (isOpenFlagFunc == false)
            {
                return;
            }
            List<HeroSpiritInfoData> heroChips = PlayerModelLocator.Singleton.heroSpirits;
            bool isShowFlag = false;
            foreach (HeroSpiritInfoData heroChip in heroChips)
            {
                HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroChip.templateId);
                if (heroTemplate == null)
                {
                    continue;
                }
                // isShowFlag is overwritten for each chip, so only the chip that causes the break
                // leaves it true. If no chip qualifies, it ends false.
                isShowFlag = heroChip.count >= heroTemplate.ComposeCount ? true : false;
                isShowFlag = isShowFlag && heroTemplate.CanCompose;//可合成的碎片 isshow=为true 又能合成
                if (isShowFlag)
                {
                    break;
                }
            }
            bool ret = RemindFlagManager.Singleton.CanHeroBreak();
            if (isShowFlag || ret)
            {
                SetHomeFuncFlagState((int)NotifyFlag.ICON_BINGLIN, true);
            }
            else
            {
                SetHomeFuncFlagState((int)NotifyFlag.ICON_BINGLIN, false);
            }
        }

        /// <summary>
        /// Turns on the formation dot when fewer slots are filled than the level unlocks, when an
        /// unlocked slot has a pending flag, or when RemindFlagManager holds the general formation
        /// flag.
        /// </summary>
        public void FormationShowFlag(MessageObject msgObj)
        {
            bool isShowFlag = false; //红点初始化
            var heroUuids = PlayerModelLocator.Singleton.teamHeroUuids;
            int canReChargeCount = 0;
            foreach (long i in heroUuids)
            {
                // -1 marks an empty slot, so this counts the slots that are filled.
                if (i != -1)//已经占了几个阵位
                {
                    canReChargeCount++;
                }
            }
            int canUseCount = 0;
            int playerLevel = PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_LEVEL);
            // Slots unlock in order, so counting stops at the first slot whose level is not
            // reached. With 6 slots needing levels 1, 1, 10, 20, 35 and 50, a level-30 player gets
            // canUseCount 4. With 3 filled, the dot shows.
            for (int i = 0; i < heroUuids.Count; i++)
            {
                // FuncOpenManager numbers slots from 1, while the heroUuids list and
                // FormationFlags use the 0-based i.
                int needLvl = FuncOpenManager.Instance.GetTeamNeedLevel(i + 1);
                if (playerLevel >= needLvl)//可以占几个阵位
                {
                    canUseCount++;
                }
                else
                {
                    break;
                }
            }
            isShowFlag = canReChargeCount < canUseCount;//当前已占阵位数小于可占阵位数-->进阵
            bool ret = false;
            // Only unlocked slots are checked. A flag on a locked slot beyond canUseCount never
            // lights the dot.
            for (int i = 0; i < canUseCount; i++)//可占用阵位数
            {
                if (RemindFlagManager.Singleton.FormationFlags.ContainsKey(i))
                {
                    List<bool> slotFlags = RemindFlagManager.Singleton.FormationFlags[i];
                    foreach (bool val in slotFlags)
                    {
                        if (val)
                        {
                            ret = true;
                            break;
                        }
                    }
                    if (ret)
                    {
                        break;
                    }
                }
            }
            isShowFlag = isShowFlag || ret || RemindFlagManager.Singleton.IsRemindFlag(RemindFlagType.FLAG_FORMATION);
            SetHomeFuncFlagState((int)NotifyFlag.ICON_ZHENRONGBASICON, isShowFlag);
        }

        /// <summary>
        /// Index 0 is the player task dot and index 1 the activity task dot on the right panel.
        /// Each is on when its property is positive.
        /// </summary>
        private void TaskIconFlagShow()
        {
            int playerTaskFlag = PlayerModelLocator.Singleton.GetProperty(PlayerPropertyType.PRO_PLAYERTASK_MODULEFLAG);
            bool showPlayerTask = playerTaskFlag > 0 ? true : false;
            faceRight.SetTaskFlagState(0, showPlayerTask);

            int activityTaskFlag = PlayerModelLocator.Singleton.GetProperty(PlayerPropertyType.PRO_ACTIVITYTASK_MODULEFLAG);
            bool showActivityTask = activityTaskFlag > 0 ? true : false;
            faceRight.SetTaskFlagState(1, showActivityTask);
        }

        private void SevenDayFlagShow()
        {
            int val = PlayerModelLocator.Singleton.GetProperty(PlayerPropertyType.PRO_ASSORTSEVEN_FLAGDAY);
            faceTop.SetSevenDayFlagState(val > 0);
        }

        private void FirstRechargeFlagShow()
        {
            int val = PlayerModelLocator.Singleton.GetProperty(PlayerPropertyType.PRO_FUNCTION_FIRSTRECHARGE_FLAG);
            faceTop.SetFirstRechargeState(val > 0);
        }

        private void PanjunFlagShow()
        {
            int val = PlayerModelLocator.Singleton.GetProperty(PlayerPropertyType.PRO_OFFICIALFLAG);
            faceTop.SetPanjunState(val > 0);
        }

        /// <summary>
        /// The open-server dot is on if the targets value and the VIP store value add up to more
        /// than zero. The NotifyFlag value is used directly as a property id here.
        /// </summary>
        private void OpenServerFlagShow()
        {
            int openServerTargets = PlayerModelLocator.Singleton.GetProperty((int)NotifyFlag.ICON_OPENSERVETARGETS);
            int vipStoreFlag = PlayerModelLocator.Singleton.GetProperty(PlayerPropertyType.PRO_VIPSTORE_FLAGDATA);
            faceTop.SetOpenServerFlagState(openServerTargets + vipStoreFlag > 0);
        }

        /// <summary>
        /// Adds the static activity total from ActivityStaticFlagShow to the custom activity
        /// property. Any positive sum lights the activity dot on the top panel.
        /// </summary>
        private void ActivityFlagShow()
        {
            int staticCountFlag = ActivityStaticFlagShow();
            int customCountFalg = PlayerModelLocator.Singleton.GetProperty(PRO_CUSTOM_ACTIVITY_FLAG);
            if (customCountFalg + staticCountFlag > 0)
            {
                faceTop.SetActivityFlagState(true);
            }
            else
            {
                faceTop.SetActivityFlagState(false);
            }
        }

        /// <summary>
        /// Friend alerts are handed to the friend panel, which works out its own dot.
        /// </summary>
        private void GC_FRIEND_ALERT(MessageObject msgObj)
        {
            faceFriend.SetFrindFlagShow();
        }

        /// <summary>
        /// Full refresh used by OnShow. Friend dots come from FriendManager, and every id from
        /// JINGJILINGQU through ICON_SIGNBOARD is cleared first. The checks below then turn on only
        /// what still applies.
        /// </summary>
        private void ShowFuncFlag()
        {
            if (FriendManager.Singleton.applyList.Count > 0)
            {
                SetHomeFuncFlagState((int)NotifyFlag.FriendFlag, true);
            }
            else
            {
                SetHomeFuncFlagState((int)NotifyFlag.FriendFlag, false);
            }

            if (FriendManager.Singleton.CanGet)
            {
                SetHomeFuncFlagState((int)NotifyFlag.EnergyFlag, true);
            }
            else
            {
                SetHomeFuncFlagState((int)NotifyFlag.EnergyFlag, false);
            }


            for (int flag = (int)NotifyFlag.JINGJILINGQU; flag <= (int)NotifyFlag.ICON_SIGNBOARD; flag++)
            {
                SetHomeFuncFlagState(flag, false);
            }
            // Order matters only where two checks write the same dot. EquipChipsCanCombine sets
            // the equipment dot last here, so its result stands over the cleared value.
            RemindFlagManager.Singleton.DestinyFlagChange();
            EquipChipsCanCombine();
            HeroChipsCanCombine();
            FormationShowFlag(null);
            TaskIconFlagShow();
            SevenDayFlagShow();
            ActivityFlagShow();
            FirstRechargeFlagShow();
            PanjunFlagShow();
            OpenServerFlagShow();
        }

        /// <summary>
        /// Routes one flag id to the widget or window that shows it. Ids with no case are ignored.
        /// Some cases use state directly, while others ignore it and recompute or ask an open
        /// window to refresh itself.
        /// </summary>
        public void SetHomeFuncFlagState(int propId, bool state)
        {
            switch (propId)
            {
                // The six bottom-right buttons take the id itself, and their indexes follow the
                // numbers in these comments.
                case (int)NotifyFlag.JINGJILINGQU://对应序号0
                case (int)NotifyFlag.ICON_TIANMING://序号1
                case (int)NotifyFlag.ICON_ZHUANGBEI://序号2
                case (int)NotifyFlag.ICON_BINGLIN://序号3
                case (int)NotifyFlag.ICON_ZHENRONGBASICON://序号4
                case (int)NotifyFlag.ICON_SIGNBOARD://序号5
                    faceBottomRight.SetButtonsFlagState(propId, state);
                    break;
                case (int)NotifyFlag.FriendFlag:
                    faceFriend.SetFriendFuncFlagState(FaceFriend.FriendFlagType.BtnFlagApply, state);
                    break;
                case (int)NotifyFlag.EnergyFlag:
                    faceFriend.SetFriendFuncFlagState(FaceFriend.FriendFlagType.BtnFlagGet, state);
                    break;
                // These two ids are handled elsewhere, so nothing changes on this screen.
                case (int)NotifyFlag.ICON_TERRITORIAL:
                case (int)NotifyFlag.ICON_MAP:
                    //Flag只在此显示
                    break;
                // state is ignored here. The challenge tower, unique and unique-shop windows each
                // re-read their own flags when found.
                case (int)NotifyFlag.ICON_UNIQUE:
                case (int)NotifyFlag.ICON_TURNTABLE:
                case (int)NotifyFlag.ICON_WORLDBOSS:
                case (int)NotifyFlag.ICON_PLUNDER:
                case (int)NotifyFlag.ICON_ASSORTTASX3:
                case (int)NotifyFlag.ICON_EXCHANGE_SHOP:
                    OnChallengeTowerState();
                    break;
                case (int)NotifyFlag.ICON_ACTIVITY4:
                case (int)NotifyFlag.ICON_DIVINER_BOX:
                    OnChangeSelectMapFlag();
                    break;
                // Activity ids recompute the whole activity dot from properties, not from state.
                // The first-recharge id also refreshes its own top icon first.
                case (int)NotifyFlag.ICON_FIRSTRECHARGE_ICOUN_FLAG:
                case (int)NotifyFlag.ICON_DIVINER_BOX_FLAG:
                case (int)NotifyFlag.ICON_TURNTABLEICOIN_FLAG:
                case PRO_CUSTOM_ACTIVITY_FLAG:
                case (int)NotifyFlag.ICON_FUNCTION_FIRSTRECHARGE_FLAG:
                case (int)NotifyFlag.PRO_LANDTURNTABLE_FLAG:
                case PlayerPropertyType.PRO_SILVERDAYGIFT_FLAG:
                case PlayerPropertyType.PRO_OPENSERVESEVE_FLAG:
                case PlayerPropertyType.PRO_CUSTOM_ACTIVITY_DEFALE_FLAG:
                    if (propId == (int)NotifyFlag.ICON_FUNCTION_FIRSTRECHARGE_FLAG)
                    {
                        FirstRechargeFlagShow();
                    }
                    ActivityFlagShow();
                    break;//活动
                case (int)NotifyFlag.ICON_ASSORTSEVEN_FLAGDAY:
                    //7day
                    faceTop.SetSevenDayFlagState(state);
                    break;
                case (int)NotifyFlag.ICON_PLAYERTASK_MODULEFLAG:
                    faceRight.SetTaskFlagState(0, state);
                    break;
                case (int)NotifyFlag.ICON_ACTIVITYTASK_MODULEFLAG:
                    faceRight.SetTaskFlagState(1, state);
                    break;
                // Deliberately does nothing; the welfare dot is driven by a different state.
                case (int)NotifyFlag.ICON_FULI:
                    //福利的状态不要,交给福利待遇的状态来处理
                    break;
                case (int)NotifyFlag.ICON_VIP_STORE:
                    OnChangeCommonShopVipGiftFlag();
                    break;
                case (int)NotifyFlag.ICON_FACTION:
                case (int)NotifyFlag.ICON_FACTION_HONOR:
                case (int)NotifyFlag.ICON_FACTION_RANK:
                case (int)NotifyFlag.ICON_FACTION_SKILL:
                case (int)NotifyFlag.ICON_FACTION_WORSHIP:
                case (int)NotifyFlag.ICON_FACTION_INSTANCE:
                    OnChangeFactionSceneFlag();
                    break;
                case (int)NotifyFlag.PRO_OFFICIALFLAG:
                    PanjunFlagShow();
                    break;
                // Both open-server ids recompute the combined top dot and then let
                // RemindFlagManager update its open-server activity flags.
                case (int)NotifyFlag.ICON_OPENSERVETARGETS:
                    OpenServerFlagShow();
                    RemindFlagManager.Singleton.OpenServerActivityFlagChange();
                    break;
                case PlayerPropertyType.PRO_VIPSTORE_FLAGDATA:
                    OpenServerFlagShow();
                    RemindFlagManager.Singleton.OpenServerActivityFlagChange();
                    break;
                case (int)NotifyFlag.ICON_LUCKYMONEY:
                    faceTop.SetLuckyMoneyIconAndFlagShow();
                    break;
            }
        }

        /// <summary>
        /// 静态活动（非运营活动）红点显示
        /// </summary>
        /// <returns>如果有显示=1否则=0</returns>
        private int ActivityStaticFlagShow()
        {
            int propID = PlayerModelLocator.Singleton.GetProperty(PlayerPropertyType.PRO_FIRSTRECHARGE_ICOUN_FLAG);
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(100))
            {
                RemindFlagManager.Singleton.ActivityDic[100] = propID;
            }
            else
            {
                RemindFlagManager.Singleton.ActivityDic.Add(100, propID);
            }
            int propID2 = PlayerModelLocator.Singleton.GetProperty(PlayerPropertyType.PRO_DIVINER_BOX_FLAG);
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(101))
            {
                RemindFlagManager.Singleton.ActivityDic[101] = propID2;
            }
            else
            {
                RemindFlagManager.Singleton.ActivityDic.Add(101, propID2);
            }
            int propID3 = PlayerModelLocator.Singleton.GetProperty(PlayerPropertyType.PRO_TURNTABLEICOIN_FLAG);
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(102))
            {
                RemindFlagManager.Singleton.ActivityDic[102] = propID3;
            }
            else
            {
                RemindFlagManager.Singleton.ActivityDic.Add(102, propID3);
            }

            int landTurnTableId = PlayerModelLocator.Singleton.GetProperty(PlayerPropertyType.PRO_LANDTURNTABLE_FLAG);
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(104))
            {
                RemindFlagManager.Singleton.ActivityDic[104] = landTurnTableId;
            }
            else
            {
                RemindFlagManager.Singleton.ActivityDic.Add(104, landTurnTableId);
            }

            int valueFlagValue1 = PlayerModelLocator.Singleton.GetProperty(PlayerPropertyType.PRO_OPENSERVESEVE_FLAG);
            int valueFlagValue2 = PlayerModelLocator.Singleton.GetProperty(PlayerPropertyType.PRO_SILVERDAYGIFT_FLAG);
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(107))
            {
                RemindFlagManager.Singleton.ActivityDic[107] = valueFlagValue1 + valueFlagValue2;
            }
            else
            {
                RemindFlagManager.Singleton.ActivityDic.Add(107, valueFlagValue1 + valueFlagValue2);
            }

            int propID4 = PlayerModelLocator.Singleton.GetProperty(PlayerPropertyType.PRO_FUNCTION_FIRSTRECHARGE_FLAG);
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(8))
            {
                RemindFlagManager.Singleton.ActivityDic[8] = propID4;
            }
            else
            {
                RemindFlagManager.Singleton.ActivityDic.Add(8, propID4);
            }
            int propID5 = PlayerModelLocator.Singleton.GetProperty(PlayerPropertyType.PRO_CUSTOM_ACTIVITY_DEFALE_FLAG);
            if (RemindFlagManager.Singleton.ActivityDic.ContainsKey(103))
            {
                RemindFlagManager.Singleton.ActivityDic[103] = propID5;
            }
            else
            {
                RemindFlagManager.Singleton.ActivityDic.Add(103, propID5);
            }
            // Zeroing happens after the dictionary writes, so ActivityDic keeps the raw values
            // even for closed activities. If activity 100 has 1, activity 101 has 2 but is closed,
            // and the rest are 0, then dictionary entry 101 is 2 and the method returns 1.
            if (ActivitysManager.Singleton.IsCloseActivity(100))
            {
                propID = 0;
            }
            if (ActivitysManager.Singleton.IsCloseActivity(101))
            {
                propID2 = 0;
            }
            if (ActivitysManager.Singleton.IsCloseActivity(102))
            {
                propID3 = 0;
            }
            if (ActivitysManager.Singleton.IsCloseActivity(103))
            {
                propID5 = 0;
            }
            if (ActivitysManager.Singleton.IsCloseActivity(8))
            {
                propID4 = 0;
            }
            if (ActivitysManager.Singleton.IsCloseActivity(107))
            {
                valueFlagValue1 = 0;
                valueFlagValue2 = 0;
            }
            if (ActivitysManager.Singleton.IsCloseActivity(104))
            {
                landTurnTableId = 0;
            }
            // Key 107 adds both of its properties, so one activity can add more than 1 to the
            // total.
            int caCount = propID + propID2 + propID3 + landTurnTableId + valueFlagValue1 + valueFlagValue2 + propID4 + propID5;
            return caCount;
        }

        /// <summary>
        /// Passes the activity key and count to the activities window. Nothing happens when
        /// GetWindow returns nothing of that type.
        /// </summary>
        private void OnPropertyChangeToActivityFlag(int prop, int count)
        {
            WindowActivitys wa = WindowManager.GetWindow(Constant.WindowType.WINDOW_ACTIVITYS) as WindowActivitys;
            if (wa != null)
            {
                wa.OnPropertyChangeToChangeFlag(prop, count);
            }
        }

        /// <summary>
        /// Asks three windows to re-read their own reminder state. Any window GetWindow does not
        /// return as the expected type is skipped, so calling this while those windows are closed
        /// is harmless.
        /// </summary>
        private void OnChallengeTowerState()
        {
            WindowChallengeTower wa = WindowManager.GetWindow(Constant.WindowType.WINDOW_CHALLENGE_TOWER) as WindowChallengeTower;
            if (wa != null)
            {
                wa.OnPropertyChangeToFlagState();
            }
            Window_Unique wu = WindowManager.GetWindow(Constant.WindowType.WINDOW_UNIQUE) as Window_Unique;
            if (wu != null)
            {
                wu.OnMysteryShopFlagChange();
            }

            WindowUniqueShop wus = WindowManager.GetWindow(Constant.WindowType.WINDOW_SHOP_UNIQUE) as WindowUniqueShop;
            if (wus != null)
            {
                wus.SetRewardRemindFlagState();
            }
        }

        /// <summary>
        /// Public entry for the plunder flag. state sets only the plunder dot, while the arena dot
        /// always comes from the arena shop ticket property being positive. The arena and
        /// arena-shop windows then refresh themselves if found.
        /// </summary>
        public void OnChangeChallengPlunderState(bool state)
        {
            WindowChallenge window = WindowManager.GetWindow(Constant.WindowType.WINDOW_CHALLENGE) as WindowChallenge;
            if (window != null)
            {
                window.SetPlunderFlagState(state);
                int arenaFlag = PlayerModelLocator.Singleton.GetProperty(PlayerPropertyType.PRO_ARENASHOPTICKET_FLAG);
                if (arenaFlag > 0)
                {
                    window.SetArenaFlagState(true);
                }
                else
                {
                    window.SetArenaFlagState(false);
                }
            }
            WindowArena wa = WindowManager.GetWindow(Constant.WindowType.WINDOW_ARENA) as WindowArena;
            if (wa != null)
            {
                wa.SetArenaShopFlag();
            }
            WindowArenaShop was = WindowManager.GetWindow(Constant.WindowType.WINDOW_SHOP_ARENA) as WindowArenaShop;
            if (was != null)
            {
                was.SetRewardRemindFlag();
            }
        }

        /// <summary>
        /// Reached for the map activity and diviner box ids, so the map select window can refresh
        /// its own dot.
        /// </summary>
        private void OnChangeSelectMapFlag()
        {
            WindowSelectMap win = WindowManager.GetWindow(Constant.WindowType.WINDOW_SELECTMAP) as WindowSelectMap;
            if (win != null)
            {
                win.SetMapRemindFlag();
            }
        }

        private void OnChangeCommonShopVipGiftFlag()
        {
            WindowShop win = WindowManager.GetWindow(Constant.WindowType.WINDOW_SHOP) as WindowShop;
            if (win != null)
            {
                win.OnSetVIPgiftRemindFlag();
            }
        }

        /// <summary>
        /// Each faction flag id ends here. The faction scene and members windows recompute their
        /// own dots rather than taking a value.
        /// </summary>
        private void OnChangeFactionSceneFlag()
        {
            WindowFactiontScene win = WindowManager.GetWindow(Constant.WindowType.WINDOW_FACTIONSCENE) as WindowFactiontScene;
            if (win != null)
            {
                win.ShowOrOnChangeFactionItemFlag();
            }
            WindowFactionMembers winMembers = WindowManager.GetWindow(Constant.WindowType.WINDOW_FACTION_MEMBERS) as WindowFactionMembers;
            if (winMembers != null)
            {
                winMembers.SetVerifyFlagState();
            }
        }
    }
}

/*
 * Drives the panel for the reborn step of refining, which handles one selected hero, equipment or
 * treasure item at a time. When a selection notification arrives, Refresh or Removed clears the
 * labels, shows the selection through costItem, empties the result list and calls
 * RequestGetItemData, which sends a request only when exactly one entry is selected. RebornGets
 * then fills the result list and the gold label from the server's reply. The OK button runs
 * OnSubmit, which sends the reborn request, and RebornResult shows a tip and, on success, resets
 * this panel and the shared selection. All of these methods read the current mode and selection
 * from RefineManager.Singleton.
 */
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Refine
{
    public class ContentReborn : UIWindow
    {
        /// <summary>
        /// Sets the number of slots the result list is built with, and the starting capacity of
        /// every empty list used to reset it.
        /// </summary>
        public const short MaxGetitem = 7;

        private UIUseItem costItem;
        //列表
        private UIList itemList;
        //金币
        private UILabel costGoldLabel;

        //英雄转生
        private GameObject contentHero;
        private UILabel levelLabelNum;
        private UILabel tianmingLabelNum;
        private UILabel tupoLabelNum;
        private UILabel curTianmingLabelNum;
        //宝物训炼等级
        //宝甲强化等级
        private GameObject contentTreasureItem;
        private UILabel jingLianLabelNum;
        private UILabel qiangHuaLabelNum;

        private GameObject contentDefault;

        /// <summary>
        /// Only stores the root object; the child lookups in OnInitComponents run later.
        /// </summary>
        public ContentReborn(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            // Every child looked up here is used without a null check afterwards, so renaming any
            // of these objects breaks the panel at its first refresh.
            itemList = FindChildComponent<UIList>("ItemList");
            itemList.Initialize<UIGetItem>(MaxGetitem);

            costItem = new UIUseItem(FindChild("CostItem0"));
            costGoldLabel = FindChildComponent<UILabel>("CostGlod_Label_Num");
            //英雄转生
            contentHero = FindChild("HeroDescContent");
            levelLabelNum = FindChildComponent<UILabel>("Level_Label_Num");
            tianmingLabelNum = FindChildComponent<UILabel>("Tianming_Label_Num");
            tupoLabelNum = FindChildComponent<UILabel>("Tupo_Label_Num");
            curTianmingLabelNum = FindChildComponent<UILabel>("CurTianming_Label_Num");
            //宝物训炼等级
            //宝甲强化等级
            contentTreasureItem = FindChild("TreasureDescContent");
            jingLianLabelNum = FindChildComponent<UILabel>("JingLian_Label_Num");
            qiangHuaLabelNum = FindChildComponent<UILabel>("QiangHua_Label_Num");

            contentDefault = FindChild("DefaultDescContent");

            //提交
            var tiJiao = FindChildComponent<SimpleButton>("OkButton");
            tiJiao.Label = Lang.GetValue(MoudleName.refine, "rebornCommit");
            AddChildMouseClickEvent("OkButton", OnSubmit);

            // The six subscriptions here are removed one by one in OnDestroy, so adding or
            // removing one means changing both places.
            NotificationManager.Instance.Subscribe("REFINE_SELECTED", Refresh);
            NotificationManager.Instance.Subscribe("REFINE_REMOVEED", Removed);

            NotificationManager.Instance.Subscribe(NotificationType.GC_REBORN_RESULT, RebornResult);
            NotificationManager.Instance.Subscribe(NotificationType.GC_REBORN_HERO_GETS, RebornGets);
            NotificationManager.Instance.Subscribe(NotificationType.GC_REBORN_EQUIP_GETS, RebornGets);
            NotificationManager.Instance.Subscribe(NotificationType.GC_REBORN_TREASURE_GETS, RebornGets);
        }

        /// <summary>
        /// Removes the same handlers that OnInitComponents added, so notifications stop reaching
        /// this panel once it is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            NotificationManager.Instance.UnSubscribe("REFINE_SELECTED", Refresh);
            NotificationManager.Instance.UnSubscribe("REFINE_REMOVEED", Removed);

            NotificationManager.Instance.UnSubscribe(NotificationType.GC_REBORN_RESULT, RebornResult);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_REBORN_HERO_GETS, RebornGets);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_REBORN_EQUIP_GETS, RebornGets);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_REBORN_TREASURE_GETS, RebornGets);
        }

        private void RebornResult(MessageObject eb)
        {
            // The payload must be an object array holding two bytes, the kind of item and the
            // result flag; any other shape makes these casts throw.
            object[] msg = (object[])eb.MsgValue;
            byte type = (byte)msg[0];
            byte result = (byte)msg[1];

            string moudle = string.Empty;
            // The kind codes line up with the ones OnSubmit sends: 0 is hero, and 1 and 2 match
            // the first argument of CG_REBORN_ITEM for equipment and treasure. Any other code
            // leaves the name empty in the tip.
            switch (type) {
                case 0:
                    moudle = Lang.GetValue(MoudleName.refine, "hero");
                    break;
                case 1:
                    moudle = Lang.GetValue(MoudleName.refine, "equip");
                    break;
                case 2:
                    moudle = Lang.GetValue(MoudleName.refine, "treasure");
                    break;
            }

            // A result of 0 only shows the failure tip and keeps the selection, so the player can
            // submit again.
            if (result == 0) {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.refine, "rebornFail", moudle), null, Styles.STYLE_GREEN_TIP_Label);
            } else {
                // On success the shared selection is cleared before the panel, and
                // REFINE_RFRESHVIW is sent last so that listeners see the emptied state.
                RefineManager.Singleton.Clear();
                ClearItem();

                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.refine, "rebornSuccess", moudle), null, Styles.STYLE_GREEN_TIP_Label);

                NotificationManager.Instance.Notify("REFINE_RFRESHVIW");
            }
        }

        private void RebornGets(MessageObject eb)
        {
            // The payload is the list of returned items at index 0 and an int gold amount at index
            // 1. RebornGets handles all three reply types, because they share this layout.
            object[] msg = (object[])eb.MsgValue;
            List<GetItemData> list = (List<GetItemData>)msg[0];

            itemList.SetDataProvider(list,true,true);

            int gold = (int)msg[1];
            costGoldLabel.text = gold.ToString();
        }

        private void OnSubmit(System.Object sender, System.EventArgs e)
        {
            // Stays true unless the current mode's selection does not hold exactly one entry.
            bool suc = true;

            switch (RefineManager.Singleton.CurState){
                case ContentRefine.RefineType.Hero:
                    List<long> hList = RefineManager.Singleton.SelectHeroList;
                    // Hero mode sends the hero's long id. The two item modes send a short index
                    // from the manager's index lists, tagged 1 for equipment and 2 for treasure.
                    if (hList.Count == 1) {
                        LianhuaCGMessage.CG_REBORN_HERO(hList[0]);
                    } else {
                        suc = false;
                    }
                    break;
                case ContentRefine.RefineType.Equip:
                    List<short> eList = RefineManager.Singleton.GetSelectEquipIndexList();
                    if (eList.Count == 1) {
                        LianhuaCGMessage.CG_REBORN_ITEM(1, eList[0]);
                    } else {
                        suc = false;
                    }
                    break;
                case ContentRefine.RefineType.TreasureItem:
                    List<short> tList = RefineManager.Singleton.GetSelectItemIndexList();
                    if (tList.Count == 1) {
                        LianhuaCGMessage.CG_REBORN_ITEM(2, tList[0]);
                    } else {
                        suc = false;
                    }
                    break;
            }

            // The sound and the REFINE_SUBMIT notification run as soon as the request is sent,
            // before any server result comes back.
            if (!suc) {
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.refine, "rebornTip"), null, Styles.STYLE_GREEN_TIP_Label);
            } else {
                AudioManager.Instance.PlayEffectSound(EffectAudioDefine.AudioEffectSoundType.OnCardlevelup);
                NotificationManager.Instance.Notify("REFINE_SUBMIT");
            }
        }

        /// <summary>
        /// Asks the server to preview what a reborn would return. With zero or several selected
        /// entries nothing is sent, so the list stays empty and the gold label stays at 0.
        /// </summary>
        private void RequestGetItemData()
        {
            switch (RefineManager.Singleton.CurState)
            {
                case ContentRefine.RefineType.Hero:
                    List<long> hList = RefineManager.Singleton.SelectHeroList;
                    if (hList.Count == 1) {
                        LianhuaCGMessage.CG_REQ_REBORN_HERO(hList[0]);
                    }
                    break;
                case ContentRefine.RefineType.Equip:
                    List<short> eList = RefineManager.Singleton.GetSelectEquipIndexList();
                    if (eList.Count == 1) {
                        LianhuaCGMessage.CG_REQ_REBORN_ITEM(1, eList[0]);
                    }
                    break;
                case ContentRefine.RefineType.TreasureItem:
                    List<short> tList = RefineManager.Singleton.GetSelectItemIndexList();
                    if (tList.Count == 1) {
                        LianhuaCGMessage.CG_REQ_REBORN_ITEM(2, tList[0]);
                    }
                    break;
            }
        }

        //刷新
        private void Refresh(MessageObject eb)
        {
            // Notifications that arrive while the panel is hidden are dropped; nothing is queued
            // for when it opens again.
            if (!IsActive) {
                return;
            }

            switch (RefineManager.Singleton.CurState)
            {
                // Hero and TreasureItem switch between the two detail blocks. Equip leaves both
                // blocks as they were, and DescContent has no Equip branch, so those labels stay
                // at the zeros written by ClearDesc.
                case ContentRefine.RefineType.Hero:
                    contentHero.SetActive(true);
                    contentTreasureItem.SetActive(false);

                    UpdateData<long>(RefineManager.Singleton.SelectHeroList); 
                    break;
                case ContentRefine.RefineType.Equip:
                    UpdateData<string>(RefineManager.Singleton.SelectEquipList); 
                    break;
                case ContentRefine.RefineType.TreasureItem:
                    contentHero.SetActive(false);
                    contentTreasureItem.SetActive(true);

                    UpdateData<string>(RefineManager.Singleton.SelectItemList); 
                    break;
            }
        }

        /// <summary>
        /// Runs when an entry is removed from the selection. It resets the labels and the list and
        /// asks for a new preview, but it does not touch costItem.
        /// </summary>
        private void Removed(MessageObject eb)
        {
            if (!IsActive) {
                return;
            }

            ClearDesc();
            // Replacing the list with an empty one keeps results from the previous selection from
            // showing while the new reply is pending.
            itemList.SetDataProvider(new List<GetItemData>(MaxGetitem),true,true);

            RequestGetItemData();
        }

        /// <summary>
        /// T is long for heroes and string for equipment and treasure items. costItem receives a
        /// value only when exactly one entry is selected, and null otherwise.
        /// </summary>
        private void UpdateData<T>(List<T> list)
        {
            // Labels are zeroed first, so nothing from the previous selection is left if
            // DescContent is never called back.
            ClearDesc();

            if (list.Count == 1) {
                costItem.SetData(list[0], DescContent);
            } else {
                costItem.SetData(null, DescContent);
            }
            itemList.SetDataProvider(new List<GetItemData>(MaxGetitem),true,true);
            RequestGetItemData();
        }

        /// <summary>
        /// Callback handed to costItem.SetData. In Hero mode the value must be a HeroData and in
        /// TreasureItem mode a CommonItemData, or the cast throws. A null value writes zeros.
        /// </summary>
        private void DescContent(object data)
        {
            switch (RefineManager.Singleton.CurState)
            {
                case ContentRefine.RefineType.Hero:
                    if (data != null){
                        HeroData hData = (HeroData)data;
                        // Each label shows the GetHeroProperty value for the given property id,
                        // turned into a string.
                        levelLabelNum.text = HeroManager.Singleton.GetHeroProperty(hData, 603).ToString();
                        tianmingLabelNum.text = HeroManager.Singleton.GetHeroProperty(hData, 610).ToString();
                        tupoLabelNum.text = HeroManager.Singleton.GetHeroProperty(hData, 606).ToString();
                        curTianmingLabelNum.text = HeroManager.Singleton.GetHeroProperty(hData, 611).ToString();
                    } else {
                        levelLabelNum.text = "0";
                        tianmingLabelNum.text = "0";
                        tupoLabelNum.text ="0";
                        curTianmingLabelNum.text  = "0";
                    }
                    break;
                case ContentRefine.RefineType.TreasureItem:
                    if (data != null){
                        CommonItemData tData = (CommonItemData)data;
                        // washLevel goes to the refining label and level goes to the strengthening
                        // label.
                        jingLianLabelNum.text = tData.washLevel.ToString();
                        qiangHuaLabelNum.text = tData.level.ToString();
                    } else {
                        jingLianLabelNum.text = "0";
                        qiangHuaLabelNum.text ="0";
                    }
                    break;
            }
        }

        /// <summary>
        /// Puts the panel back in its empty state: no cost item, an empty result list, and only the
        /// default block showing.
        /// </summary>
        private void ClearItem()
        {
            costItem.Clear();
            itemList.SetDataProvider(new List<GetItemData>(MaxGetitem), true, true);

            contentHero.SetActive(false);
            contentTreasureItem.SetActive(false);
            contentDefault.SetActive(true);

            ClearDesc();
        }

        /// <summary>
        /// Writes "0" to every number label in both detail blocks, whichever mode is active.
        /// </summary>
        private void ClearDesc()
        {
            costGoldLabel.text = "0";

            levelLabelNum.text = "0";
            tianmingLabelNum.text = "0";
            tupoLabelNum.text ="0";
            curTianmingLabelNum.text  = "0";

            jingLianLabelNum.text = "0";
            qiangHuaLabelNum.text ="0";
        }

        /// <summary>
        /// Resets this panel first and then the manager's selection. RebornResult runs the same
        /// pair on success in the reverse order.
        /// </summary>
        public override void Clear()
        {
            ClearItem();
            RefineManager.Singleton.Clear();
        }

    }
}

/*
 * Drives one equipment slot of the formation screen. Slots 0–3 hold equipment and slots 4–5 hold
 * treasures, and the index picks the templates, windows and placeholder icons used.
 * SetData(string, int) draws the player's own slot as locked, empty or filled from ItemManager
 * data. SetData(TeamHeroEquipInfoData, int) draws a friend's slot, which ignores clicks. Four
 * notification subscriptions made in OnInitComponents and removed in OnDestroy keep the level,
 * stars or whole slot in step with server results. They match on the cached itemData, index and
 * curTeamPos.
 */
using System;
using Assets.Scripts.Core.Manager;
using UnityEngine;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Equipment;
using Assets.Scripts.Game.Moudles.Treasure;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Game.Moudles.Formation
{
    public class FormationEquipItem : UIView
    {
        /// <summary>
        /// Level value label under the "Lvl" child. SetData shows or hides its parent's children to
        /// show or hide the whole level block.
        /// </summary>
        private UILabel lvLbl;
        private UIPlus nameLbl;
        private UILabel typeLbl;
        private Image spIcon;
        private UISprite spAdd;
        /// <summary>
        /// Null while the slot is empty. OnEquipClicked uses it to choose between opening a
        /// selector and opening a detail window.
        /// </summary>
        private CommonItemData itemData;
        private EquipItemTemplate equipmentTemplate;
        private UISprite spBg;
        private UISprite spBgTreasure;
        private UISprite remindFlag;
        private UISprite lockSprite;
        private UILabel lockLvlLabel;
        private HeroStar equipStar;

        private int index;
        private int curTeamPos;
        /// <summary>
        /// Set by the friend overload of SetData and cleared by the own-team overload; while true,
        /// clicks are ignored.
        /// </summary>
        private bool isInFriend;

        private int lvl;
        public int Lvl
        {
            get
            {
                return lvl;
            }
            set
            {
                // Writes the label as well, so the setter needs OnInitComponents to have found
                // lvLbl.
                lvl = value;
                lvLbl.text = value.ToString();
            }
        }

        public string SpName
        {
            get
            {
                return spIcon.Source;
            }
            set
            {
                // An empty value clears the image but leaves the component's enabled state alone.
                // A non-empty value re-enables the icon, because another path may have disabled
                // it.
                if (value == string.Empty)
                {
                    spIcon.Source = string.Empty;

                }
                else
                {
                    spIcon.enabled = true;
                    spIcon.Source = value;
                }
            }
        }

        public FormationEquipItem(Transform parent, int index)
        {
            Load("Formation/UIFormationEquip", o =>
                {
                    // index is set only inside the load callback, so it stays 0 until that
                    // callback runs. Slot-dependent calls made earlier would treat this item as
                    // slot 0.
                    this.index = index;
                    o.name = "Equip" + index;
                    if (parent != null)
                        GameUtils.MoveToParent(parent, o.transform);
                });
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            lvLbl = ViewRoot.transform.Find("Lvl/Value").GetComponent<UILabel>();
            nameLbl = FindChildComponent<UIPlus>("Name");
            typeLbl = FindChildComponent<UILabel>("TypeLbl");
            spIcon = FindChildComponent<Image>("Icon");
            spAdd = FindChildComponent<UISprite>("Add");
            spBg = FindChildComponent<UISprite>("Bg");
            spBgTreasure = FindChildComponent<UISprite>("BgTreasure");
            remindFlag = FindChildComponent<UISprite>("RemindFlag");
            lockSprite = FindChildComponent<UISprite>("Sprite_Lock");
            lockLvlLabel = FindChildComponent<UILabel>("Label_LockLvl");
            equipStar = FindChildComponent<HeroStar>("EquipStar");
            remindFlag.gameObject.SetActive(false);
            AddChildMouseClickEvent("Bg", OnEquipClicked);
            spBgTreasure.gameObject.SetActive(false);
            // Each subscription here has a matching UnSubscribe in OnDestroy. Adding one without
            // the other leaves a handler on a destroyed view.
            NotificationManager.Instance.Subscribe("GC_ENHANCE_EQUIP_SUCC", EnhanceEquipSuccHandler);
            NotificationManager.Instance.Subscribe(NotificationType.GC_ENHANCE_TREASURE_SUCC, EnhanceTreasureSuccHandler);
            NotificationManager.Instance.Subscribe("GC_TEAM_CHANGE_EQUIP_SUCC", TeamChangeEquipSuccHandler);
            NotificationManager.Instance.Subscribe("GC_EQUIP_STAR_UP_SUCC", EquipStarUpSuccHandler);
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe("GC_ENHANCE_EQUIP_SUCC", EnhanceEquipSuccHandler);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_ENHANCE_TREASURE_SUCC, EnhanceTreasureSuccHandler);
            NotificationManager.Instance.UnSubscribe("GC_TEAM_CHANGE_EQUIP_SUCC", TeamChangeEquipSuccHandler);
            NotificationManager.Instance.UnSubscribe("GC_EQUIP_STAR_UP_SUCC", EquipStarUpSuccHandler);
        }

        /// <summary>
        /// 设置装备红点状态
        /// </summary>
        public void SetEquipRemindFlagState()
        {
            // Flags are kept per team position and read by slot index. A team position with no
            // entry leaves the flag object's visibility unchanged.
            if (RemindFlagManager.Singleton.FormationFlags.ContainsKey(curTeamPos))
            {
                var teamFlags = RemindFlagManager.Singleton.FormationFlags[curTeamPos];
                bool showRemind = teamFlags[index];
                if (remindFlag != null)
                {
                    //装备功能未开通的情况下
                    if (index == 5 || index == 4)
                    {
                        if (!FuncOpenManager.Instance.IsFuncOpen(FuncType.TresurePosOpen))
                        {
                            showRemind = false;
                        }
                    }
                    remindFlag.gameObject.SetActive(showRemind);
                }
            }
        }

        private void ShowAddAnim(bool show)
        {
            spAdd.gameObject.SetActive(show);
            if (show)
            {
                spAdd.alpha = 1;
                spAdd.transform.localScale = Vector3.one;
                TweenAlpha tweenAlpha = TweenAlpha.Begin(spAdd.gameObject, 2f, 0.2f);
                tweenAlpha.style = UITweener.Style.PingPong;
                TweenScale tweenScale = TweenScale.Begin(spAdd.gameObject, 2f, 1.1f * Vector3.one);
                tweenScale.style = UITweener.Style.PingPong;
            }

        }

        #region
        private void EnhanceEquipSuccHandler(MessageObject eb)
        {
            if (itemData != null && itemData.itemType == (byte)ItemManager.ItemType.Equipment)
            {
                // The payload is {short item index, short new level}. The unboxing casts need
                // exactly these types, or they throw InvalidCastException. The match is on the
                // item's own index, not on the slot.
                object[] arr = (object[])eb.MsgValue;
                short equipIndex = (short)arr[0];
                short equipLevel = (short)arr[1];
                if (itemData.index == equipIndex)
                {
                    itemData.level = equipLevel;
                    Lvl = itemData.level;
                }
            }
        }

        private void EnhanceTreasureSuccHandler(MessageObject eb)
        {
            if (itemData != null && itemData.itemType == (byte)ItemManager.ItemType.Treasure)
            {
                object[] arr = (object[])eb.MsgValue;
                short trueTreasureIndex = (short)arr[0];
                if (itemData.index == trueTreasureIndex)
                {
                    // Unlike the equipment handler, this reloads the whole treasure record from
                    // ItemManager instead of copying a level from the message.
                    itemData = ItemManager.Singleton.GetTreasureDataByIndex(itemData.index);
                    Lvl = itemData.level;
                }
            }
        }

        /// <summary>
        /// 装备升星成功
        /// </summary>
        /// <param name="eb"></param>
        void EquipStarUpSuccHandler(MessageObject eb)
        {
            if (itemData != null && itemData.itemType == (byte)ItemManager.ItemType.Equipment)
            {
                //装备位置， 星级
                object[] retobj = (object[])eb.MsgValue;
                // The payload is {short item index, int star total}. The stars are then recomputed
                // from the reloaded item's extraInfo.
                short _index = (short)retobj[0];
                int _totalstar = (int)retobj[1];

                if (_index != itemData.index)
                    return;

                // Only equipment slots show stars. The visibility test matches the one in SetData,
                // so both paths agree.
                if (_index < 4)
                {
                    itemData = ItemManager.Singleton.GetEquipmentDataByIndex(itemData.index);
                    equipStar.gameObject.SetActive(!FuncOpenManager.Instance.IsCloseFuncByService(63));
                    int maxStar = 0, starLv = 0;
                    EquipManager.Singleton.GetEquipStar(itemData.extraInfo, ref maxStar, ref starLv);
                    equipStar.MaxCount = maxStar;
                    equipStar.Count = maxStar;
                    equipStar.ItemWidth = 25;
                    equipStar.Distance = 18;
                }
            }
        }

        void TeamChangeEquipSuccHandler(MessageObject eb)
        {
            object[] retobj = (object[])eb.MsgValue;
            // The payload is {byte team position, byte slot, string uuid}. The local index shadows
            // the field, so the field is read through this.index.
            byte pos = (byte)retobj[0];
            byte index = (byte)retobj[1];
            string equipUuid = (string)retobj[2];
            if (pos == curTeamPos && this.index == index)
            {
                // Runs the whole own-team redraw, so an empty uuid here turns the slot back into
                // an empty or locked slot.
                SetData(equipUuid, curTeamPos);
            }
        }

        /// <summary>
        /// 打开装备或则升级界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnEquipClicked(object sender, EventArgs e)
        {
            if (isInFriend)
                return;
            if (itemData == null)
            {
                // An empty slot opens a selector filtered by this slot's subtype from
                // FormationEquipTable. Treasure slots first pass CheckFun on TresurePosOpen and
                // stop if it fails.
                if (index < 4)
                {
                    WindowEquipmentSelect.OpenSelectEquipment(0, curTeamPos, FormationEquipTable.IndexSubTypePairs[index]);
                }
                else
                {
                    if (!FuncOpenManager.Instance.CheckFun(FuncType.TresurePosOpen))
                        return;
                    WindowSelectTreasure.OpenSelectTreasure(0, curTeamPos, FormationEquipTable.IndexSubTypePairs[index]);
                }
            }
            else if (index < 4)
            {
                EquipDetailManager.Singleton.OpenEquipDetail(itemData, ItemManager.Singleton.GetEquipItemTemplateById(itemData.templateId), 0, true);
            }
            else
            {
                TreasureDetailManager.Singleton.OpenTreasureDetail(itemData, ItemManager.Singleton.GetTreasureTemplateById(itemData.templateId), 0, true);
            }
        }

        /// <summary>
        /// 好友
        /// </summary>
        /// <param name="teamHeroEquipInfoData"></param>
        /// <param name="teamPos"></param>
        public void SetData(TeamHeroEquipInfoData teamHeroEquipInfoData, int teamPos)
        {
            // Friend view: the add animation, remind dot and lock are always hidden, and the level
            // comes straight from the friend's data.
            curTeamPos = teamPos;
            isInFriend = true;
            ShowAddAnim(false);
            remindFlag.gameObject.SetActive(false);
            typeLbl.enabled = false;
            NGUITools.SetActiveChildren(lvLbl.transform.parent.gameObject, true);
            Lvl = teamHeroEquipInfoData.level;
            lockLvlLabel.gameObject.SetActive(false);
            lockSprite.gameObject.SetActive(false);
            int maxStar = 0;
            int starLv = 0;
            EquipManager.Singleton.GetEquipStar(teamHeroEquipInfoData.extraInfo, ref maxStar, ref starLv);
            // Stars show only when the friend's extraInfo yields a positive maximum and the
            // service-side function check does not report the function closed.
            bool isEquipStarOpen = maxStar > 0 && !FuncOpenManager.Instance.IsCloseFuncByService(63);
            if (isEquipStarOpen)
            {
                equipStar.MaxCount = maxStar;
                equipStar.Count = maxStar;
                equipStar.ItemWidth = 25;
                equipStar.Distance = 18;
            }
            equipStar.gameObject.SetActive(isEquipStarOpen);


            RefreshTempUi(teamHeroEquipInfoData.templateId);

        }

        public void SetData(string equipUuid, int teamPos)
        {
            curTeamPos = teamPos;
            isInFriend = false;
            // Lock and star markers are cleared first, so each branch below only turns on what it
            // needs.
            lockSprite.gameObject.SetActive(false);
            lockLvlLabel.gameObject.SetActive(false);
            equipStar.gameObject.SetActive(false);
            SetEquipRemindFlagState();
            bool isTreasurePos = index == 5 || index == 4;
            if (equipUuid == string.Empty)
            {
                // A locked treasure slot shows the lock and its unlock level with the placeholder
                // icon. This branch does not assign itemData.
                if (isTreasurePos && !FuncOpenManager.Instance.IsFuncOpen(FuncType.TresurePosOpen))
                {
                    lockSprite.gameObject.SetActive(true);
                    lockLvlLabel.gameObject.SetActive(true);
                    int needLevel = LevelUpManager.Instance.GetFuncOpenLevel(FuncType.TresurePosOpen);
                    lockLvlLabel.text = Lang.GetValue(MoudleName.fromway, "openLevel", needLevel);
                    ShowAddAnim(false);
                    typeLbl.enabled = false;
                    NGUITools.SetActiveChildren(lvLbl.transform.parent.gameObject, false);
                    spBg.spriteName = ColorType.GetFrameByStar(8);
                    SpName = ResourcePath.GetItemImage(GetTypeName());
                    nameLbl.Text = string.Empty;
                }
                else
                {
                    itemData = null;
                    ShowAddAnim(true);
                    spBg.spriteName = ColorType.GetFrameByStar(8);
                    nameLbl.Text = string.Empty;
                    typeLbl.enabled = true;
                    SpName = ResourcePath.GetItemImage(GetTypeName());
                    NGUITools.SetActiveChildren(lvLbl.transform.parent.gameObject, false);
                }

            }
            else
            {
                ShowAddAnim(false);
                typeLbl.enabled = false;
                NGUITools.SetActiveChildren(lvLbl.transform.parent.gameObject, true);
                itemData = ItemManager.Singleton.GetItemDataByuuID(equipUuid);
                // A wearIndex of 255, or an item missing from ItemManager, falls through to the
                // same empty-slot look as an empty uuid.
                if (itemData != null && itemData.wearIndex != 255)
                {
                    Lvl = itemData.level;
                    RefreshTempUi(itemData.templateId);
                    if (index < 4)
                    {
                        equipStar.gameObject.SetActive(!FuncOpenManager.Instance.IsCloseFuncByService(63));
                        int maxStar = 0;
                        int starLv = 0;
                        EquipManager.Singleton.GetEquipStar(itemData.extraInfo, ref maxStar, ref starLv);
                        equipStar.MaxCount = maxStar;
                        equipStar.Count = maxStar;
                        equipStar.ItemWidth = 25;
                        equipStar.Distance = 18;
                    }
                }
                else
                {
                    Debug.Log("not found equip:" + equipUuid);
                    ShowAddAnim(true);
                    spBg.spriteName = ColorType.GetFrameByStar(8);
                    nameLbl.Text = string.Empty;
                    typeLbl.enabled = true;
                    SpName = ResourcePath.GetItemImage(GetTypeName());
                    NGUITools.SetActiveChildren(lvLbl.transform.parent.gameObject, false);
                }
            }
            // Treasure slots put the name 6 units lower (y 114 instead of 120) and show the extra
            // treasure background.
            nameLbl.transform.localPosition = isTreasurePos ? new Vector3(-288, 114) : new Vector3(-288, 120);
            spBgTreasure.gameObject.SetActive(isTreasurePos);
        }

        public void SetIndex(int i)
        {

            // Registers this slot with the guide system under "btn_formationaddequip" plus i.
            // Guide clicks run the normal OnEquipClicked.
            UIPointObject guideEquipmentPhase = new UIPointObject(spBg, OnEquipClicked, 0.2f,isModel: false, onShow: o =>
                {

                    int guideStep = (int) o;
                    // When the guide reaches this slot, it skips ahead to the given step if the
                    // slot is already filled and the step is non-zero. It also skips ahead for a
                    // treasure slot when no selectable treasure of the slot's subtype exists.
                    if (itemData != null && guideStep !=0)
                    {
                        GuideManager.Singleton.SkipToStep(guideStep);
                        return;
                    }
                    if (index >= 4 && TreasureManager.Singleton.GetSelectTreasureList(FormationEquipTable.IndexSubTypePairs[index]).Count <= 0)
                    {
                        GuideManager.Singleton.SkipToStep(guideStep);
                    }
                });
            UIModelLocator.Singleton.AddUI("btn_formationaddequip" + i, guideEquipmentPhase);
        }

        private void RefreshTempUi(int tempId)
        {
            // The slot index, not the template, decides between the equipment and treasure
            // template tables. If the template is missing, the name is blanked, the level block is
            // hidden, and the placeholder icon and default frame are used.
            if (index < 4)
            {
                equipmentTemplate = ItemManager.Singleton.GetEquipItemTemplateById(tempId);
                nameLbl.Text = equipmentTemplate != null ? equipmentTemplate.Name : string.Empty;
                SpName = ResourcePath.GetItemImage(equipmentTemplate != null ? equipmentTemplate.IconId.ToString() : GetTypeName());
                if (equipmentTemplate != null)
                {
                    spBg.spriteName = ColorType.GetFrameByStar(equipmentTemplate.Star);
                    nameLbl.Color = ColorType.GetColorByStar(equipmentTemplate.Star);
                }
                else
                {
                    NGUITools.SetActiveChildren(lvLbl.transform.parent.gameObject, false);
                    spBg.spriteName = ColorType.GetFrameByStar(8);
                }
            }
            else
            {
                TreasureItemTemplate treasureTemplate = ItemManager.Singleton.GetTreasureTemplateById(tempId);
                nameLbl.Text = treasureTemplate != null ? treasureTemplate.Name : string.Empty;
                if (treasureTemplate != null)
                {
                    nameLbl.Color = ColorType.GetColorByStar(treasureTemplate.Star);
                    spBg.spriteName = ColorType.GetFrameByStar(treasureTemplate.Star);
                }
                else
                {
                    NGUITools.SetActiveChildren(lvLbl.transform.parent.gameObject, false);
                    spBg.spriteName = ColorType.GetFrameByStar(8);
                }
                SpName = ResourcePath.GetItemImage(treasureTemplate != null ? treasureTemplate.IconId.ToString() : GetTypeName());
            }
        }

        private string GetTypeName()
        {
            // Maps each slot to its placeholder icon name; the mapping is not in index order, so
            // slot 0 uses "equip_4". Any index outside 0–5 returns an empty string.
            switch (index)
            {
                case 0:
                    return "equip_4";
                case 1:
                    return "equip_1";
                case 2:
                    return "equip_5";
                case 3:
                    return "equip_2";
                case 4:
                    return "equip_3";
                case 5:
                    return "equip_6";
            }
            return string.Empty;
        }
        #endregion
    }
}

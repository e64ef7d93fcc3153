/*
 * Shows a formation cheer panel and the hero model pager used next to it. ZhuWeiInfo reads six
 * cheer slots from entries 6 to 11 of the player's team hero uuid list. For each filled slot it
 * multiplies the hero's stats by a star-based percentage for the stats that slot's position
 * template enables, then shows team totals and one selected slot's breakdown. Six NumBtnItem
 * buttons report clicks by slot index back to ZhuWeiInfo, which redraws button states and details.
 * FormationSwapControl relays page events from a SwapController, and each FormationWrapItem draws
 * one hero model, using a worn avatar's model when there is one.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Formation
{
    /// <summary>
    /// 阵法助威信息
    /// </summary>
    class ZhuWeiInfo : UIWindow
    {
        /// <summary>
        /// Caption labels get fixed localized text once in OnInitComponents; the matching value
        /// labels are written only by TotalAttr and SetOneAttrrData, so components must be
        /// initialized before any refresh.
        /// </summary>
        private UILabel zhuWeiValue;
        private UILabel labelZhuWei;
        private UILabel labelZhuWeiDes;
        private UILabel labelZhuWeiDes1; 
        private UILabel labelPos;
        private UILabel labelPosValue;
        private UILabel labelHuoBan;
        private UILabel labelHuoBanValue;
        private UILabel labelXiaoGuo;
        private UILabel labelXiaoGuoValue;
        private UILabel labelAttkItemName;
        private UILabel labelAttkItemValue;
        private UILabel labelHpItemName;
        private UILabel labelHpItemValue;
        private UILabel labelPDItemName;
        private UILabel labelPDItemValue;
        private UILabel labelMDItemName;
        private UILabel labelMDItemValue;
        /// <summary>
        /// The six slot buttons are all created under the same "leftGrid" child; numBtnItems holds
        /// them so that list position equals slot index.
        /// </summary>
        private NumBtnItem numBtn1;
        private NumBtnItem numBtn2;
        private NumBtnItem numBtn3;
        private NumBtnItem numBtn4;
        private NumBtnItem numBtn5;
        private NumBtnItem numBtn6;
        /// <summary>
        /// Index i in this list is cheer slot i (0 to 5), and that button shows the number i + 1.
        /// </summary>
        List<NumBtnItem> numBtnItems;
        /// <summary>
        /// Only the root is stored here; labels and buttons are looked up later in
        /// OnInitComponents.
        /// </summary>
        public ZhuWeiInfo(GameObject go)
        {
            this.ViewRoot = go;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            zhuWeiValue = FindChildComponent<UILabel>("ZhuWeiValue");
            zhuWeiValue.text = Lang.GetValue(MoudleName.formation, "zhuWeiLabel");
            labelZhuWei = FindChildComponent<UILabel>("Label_ZhuWei");
            labelZhuWei.text = Lang.GetValue(MoudleName.formation, "zhuWeiTotal");
            labelZhuWeiDes = FindChildComponent<UILabel>("Label_ZhuWeiDes");
            labelZhuWeiDes.text = Lang.GetValue(MoudleName.formation, "jiaChengLabel");
            labelZhuWeiDes1 = FindChildComponent<UILabel>("Label_ZhuWeiDes1");
            labelZhuWeiDes1.text = Lang.GetValue(MoudleName.formation, "zhuWeiXiaoguoLabel");
            labelPos = FindChildComponent<UILabel>("Label_Pos");
            labelPos.text = Lang.GetValue(MoudleName.formation, "posJiaChengLabel");
            // The slot's position-bonus stat names are written here by SetOneAttrrData.
            labelPosValue = FindChildComponent<UILabel>("Label_PosValue");

            labelHuoBan = FindChildComponent<UILabel>("Label_HuoBan");
            labelHuoBan.text = Lang.GetValue(MoudleName.formation, "zhuWeiHuoBanLabel");
            // The selected hero's star-colored name is written here by SetOneAttrrData.
            labelHuoBanValue = FindChildComponent<UILabel>("Label_HuoBanValue");

            labelXiaoGuo = FindChildComponent<UILabel>("Label_XiaoGuo");
            labelXiaoGuo.text = Lang.GetValue(MoudleName.formation, "currentXiaoGuoLabel");
            // SetOneAttrrData writes one line per positive stat bonus of the selected slot here.
            labelXiaoGuoValue = FindChildComponent<UILabel>("Label_XiaoGuoValue");
            labelAttkItemName = FindChildComponent<UILabel>("Label_AttkItemName");
            labelAttkItemName.text = Lang.GetValue(MoudleName.roleProperties, "atk");
            // The four stat value labels show team-wide cheer totals written by TotalAttr.
            labelAttkItemValue = FindChildComponent<UILabel>("Label_AttkItemValue");
            labelHpItemName = FindChildComponent<UILabel>("Label_PhyItemName");
            labelHpItemName.text = Lang.GetValue(MoudleName.roleProperties, "hp");
            labelHpItemValue = FindChildComponent<UILabel>("Label_PhyItemValue");
            labelPDItemName = FindChildComponent<UILabel>("Label_PDItemName");
            labelPDItemName.text = Lang.GetValue(MoudleName.roleProperties, "phyDef");
            labelPDItemValue = FindChildComponent<UILabel>("Label_PDItemValue");
            labelMDItemName = FindChildComponent<UILabel>("Label_MDItemName");
            labelMDItemName.text = Lang.GetValue(MoudleName.roleProperties, "magicDef");
            labelMDItemValue = FindChildComponent<UILabel>("Label_MDItemValue");

            //numBtns
            numBtn1 = new NumBtnItem(FindChild("leftGrid"));
            // All buttons share one handler; they are told apart only by the index later given
            // through SetData.
            numBtn1.OnClickCallBack = OnNumBtnClickHandler;

            numBtn2 = new NumBtnItem(FindChild("leftGrid"));
            numBtn2.OnClickCallBack = OnNumBtnClickHandler;

            numBtn3 = new NumBtnItem(FindChild("leftGrid"));
            numBtn3.OnClickCallBack = OnNumBtnClickHandler;

            numBtn4 = new NumBtnItem(FindChild("leftGrid"));
            numBtn4.OnClickCallBack = OnNumBtnClickHandler;

            numBtn5 = new NumBtnItem(FindChild("leftGrid"));
            numBtn5.OnClickCallBack = OnNumBtnClickHandler;

            numBtn6 = new NumBtnItem(FindChild("leftGrid"));
            numBtn6.OnClickCallBack = OnNumBtnClickHandler;

            // The order of Add calls fixes the slot mapping used by InitNumBtnsStatus and
            // RefreshNumBtnsStatus, so it must stay 1 to 6.
            numBtnItems = new List<NumBtnItem>(6);
            numBtnItems.Add(numBtn1);
            numBtnItems.Add(numBtn2);
            numBtnItems.Add(numBtn3);
            numBtnItems.Add(numBtn4);
            numBtnItems.Add(numBtn5);
            numBtnItems.Add(numBtn6);
        }

        /// <summary>
        /// Selects the default slot and shows its details first, then recomputes the team totals;
        /// call only after OnInitComponents has run.
        /// </summary>
        public void RefreshZhuWei()
        {
            InitNumBtnsStatus();
            TotalAttr();
        }
        /// <summary>
        /// The clicked slot becomes the focused one; every button's state is redrawn and that
        /// slot's details are shown.
        /// </summary>
        private void OnNumBtnClickHandler(int index)
        {
            Debug.Log(index);
            RefreshNumBtnsStatus(index);
        }
        /// <summary>
        /// 计算总加成
        /// </summary>
        public void TotalAttr()
        {
            // The cheer slots are entries 6 to 11 of teamHeroUuids; List.GetRange throws
            // ArgumentException if the list holds fewer than 12 entries.
            List<long> listUuids = PlayerModelLocator.Singleton.teamHeroUuids;
            List<long> list = listUuids.GetRange(6,6);

            if (list.Count <= 0)
            {
                return;
            }
            double attkTotal = 0;
            double hpTotal = 0;
            double phyTotal = 0;
            double magTotal = 0;
            // A uuid of zero or below marks an empty slot and adds nothing; missing hero data or
            // templates also skip the slot.
            for (int i = 0; i < 6;i++ )
            {
                if (list[i] > 0)
                {
                    long id = list[i];
                    var heroData = HeroManager.Singleton.GetHerosById(list[i]);
                    if (heroData!=null)
                    {
                        int heroTempId = heroData.templateId;
                        var heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroTempId);
                        if (heroTemplate!=null)
                        {
                            int star = heroTemplate.Star;
                            // The ratio template is chosen by the hero's star count, while the
                            // position template is chosen by the 1-based slot number i + 1.
                            var heroCheerRatioTemplate = HeroManager.Singleton.GetHeroCheerRatioTemplate(star);
                            var heroCheerTemplate = HeroManager.Singleton.GetHeroCheerPositionTemplate(i + 1);
                            // AddProps lists property ids for this position; in this code 302
                            // enables attack, 301 HP, 304 physical defence and 306 magic defence,
                            // and other ids have no effect.
                            List<int> propsId = heroCheerTemplate.AddProps;
                            if (propsId != null && propsId.Count > 0)
                            {
                                if (propsId.Contains(302))
                                {
                                    // Ratios are percentages: attack 1234 with AtkRatio 15 gives
                                    // 1234 × 15 × 0.01 = 185.1, rounded up to 186. Each hero's
                                    // share is rounded up before summing, so the total can exceed
                                    // the rounded-up exact sum.
                                    double attk = HeroManager.Singleton.GetHeroProperty(id, Constant.RoleProperties.HERO_ATK) * heroCheerRatioTemplate.AtkRatio * 0.01;
                                    attkTotal += Mathf.CeilToInt((float)attk);
                                }
                                if (propsId.Contains(301))
                                {
                                    double hp = HeroManager.Singleton.GetHeroProperty(id, Constant.RoleProperties.HERO_HP) * heroCheerRatioTemplate.HpRatio * 0.01;
                                    hpTotal += Mathf.CeilToInt((float)hp);
                                }
                                if (propsId.Contains(304))
                                {
                                    double phy = HeroManager.Singleton.GetHeroProperty(id, Constant.RoleProperties.HERO_PHY_DEFENCE) * heroCheerRatioTemplate.PhyDefRatio * 0.01;
                                    phyTotal += Mathf.CeilToInt((float)phy);
                                }
                                if (propsId.Contains(306))
                                {
                                    double mad = HeroManager.Singleton.GetHeroProperty(id, Constant.RoleProperties.HERO_MAGIC_DEFENCE) * heroCheerRatioTemplate.MagDefRatio * 0.01;
                                    magTotal += Mathf.CeilToInt((float)mad);
                                }
                            }
                        }
                    }
                }
            }
            // Totals are whole numbers, so they print without decimals, for example "+186"; a stat
            // no slot enables shows "+0".
            labelAttkItemValue.text = "+" + attkTotal + "";
            labelHpItemValue.text = "+" + hpTotal + "";
            labelPDItemValue.text = "+" + phyTotal + "";
            labelMDItemValue.text = "+" + magTotal + "";
        }
        /// <summary>
        /// 按钮选中状态
        /// </summary>
        /// <param name="index"></param>
        public void RefreshNumBtnsStatus(int index)
        {
            List<long> listUuids = PlayerModelLocator.Singleton.teamHeroUuids;
            List<long> list = listUuids.GetRange(6, 6);

            if (list.Count > 0)
            {
                for (int i = 0; i < 6; i++)
                {
                    if (list[i] > 0)
                    {
                        if (i == index)
                        {
                            numBtnItems[i].SetData(i, 2);
                        }
                        else {
                            numBtnItems[i].SetData(i, 1);
                        }
                    }
                    else
                    {
                        numBtnItems[i].SetData(i, 0);
                    }
                }
                PosAttrr(index);
            }
        }
        /// <summary>
        /// 初始化武将按钮状态
        /// </summary>
        private void InitNumBtnsStatus()
        {
            List<long> listUuids = PlayerModelLocator.Singleton.teamHeroUuids;
            List<long> list = listUuids.GetRange(6, 6);

            if (list.Count <= 0)
            {
                return;
            }
            int index = 0;
            foreach (var item in list)
            {
                // The index == 5 test stops the counter at the last slot, so index never goes past
                // 5.
                if (item > 0 || index == 5)
                {
                    break;
                }
                index++;
            }

            for (int i = 0; i < 6; i++)
            {
                if (list[i] > 0)
                {
                    if (i == index)
                    {
                        numBtnItems[i].SetData(i, 2);
                    }
                    else
                    {
                        numBtnItems[i].SetData(i, 1);
                    }
                }
                else
                {
                    numBtnItems[i].SetData(i, 0);
                }
            }
            PosAttrr(index);
        }
        /// <summary>
        /// 武将详细属性
        /// </summary>
        /// <param name="posIndex"></param>
        private void PosAttrr(int posIndex)
        {
            SetOneAttrrData(posIndex);
        }
        /// <summary>
        /// 武将属性
        /// </summary>
        /// <param name="posIndex"></param>
        private void SetOneAttrrData(int posIndex)
        {
            string name = string.Empty;
           
            double attk = 0;
            double hp = 0;
            double phy = 0;
            double mag = 0;
            List<long> listUuids = PlayerModelLocator.Singleton.teamHeroUuids;
            List<long> list = listUuids.GetRange(6, 6);
            labelHuoBanValue.text = string.Empty;
            labelPosValue.text = string.Empty;
            labelXiaoGuoValue.text = string.Empty;
            if (list.Count <= 0)
            {
                return;
            }
                // posIndex is used directly as an index into the six slots, so it must be between
                // 0 and 5.
                long id = list[posIndex];
                var heroData = HeroManager.Singleton.GetHerosById(id);
                if (heroData != null)
                {
                    int heroTempId = heroData.templateId;
                    var heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroTempId);
                    if (heroTemplate != null)
                    {
                        int star = heroTemplate.Star;
                        // The same star and position lookups as TotalAttr, so one slot's figures
                        // match its share of the totals.
                        var heroCheerRatioTemplate = HeroManager.Singleton.GetHeroCheerRatioTemplate(star);
                        var heroCheerTemplate = HeroManager.Singleton.GetHeroCheerPositionTemplate(posIndex + 1);
                        List<int> propsId = heroCheerTemplate.AddProps;
                        if (propsId != null && propsId.Count>0)
                        {
                            if (propsId.Contains(302))
                            {
                                attk = HeroManager.Singleton.GetHeroProperty(id,Constant.RoleProperties.HERO_ATK) * heroCheerRatioTemplate.AtkRatio * 0.01;
                                // Each enabled stat name is appended with a trailing space, so
                                // attack plus HP gives "atk-name hp-name ".
                                name = name + Lang.GetValue(MoudleName.roleProperties, "atk") + " ";
                            }
                            if (propsId.Contains(301))
                            {
                                hp = HeroManager.Singleton.GetHeroProperty(id, Constant.RoleProperties.HERO_HP)* heroCheerRatioTemplate.HpRatio * 0.01;
                                name = name + Lang.GetValue(MoudleName.roleProperties, "hp") + " ";
                            }
                            if (propsId.Contains(304))
                            {
                                phy = HeroManager.Singleton.GetHeroProperty(id, Constant.RoleProperties.HERO_PHY_DEFENCE) * heroCheerRatioTemplate.PhyDefRatio * 0.01;
                                name = name + Lang.GetValue(MoudleName.roleProperties, "phyDef") + " ";
                            }
                            if (propsId.Contains(306))
                            {
                                mag = HeroManager.Singleton.GetHeroProperty(id, Constant.RoleProperties.HERO_MAGIC_DEFENCE) * heroCheerRatioTemplate.MagDefRatio * 0.01;
                                name = name + Lang.GetValue(MoudleName.roleProperties, "magicDef") + " ";
                            }
                        }
                        // The hero name is built from the improve-level property and the template
                        // name, then colored by star.
                        labelHuoBanValue.text = ColorType.GetColorByStar(star, HeroManager.Singleton.GetHeroName(HeroManager.Singleton.GetHeroProperty(heroData, Constant.RoleProperties.HERO_IMPROVE_LEVEL), heroTemplate.Name,false), false);
                        labelPosValue.text = name;
                        if (attk > 0)
                        {
                            // The attack line replaces the cleared text and later lines append to
                            // it, each ending in a newline. With only HP 50.2 and magic defence 10
                            // positive, the label reads "HP +51", then "magic defence +10".
                            labelXiaoGuoValue.text = Lang.GetValue(MoudleName.roleProperties, "atk") + " +" + Mathf.CeilToInt((float)attk) + "\n";
                        }
                        if (hp > 0)
                        {
                            labelXiaoGuoValue.text = labelXiaoGuoValue.text + Lang.GetValue(MoudleName.roleProperties, "hp") + " +" + Mathf.CeilToInt((float)hp) + "\n";
                        }
                        if (phy > 0)
                        {
                            labelXiaoGuoValue.text = labelXiaoGuoValue.text + Lang.GetValue(MoudleName.roleProperties, "phyDef") + " +" + Mathf.CeilToInt((float)phy) + "\n";
                        }
                        if (mag > 0)
                        {
                            labelXiaoGuoValue.text = labelXiaoGuoValue.text + Lang.GetValue(MoudleName.roleProperties, "magicDef") + " +" + Mathf.CeilToInt((float)mag) + "\n";
                        }
                    }
                }
            
        }
    }

    /// <summary>
    /// 按钮
    /// </summary>
    class NumBtnItem : UIWindow
    {
        private UISprite btnUiSprite;
        private UILabel btnLabel;
        /// <summary>
        /// Stays -1 until SetData runs; OnClick ignores clicks while it is -1, so a button never
        /// reports a slot it was not given.
        /// </summary>
        private int index = -1;
        public Action<int> OnClickCallBack;
        private BoxCollider btnCollider;
        public NumBtnItem(GameObject parent)
        {
            // The new instance is moved under the parent inside the load callback, so parenting
            // happens only once loading has produced the object.
            this.Load("Formation/BtnNumItem", delegate(GameObject o)
            {
                GameUtils.MoveToParent(parent.transform, o.transform);
            });
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            btnUiSprite = FindChildComponent<UISprite>("BtnPos");
            btnLabel = FindChildComponent<UILabel>("Label");
            btnCollider = FindChildComponent<BoxCollider>("BtnPos");
            // The click listener is attached to the whole button root, not to the "BtnPos" child
            // whose collider SetData toggles.
            AddMouseClickEvent(ViewRoot, OnClick);
        }
        private void OnClick(object sender, EventArgs e)
        {
            if (OnClickCallBack != null && index != -1)
            {
                OnClickCallBack(index);
            }
        }
        /// <summary>
        /// Stores the slot index and shows i + 1. Status 0 uses the grey sprite and disables the
        /// collider, 1 uses the normal sprite and 2 the focus sprite, both with the collider on.
        /// Any other status changes only the index and label.
        /// </summary>
        public void SetData(int i,int status)
        {
            index = i;
            btnLabel.text = (i + 1) + "";
            if (status == 0)
            {
                btnUiSprite.spriteName = "number_g";
                btnCollider.enabled = false;
            }
            if (status == 1)
            {
                btnUiSprite.spriteName = "number_n";
                btnCollider.enabled = true;
            }
            if (status == 2)
            {
                btnUiSprite.spriteName = "number_focus";
                btnCollider.enabled = true;
            }
        }
    }

    /// <summary>
    /// Wraps the SwapController under its root. It forwards the controller's end-of-swap event and
    /// raises a page-changed event when a spring starts on a page different from the last one seen.
    /// </summary>
    public class FormationSwapControl : UIView
    {
        public SwapAtEnd OnSwapAtEnd;

        public delegate void SwapAtEnd();

        public SwapPageChanged OnSwapPageChanged;

        public delegate void SwapPageChanged(byte index);

        public FormationWrapItem[] FormationWrapItems;

        /// <summary>
        /// The last page index seen at spring start; it starts at 0, so springing back to page 0
        /// before any move raises no page change.
        /// </summary>
        private int curIndexCached;

        private SwapController swapController;

        public FormationSwapControl(GameObject go)
        {
            this.ViewRoot = go;
        }

        public int Index
        {
            get { return this.swapController.CurIndex; }
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            // Both lookups search the whole child hierarchy of ViewRoot, so the pager and its
            // items must already exist beneath it.
            this.FormationWrapItems = this.ViewRoot.GetComponentsInChildren<FormationWrapItem>();
            this.swapController = this.ViewRoot.GetComponentInChildren<SwapController>();
            this.swapController.OnSpringStarted = this.OnSpringStarted;
            this.swapController.OnSwapAtEnd = this.OnSwapAtEndHandler;
        }

        /// <summary>
        /// Both SetData overloads pass true as the third Init argument, while UpdateData passes
        /// false.
        /// </summary>
        public void SetData(List<HeroData> heroDatas, int curIndex)
        {
            this.swapController.Init(curIndex, heroDatas, true);
        }

        public void SetData(List<TeamHeroInfoData> teamHeroInfoDatas, int curIndex)
        {
            this.swapController.Init(curIndex, teamHeroInfoDatas, true);
        }

        private void OnSwapAtEndHandler()
        {
            if (this.OnSwapAtEnd != null)
            {
                this.OnSwapAtEnd();
            }
        }

        private void OnSpringStarted()
        {
            // The event fires only when the page actually differs from the cached one, and it
            // passes the page index cast to a byte. The cache is updated afterwards in every case.
            if (this.curIndexCached != this.swapController.CurIndex && this.OnSwapPageChanged != null)
            {
                this.OnSwapPageChanged((byte)this.swapController.CurIndex);
            }
            this.curIndexCached = this.swapController.CurIndex;
        }

        public void UpdateData(List<HeroData> datas, int index)
        {
            // A null list is ignored silently, and an index past the last element logs an error
            // and leaves the controller unchanged.
            if (datas == null)
            {
                return;
            }
            if (datas.Count - 1 < index)
            {
                UnityEngine.Debug.LogError("The index is out of range of datas.");
                return;
            }
            this.swapController.Init(index, datas, false);
        }

        public void RefreshItem(int index, object data, List<HeroData> heroDatas)
        {
            // CurIndex is reset to 0 before Init, so the next spring start compares the cached
            // page against the new state.
            this.swapController.CurIndex = 0;
            this.swapController.Init(index, heroDatas, true);
        }

        public void NextPages(int pages)
        {
            this.swapController.NextPages(pages);
        }
    }

    /// <summary>
    /// One pager page: hides itself for null data, otherwise loads a hero model from either a
    /// HeroData or a TeamHeroInfoData.
    /// </summary>
    public class FormationWrapItem : WrapItemBase
    {
        private HeroData heroData;
        private TeamHeroInfoData teamHeroInfoData;
        private TextureModel body;
        public override void SetData(object data)
        {
            bool isHide = data == null;
            this.gameObject.SetActive(!isHide);
            if (isHide)
            {
                return;
            }

            // Both fields end up set from the `as` casts: when data is a HeroData,
            // teamHeroInfoData is cleared. When it is neither type, both fields end up null and
            // the item stays active without loading a new model.
            this.heroData = data as HeroData;
            if (this.heroData != null)
            {
                this.teamHeroInfoData = null;
                int avatarId = 0;
                // For the player's own hero, the currently worn avatar id is used; other HeroData
                // heroes keep avatar 0, meaning the template model.
                if (HeroManager.Singleton.IsPlayerHero(this.heroData))
                {
                    avatarId = FashionManager.Singleton.WearAvatarId;
                }
                this.ShowModel(this.heroData.templateId, avatarId);
                return;
            }

            this.teamHeroInfoData = data as TeamHeroInfoData;
            if (this.teamHeroInfoData != null)
            {
                // For team info records, the avatar id is read from the record's extraInfo.
                int avatarId = FashionManager.Singleton.GetJsonAvatarId(this.teamHeroInfoData.extraInfo);
                this.ShowModel(this.teamHeroInfoData.templateId, avatarId);
            }

        }
        /// <summary>
        /// The texture model is created on first use from the "Body" child's UITexture and reused
        /// afterwards. The template's model is replaced by the avatar template's ModelId only when
        /// avatarId is non-zero and that template exists.
        /// </summary>
        private void ShowModel(int templateId, int avatarId)
        {
            HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(templateId);
            if (body == null)
            {
                body = new TextureModel(this.transform.Find("Body").GetComponent<UITexture>());
            }
            string model = heroTemplate.Model;
            if (avatarId != 0)
            {
                var avatarTp = Manager.ItemManager.Singleton.GetAvatarItemTemplate(avatarId);
                if (avatarTp != null)
                {
                    model = avatarTp.ModelId.ToString();
                }
            }
            // 时装
            body.Load(model, 0f, 1.8f, 0f, 1f, null, false, TextureLevelEnum.HIGH);
        }

        public void Clear()
        {
            if(body!=null)
                body.Clear();
        }

        /// <summary>
        /// Counts as visible only when the item's local x exactly equals the panel's clip offset x,
        /// meaning the page is centered in the panel.
        /// </summary>
        public bool IsVisible(UIPanel panel)
        {
            return this.transform.localPosition.x == panel.clipOffset.x;
        }

        /// <summary>
        /// Opens hero details only for HeroData items; team info records do nothing on click.
        /// </summary>
        private void OnClick()
        {
            if (this.teamHeroInfoData != null)
            {
                return;
            }
            if (this.heroData != null)
            {
                HeroDetailManager.Singleton.OpenHeroDetail(this.heroData, 0, 0, false, true, false);
            }
        }

        //刷新试图
        private void OnEnable()
        {
            if (this.heroData != null)
            {
                this.teamHeroInfoData = null;
                int avatarId = 0;
                if (HeroManager.Singleton.IsPlayerHero(this.heroData))
                {
                    avatarId = FashionManager.Singleton.WearAvatarId;
                }
                this.ShowModel(this.heroData.templateId, avatarId);
                return;
            }

            if (this.teamHeroInfoData != null)
            {
                int avatarId = FashionManager.Singleton.GetJsonAvatarId(this.teamHeroInfoData.extraInfo);
                this.ShowModel(this.teamHeroInfoData.templateId, avatarId);
            }
        }
    }

}

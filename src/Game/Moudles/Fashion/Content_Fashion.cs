/*
 * Shows the avatar outfits for the player's sex, lets the player pick one, displays its skills and
 * attributes, and sends the equip request. ContentFashion builds a list with a sentinel entry of
 * Id -1 at the front, standing for the hero's own look, and two Id -255 placeholders at the end.
 * FashionEquipItem draws each row; a selection change runs OnSelectEquip, which fills the skill
 * and attribute views and passes the choice to a ContentFashionInfo that shows the name, model and
 * hero stats. Show must supply that info panel before any selection is handled. Show subscribes to
 * item updates and OnHide unsubscribes.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Template.avatar;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.Skill;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.UI.Event;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Fashion
{
    /// <summary>
    /// Its fields hold the child views bound in OnInitComponents, plus the selection state that
    /// OnSelectEquip writes and OnClickSave and OnClickGoto read.
    /// </summary>
    class ContentFashion : UIWindow
    {
        /// <summary>
        /// Only the first two skill slots receive data in OnSelectEquip; the third is hidden during
        /// initialisation.
        /// </summary>
        private UISkillItem skillItem1;
        private UISkillItem skillItem2;
        private UISkillItem skillItem3;

        private SkillTip skillTip;

        /// <summary>
        /// The base rows show the first two BaseProps of an outfit, and the up rows show the level
        /// totals for property keys 301, 302, 304 and 306, in that order.
        /// </summary>
        private AttrItem baseItem1;
        private AttrItem baseItem2;
        private AttrItem upItem1;
        private AttrItem upItem2;
        private AttrItem upItem3;
        private AttrItem upItem4;

        private UIList equipList;

        private UISprite leftSprite;
        private UISprite rightSprite;

        private UILabel noHaveTipLabel;
        private IconButton gotoBtn;

        private IconButton btnSave;

        private UILabel saveLabel;

        /// <summary>
        /// The selected outfit, set to null again when the own-look sentinel is chosen.
        /// </summary>
        private AvatarItemTemplate avatarItemTemplate;
        /// <summary>
        /// Owned item data for the selected outfit; its uuid is sent on save. Only the outfit
        /// branch of OnSelectEquip reassigns it.
        /// </summary>
        private CommonItemData commonItemData;
        /// <summary>
        /// True while the Id -1 sentinel is selected; it switches OnClickSave to sending an empty
        /// string.
        /// </summary>
        private bool isPlayerSelf = false;
        private ContentFashionInfo contentInfo;
        /// <summary>
        /// The first suit for the player's sex; its name goes into the no-fashion tip and its first
        /// equip id is opened by the goto button.
        /// </summary>
        private AvatarSuitTemplate firsSuitTemplate;

        /// <summary>
        /// The prefab loads through a callback, and the Transform overload of Show runs only once
        /// loading finishes, not the Show(ContentFashionInfo) below.
        /// </summary>
        public ContentFashion(Transform trans)
        {
            Load("Fashion/Content_Fashion", obj =>
            {
                Show(trans);
            });
        }

        /// <summary>
        /// Binds every child view by its hierarchy name and sets the static localized titles once.
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            skillItem1 = new UISkillItem(FindChild("SkillItem1"));
            skillItem2 = new UISkillItem(FindChild("SkillItem2"));
            skillItem3 = new UISkillItem(FindChild("SkillItem3"));
            // The third slot is hidden here and no code in this class shows it again.
            skillItem3.IsActive = false;

            skillItem1.OnSelect = OnSelectHandler;
            skillItem2.OnSelect = OnSelectHandler;
            skillItem3.OnSelect = OnSelectHandler;

            skillTip = new SkillTip(FindChild("Tip"));

            baseItem1 = new AttrItem(FindChild("BaseAttr0"));
            baseItem2 = new AttrItem(FindChild("BaseAttr1"));
            upItem1 = new AttrItem(FindChild("UpAttr0"));
            upItem2 = new AttrItem(FindChild("UpAttr1"));
            upItem3 = new AttrItem(FindChild("UpAttr2"));
            upItem4 = new AttrItem(FindChild("UpAttr3"));

            leftSprite = this.FindChildComponent<UISprite>("LeftArrow");
            rightSprite = this.FindChildComponent<UISprite>("RightArrow");

            noHaveTipLabel = this.FindChildComponent<UILabel>("Label_NoHaveTip");

            gotoBtn = this.FindChildComponent<IconButton>("IconButton_GoTo");

            equipList = this.FindChildComponent<UIList>("EquipList");
            // Each row of the list is rendered by a FashionEquipItem instance.
            equipList.Initialize<FashionEquipItem>(6);
            // Every selection change in the list refreshes the detail views through OnSelectEquip.
            equipList.onChange += OnSelectEquip;

            btnSave = this.FindChildComponent<IconButton>("IconButton_Save");

            AddMouseClickEvent(btnSave.gameObject, OnClickSave);
            AddMouseClickEvent(gotoBtn.gameObject, OnClickGoto);

            UILabel skillLabel = this.FindChildComponent<UILabel>("Label_SkillTitle");
            UILabel baseLabel = this.FindChildComponent<UILabel>("Label_BaseTitle");
            UILabel upLabel = this.FindChildComponent<UILabel>("Label_UpTitle");

            saveLabel = this.FindChildComponent<UILabel>("Label_Save");

            skillLabel.text = Lang.GetValue(MoudleName.fashion, "skillTitle");
            baseLabel.text = Lang.GetValue(MoudleName.fashion, "baseAttrTitle");
            upLabel.text = Lang.GetValue(MoudleName.fashion, "upAttrTitle");
            saveLabel.text = Lang.GetValue(MoudleName.fashion, "saveBtn");
        }

        /// <summary>
        /// Builds the outfit list and stores the info panel that OnSelectEquip depends on. For
        /// example, if the sorted outfits are A, B and C, the provider becomes [-1, A, B, C, -255,
        /// -255] and index 1 selects A.
        /// </summary>
        public void Show(ContentFashionInfo contentInfo)
        {
            this.contentInfo = contentInfo;

            int sex = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_SEX);
            List<AvatarItemTemplate> listTemp = ItemManager.Singleton.GetAvatarListBySex(sex);

            // The sort runs before the sentinels are added, so the sentinels stay at the front and
            // the end whatever the comparison does.
            listTemp.Sort(FashionManager.Singleton.FashionSort);

            AvatarItemTemplate frontPlace = new AvatarItemTemplate()
            {
                Id = -1,
            };

            // The front entry with Id -1 stands for the hero's own appearance, not an item.
            listTemp.Insert(0, frontPlace);

            AvatarItemTemplate palce = new AvatarItemTemplate()
            {
                Id = -255,
            };
            // The same placeholder instance is added twice; FashionEquipItem draws such rows as
            // "???" with no icon.
            listTemp.Add(palce);
            listTemp.Add(palce);

            equipList.gameObject.SetActive(true);
            equipList.SetDataProvider(listTemp);
            // When the player owns a fashion, index 1 is selected, which is the first real outfit
            // after the sentinel; otherwise no selection is set here.
            if (FashionManager.Singleton.IsHaveFashion)
            {
                equipList.SelectedIndex = 1;
            }
            firsSuitTemplate = FashionManager.Singleton.GetFirsSuitTemplate(sex);
            noHaveTipLabel.text = Lang.GetValue(MoudleName.fashion, "noHaveFashion", firsSuitTemplate.SuitName);

            //默认关闭
            skillTip.IsActive = false;

            // Kept until OnHide, which removes the same handler.
            NotificationManager.Instance.Subscribe("GC_ITEM_UPDATE", GC_ITEM_UPDATE);
        }

        /// <summary>
        /// The payload is an object array holding the update type byte at index 0 and the item data
        /// at index 1; only the type is used.
        /// </summary>
        private void GC_ITEM_UPDATE(MessageObject eb)
        {
            object[] content = (object[])eb.MsgValue;
            byte updateType = (byte)content[0];
            CommonItemData itemData = (CommonItemData)content[1];

            // Update types other than 5 leave the panel untouched.
            if (updateType != 5)
            {
                return;
            }

            // Refreshes the details for the current selection, then pushes each entry back into
            // its row so that wear marks and levels redraw.
            OnSelectEquip();

            int i = 0;
            foreach (var item in equipList.DataProvider)
            {
                equipList.UpdateItemData(i, item, false);
                i++;
            }
        }

        /// <summary>
        /// Expects SelectedItem to be an AvatarItemTemplate, because its Id is read with no null
        /// check.
        /// </summary>
        private void OnSelectEquip()
        {
            avatarItemTemplate = equipList.SelectedItem as AvatarItemTemplate;
            isPlayerSelf = avatarItemTemplate.Id == -1;
            // Passing the negation means the info panel opens the detail window only for real
            // outfits, never for the own-look sentinel.
            contentInfo.SetData(avatarItemTemplate, !isPlayerSelf);

            HeroData heroData = HeroManager.Singleton.GetPlayerHero();
            HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);
            // The hero's fate level is used 1-based as an index into the fate skill lists below,
            // so level 1 reads entry 0.
            int hierarchy = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_FATE_LEVEL);

            //默认关闭技能tip
            skillTip.IsActive = false;
            //获取当前穿戴fashionId
            int id = FashionManager.Singleton.WearAvatarId;
            if (isPlayerSelf)
            {
                // Cleared so that nothing downstream keeps the sentinel as a real outfit.
                avatarItemTemplate = null;
                //设置属性
                skillItem1.SetData(heroTemplate.NormalSkillId);
                // For example, at fate level 3 this reads the third fate skill of the hero.
                skillItem2.SetData(heroTemplate.FateSkillIds[hierarchy - 1]);

                // Saving the own look only makes sense while an outfit is worn, so both the button
                // and its label are hidden when the worn id is 0.
                btnSave.IsActive = id != 0;
                saveLabel.gameObject.SetActive(id != 0);

                // With no outfit there are no bonuses, so every row shows the localized "nothing"
                // text under a fixed title.
                baseItem1.SetData(Lang.GetValue(MoudleName.heroWindow, "attrubeTitle"), Lang.GetValue(MoudleName.fashion, "nothing"));
                baseItem2.SetData(Lang.GetValue(MoudleName.heroWindow, "attrubeTitle"), Lang.GetValue(MoudleName.fashion, "nothing"));
                upItem1.SetData(PropertiesType.GetNameByKey(301), Lang.GetValue(MoudleName.fashion, "nothing"));
                upItem2.SetData(PropertiesType.GetNameByKey(302), Lang.GetValue(MoudleName.fashion, "nothing"));
                upItem3.SetData(PropertiesType.GetNameByKey(304), Lang.GetValue(MoudleName.fashion, "nothing"));
                upItem4.SetData(PropertiesType.GetNameByKey(306), Lang.GetValue(MoudleName.fashion, "nothing"));
            }
            else
            {
                // Used below for the level and later for the save uuid, so the selected outfit
                // must be owned or level lookup fails.
                commonItemData = FashionManager.Singleton.GetCommomItemData(avatarItemTemplate.Id);

                // Hidden when the selected outfit is already the worn one, since saving would
                // change nothing.
                btnSave.IsActive = id != avatarItemTemplate.Id;
                saveLabel.gameObject.SetActive(id != avatarItemTemplate.Id);

                //设置属性
                skillItem1.SetData(avatarItemTemplate.NormalSkillId);
                // The ids are separated by semicolons; for example, "101;102;103" at fate level 2
                // parses 102 for the second slot.
                string[] fateStrs = avatarItemTemplate.FateCombinSkillIdList.Split(';');
                skillItem2.SetData(int.Parse(fateStrs[hierarchy - 1]));
                //属性
                AmendTemplate amend = avatarItemTemplate.BaseProps[0];
                baseItem1.SetData(PropertiesType.GetNameByAmendKey(amend.AmendKey), PropertiesType.GetValueByAmendKey(amend.AmendKey, amend.AmendValue));
                amend = avatarItemTemplate.BaseProps[1];
                baseItem2.SetData(PropertiesType.GetNameByAmendKey(amend.AmendKey), PropertiesType.GetValueByAmendKey(amend.AmendKey, amend.AmendValue));

                //属性总和
                int level = commonItemData.level;
                // Totals depend on the owned level; a key missing from the result is shown as 0.
                Dictionary<int, double> attrs = FashionManager.Singleton.GetAvatatLevelAttrs(level, avatarItemTemplate.Id);
                double value = attrs.ContainsKey(301) ? attrs[301] : 0;
                upItem1.SetData(PropertiesType.GetNameByKey(301), value);
                value = attrs.ContainsKey(302) ? attrs[302] : 0;
                upItem2.SetData(PropertiesType.GetNameByKey(302), value);
                value = attrs.ContainsKey(304) ? attrs[304] : 0;
                upItem3.SetData(PropertiesType.GetNameByKey(304), value);
                value = attrs.ContainsKey(306) ? attrs[306] : 0;
                upItem4.SetData(PropertiesType.GetNameByKey(306), value);
            }

            // With no fashion owned, the list and its arrows give way to the tip label and the
            // goto button.
            bool isHave = FashionManager.Singleton.IsHaveFashion;
            equipList.gameObject.SetActive(isHave);
            leftSprite.gameObject.SetActive(isHave);
            rightSprite.gameObject.SetActive(isHave);
            noHaveTipLabel.gameObject.SetActive(!isHave);
            gotoBtn.gameObject.SetActive(!isHave);
        }

        //点击技能事件
        private void OnSelectHandler(GameObject obj, SkillTemplate skillTemplate, bool isShow)
        {
            // Keeps the tip's y and z and moves its x to 0.3 world units left of the pressed slot.
            Vector3 pos = skillTip.ViewRoot.transform.position;
            float x = obj.transform.position.x - 0.3f;
            //重新赋值
            skillTip.IsActive = isShow;
            pos.x = x;
            skillTip.ViewRoot.transform.position = pos;
            //内部赋值
            skillTip.SetData(skillTemplate);
        }

        /// <summary>
        /// An empty uuid asks to go back to the own look; otherwise the owned item's uuid is sent.
        /// </summary>
        private void OnClickSave(object sender, EventArgs e)
        {
            if (isPlayerSelf)
            {
                ItemCGMessage.CG_EQUIP_AVATAR(string.Empty);
            }
            else
            {
                ItemCGMessage.CG_EQUIP_AVATAR(commonItemData.uuid);
            }

        }
        /// <summary>
        /// Opens the acquisition window for the first equip of the first suit named in the tip.
        /// </summary>
        private void OnClickGoto(object sender, EventArgs e)
        {
            Hero.WindowFromWay.ShowFromWay(RewardConstent.RewardType.Item, firsSuitTemplate.EquipIds[0]);
        }

        /// <summary>
        /// Removes the subscription made in Show so the handler stops firing while hidden.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            NotificationManager.Instance.UnSubscribe("GC_ITEM_UPDATE", GC_ITEM_UPDATE);
        }
    }

    /// <summary>
    /// One skill slot: SetData loads the icon from the skill template, and press and release both
    /// reach OnSelect with the press flag.
    /// </summary>
    class UISkillItem : UIView
    {
        UISprite frameSprite;
        Image iconImage;
        UISprite typeSprite;

        /// <summary>
        /// Receives the slot's root object for positioning, the current skill, and whether the slot
        /// is pressed.
        /// </summary>
        public Action<GameObject, SkillTemplate, bool> OnSelect;

        //skill
        SkillTemplate skillTemplate;

        public UISkillItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            frameSprite = this.FindChildComponent<UISprite>("Sprite_Frame");
            iconImage = this.FindChildComponent<Image>("Image_Icon");
            typeSprite = this.FindChildComponent<UISprite>("Sprite_Type");

            AddMousePressEvent(ViewRoot, OnClickItem);
        }

        /// <summary>
        /// The frame always uses the star-8 frame, whatever the skill.
        /// </summary>
        public void SetData(int skillId)
        {
            skillTemplate = SkillManager.Singleton.GetSkillTemplate(skillId);
            frameSprite.spriteName = ColorType.GetFrameByStar(8);
            iconImage.Source = ResourcePath.GetSkill(skillTemplate.Icon);
        }

        private void OnClickItem(object sender, EventArgs e)
        {
            // The press handler registration supplies a PressEvent, whose isPress tells press from
            // release.
            PressEvent pressEvent = e as PressEvent;
            if (OnSelect != null)
            {
                OnSelect(ViewRoot, skillTemplate, pressEvent.isPress);
            }
        }
    }

    /// <summary>
    /// Tooltip that shows a skill's type sprite, name and description.
    /// </summary>
    class SkillTip : UIView
    {
        UISprite typeSprite;
        UILabel nameLabel;
        UILabel descLabel;

        public SkillTip(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            typeSprite = this.FindChildComponent<UISprite>("Sprite_SkillType");
            nameLabel = this.FindChildComponent<UILabel>("Label_SkillName");
            descLabel = this.FindChildComponent<UILabel>("Label_SkillDesc");
        }

        /// <summary>
        /// Reads the type sprite name through SkillManager; the name and description are copied
        /// straight from the template.
        /// </summary>
        internal void SetData(SkillTemplate skillTemplate)
        {
            typeSprite.spriteName = SkillManager.Singleton.GetSpriteNameByType(skillTemplate.SkillType);
            nameLabel.text = skillTemplate.Name;
            descLabel.text = skillTemplate.Desc;
        }
    }

    /// <summary>
    /// One attribute row with a title and a value label.
    /// </summary>
    class AttrItem : UIView
    {
        UILabel attrTitleLabel;
        UILabel attrValueLabel;

        public AttrItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            attrTitleLabel = this.FindChildComponent<UILabel>("Label_AttrTitle");
            attrValueLabel = this.FindChildComponent<UILabel>("Label_AttrValue");
        }

        /// <summary>
        /// The value goes through ToString, so strings and doubles both work, but a null value
        /// cannot be shown.
        /// </summary>
        public void SetData(string name, object value)
        {
            attrTitleLabel.text = name;
            attrValueLabel.text = value.ToString();
        }
    }

    /// <summary>
    /// One outfit row with three states: the own-look sentinel, an owned outfit, or an unowned
    /// outfit or placeholder.
    /// </summary>
    class FashionEquipItem : ListItem
    {
        UISprite frameSprite;
        Image iconImage;
        UIPlus nameLabel;

        UILabel wearLabel;
        UILabel numLabel;
        UILabel getWayLabel;

        UISprite selectBgSprite;
        UILabel nothingLabel;
        /// <summary>
        /// Exactly one of the two colliders is enabled in each state: the item collider allows
        /// selection, and the frame collider opens the acquisition window.
        /// </summary>
        Collider itemCollider;
        Collider frameCollider;

        AvatarItemTemplate avatarItemTemplate;

        public FashionEquipItem()
        {
            Load("Fashion/FashionEquipItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            frameSprite = this.FindChildComponent<UISprite>("Sprite_Frame");
            iconImage = this.FindChildComponent<Image>("Image_Icon");
            nameLabel = this.FindChildComponent<UIPlus>("Label_EquipName");
            wearLabel = this.FindChildComponent<UILabel>("Label_Wear");
            numLabel = this.FindChildComponent<UILabel>("Label_Num");
            getWayLabel = this.FindChildComponent<UILabel>("Label_GetWay");
            selectBgSprite = this.FindChildComponent<UISprite>("Sprite_Select");
            nothingLabel = this.FindChildComponent<UILabel>("Label_Nothing");

            wearLabel.text = Lang.GetValue(MoudleName.fashion, "wearing");
            getWayLabel.text = Lang.GetValue(MoudleName.fashion, "getWay");

            // Taken from the root and the frame objects so that OnData can switch between them per
            // state.
            itemCollider = ViewRoot.collider;
            frameCollider = frameSprite.collider;

            AddMouseClickEvent(frameCollider.gameObject, OnGetWay);
        }

        /// <summary>
        /// Redraws the row from its data whenever the list assigns or refreshes it.
        /// </summary>
        protected override void OnData()
        {
            base.OnData();

            avatarItemTemplate = Data as AvatarItemTemplate;

            bool isSelf = avatarItemTemplate.Id == -1;
            int id = FashionManager.Singleton.WearAvatarId;
            if (isSelf)
            {
                HeroData heroData = HeroManager.Singleton.GetPlayerHero();
                HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);

                frameSprite.spriteName = ColorType.GetFrameByStar(heroTemplate.Star);
                iconImage.Source = ResourcePath.GetCharHead(heroTemplate.Icon.ToString());
                nameLabel.Text = string.Empty;
                numLabel.gameObject.SetActive(false);
                // The own-look row is marked as worn when no outfit is on.
                wearLabel.gameObject.SetActive(id == 0);

                itemCollider.enabled = true;
                frameCollider.enabled = false;
                getWayLabel.gameObject.SetActive(false);
                nothingLabel.gameObject.SetActive(false);
            }
            else
            {
                // Returns null when the player does not own this outfit, which chooses the state
                // below.
                CommonItemData itemData = FashionManager.Singleton.GetCommomItemData(avatarItemTemplate.Id);

                frameSprite.spriteName = ColorType.GetFrameByStar(avatarItemTemplate.Star);
                iconImage.Source = ResourcePath.GetItemImage(avatarItemTemplate.IconId.ToString());
                nameLabel.Text = avatarItemTemplate.Name;
                nameLabel.Color = ColorType.GetColorByStar(avatarItemTemplate.Star);

                //两种状态
                if (itemData != null)
                {
                    numLabel.text = itemData.level.ToString();
                    // The level number is hidden at level 0.
                    numLabel.gameObject.SetActive(itemData.level > 0);
                    // The wearing mark appears when wearIndex is 0.
                    wearLabel.gameObject.SetActive(itemData.wearIndex == 0);

                    itemCollider.enabled = true;
                    frameCollider.enabled = false;
                    getWayLabel.gameObject.SetActive(false);
                    nothingLabel.gameObject.SetActive(false);
                }
                else
                {
                    numLabel.gameObject.SetActive(false);
                    wearLabel.gameObject.SetActive(false);

                    // Unowned rows cannot be selected; clicking the frame opens the get-way window
                    // instead.
                    itemCollider.enabled = false;
                    frameCollider.enabled = true;

                    //占位符
                    bool isFirst = avatarItemTemplate.Id == -255;
                    getWayLabel.gameObject.SetActive(!isFirst);
                    nothingLabel.gameObject.SetActive(isFirst);

                    if (isFirst)
                    {
                        nameLabel.Text = "???";
                        iconImage.Source = string.Empty;
                    }
                }
            }

        }

        /// <summary>
        /// Shows the highlight background only while the row is selected.
        /// </summary>
        protected override void OnState()
        {
            base.OnState();
            selectBgSprite.gameObject.SetActive(IsSelected);
        }

        /// <summary>
        /// The sentinel and placeholder ids are excluded because they are not real items.
        /// </summary>
        private void OnGetWay(object sender, EventArgs e)
        {
            if (avatarItemTemplate.Id != -1 && avatarItemTemplate.Id != -255)
            {
                Hero.WindowFromWay.ShowFromWay(RewardConstent.RewardType.Item, avatarItemTemplate.Id);
            }
        }
    }

    /// <summary>
    /// Character panel beside the list: shows the name, colour and model of the chosen look along
    /// with the player hero's stats, and can open the detail window.
    /// </summary>
    class ContentFashionInfo : UIWindow
    {
        UIPlus nameLabel;
        UIPlus heroTypeLabel;
        UISprite heroColorSprite;
        UILabel levelLabel;
        SimpleLabel ziZhiLabel;
        SimpleLabel destinyLabel;

        TextureModel currentBody;

        AvatarItemTemplate avatarItemTemplate;

        //当前判断
        bool isCanInfo = false;

        public ContentFashionInfo(Transform trans)
        {
            Load("Fashion/Content_CharInfo", obj =>
            {
                Show(trans);
            });
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            nameLabel = this.FindChildComponent<UIPlus>("Label_Name");
            heroTypeLabel = this.FindChildComponent<UIPlus>("Label_HeroType");

            heroColorSprite = this.FindChildComponent<UISprite>("Sprite_HeroColor");

            levelLabel = this.FindChildComponent<UILabel>("Label_Level");
            ziZhiLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Zizhi");
            destinyLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Destiny");

            ziZhiLabel.Title = Lang.GetValue(MoudleName.formation, "QualityLabel");
            destinyLabel.Title = Lang.GetValue(MoudleName.heroWindow, "destinyTitle");

            currentBody = new TextureModel(this.FindChildComponent<UITexture>("Body"));
            AddChildMouseClickEvent("Body", OnClickInfo);
        }

        /// <summary>
        /// Only the name, colour and model depend on the outfit; level, destiny, attack type and
        /// quality always come from the player hero.
        /// </summary>
        public void SetData(AvatarItemTemplate avatarItemTemplate, bool isCanInfo = false)
        {
            this.avatarItemTemplate = avatarItemTemplate;
            this.isCanInfo = isCanInfo;
            bool isSelf = avatarItemTemplate.Id == -1;
            HeroData heroData = HeroManager.Singleton.GetPlayerHero();
            HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);
            if (isSelf)
            {
                // The own look uses the player character's name with the hero's star colour and
                // model.
                nameLabel.Text = Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.character.name;
                nameLabel.Color = ColorType.GetColorByStar(heroTemplate.Star);
                heroColorSprite.spriteName = EquipType.GetEquipColorByStar(heroTemplate.Star);
                currentBody.Load(heroTemplate.Model);
            }
            else
            {
                nameLabel.Text = avatarItemTemplate.Name;
                nameLabel.Color = ColorType.GetColorByStar(avatarItemTemplate.Star);
                heroColorSprite.spriteName = EquipType.GetEquipColorByStar(avatarItemTemplate.Star);
                // The outfit's numeric model id is passed as a string to the texture loader.
                currentBody.Load(avatarItemTemplate.ModelId.ToString());
            }

            levelLabel.text = HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_LEVEL).ToString();
            destinyLabel.Content = Lang.GetValue(MoudleName.heroWindow, "textLevel", HeroManager.Singleton.GetHeroProperty(heroData, RoleProperties.HERO_FATE_LEVEL));
            heroTypeLabel.Text = AttackType.GetHeroType(heroTemplate.AtkType);
            ziZhiLabel.Content = heroTemplate.Quality.ToString();
        }

        /// <summary>
        /// Toggles the detail window for the shown outfit, and only when SetData allowed it.
        /// </summary>
        private void OnClickInfo(object sender, EventArgs e)
        {
            if (isCanInfo)
            {
                WindowManager.ToggleView(WindowType.WINDOW_FASHION_DETAIL, avatarItemTemplate);
            }
        }
    }
}

/*
 * Builds the outfit check panel from two lists. One holds the suits for the player's sex plus a
 * trailing placeholder card. The other is a collapsible list of bonus attributes from active
 * suits. The constructor loads the panel prefab and shows it under the given transform once
 * loading ends. Show then fills both lists and collapses the attribute panel. UISuitItem draws a
 * suit as a name, up to two attribute lines and two equipment cells drawn by UISuitEquipItem.
 * UIAttrAddItem draws up to two attribute pairs of an active suit.
 */
using Assets.Scripts.Game.Constant;
namespace Assets.Scripts.Game.Moudles.Fashion
{
    using System.Collections.Generic;

    using UnityEngine;

    using Assets.Scripts.Core.World;
    using Assets.Scripts.Core.World.UI;
    using Config;
    using Game;
    using Game.Message;
    using Game.Message.ModelLocator;
    using Manager;
    using Game.Template.avatar;
    using Game.UI;
    using Game.Widget;
    using Game.Template.item;

    /// <summary>
    /// 穿搭界面：查看套装属性
    /// </summary>
    internal class ContentCheck : UIWindow
    {
        // 总组件
        private UIList suitList;
        private UIList attrList;
        private UISprite btnArrow;
        private TweenHeight tweenHeight;
        private UILabel noTipLabel;

        // 缓存
        private bool isOpen;
        /// <summary>
        /// The scroll view and grid inside the attribute list are reset whenever the height tween
        /// finishes.
        /// </summary>
        private UIScrollView scrollView;
        private UIGrid grid;

        public ContentCheck(Transform trans)
        {
            // The base Show runs only after the prefab has loaded, so the components exist before
            // the window is displayed.
            this.Load("Fashion/Content_Check", (GameObject go) =>
            {
                Show(trans, null, null);
            });
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            suitList = this.FindChildComponent<UIList>("SuitList");
            suitList.Initialize<UISuitItem>(4);

            attrList = this.FindChildComponent<UIList>("AttrList");
            attrList.Initialize<UIAttrAddItem>(6);

            scrollView = attrList.GetComponentInChildren<UIScrollView>();
            grid = attrList.GetComponentInChildren<UIGrid>();

            btnArrow = this.FindChildComponent<UISprite>("IconButton_Arrow");
            tweenHeight = this.FindChildComponent<TweenHeight>("Sprite_AttrBg");
            noTipLabel = this.FindChildComponent<UILabel>("Label_NoTip");
            noTipLabel.gameObject.SetActive(false);

            UILabel titleLabel = this.FindChildComponent<UILabel>("Label_AttrChildTitle");
            titleLabel.text = Lang.GetValue(MoudleName.fashion, "checkAttrTitle");
            noTipLabel.text = Lang.GetValue(MoudleName.fashion, "checkNoAttr");

            AddMouseClickEvent(this.btnArrow.gameObject, OnSwitch);
        }

        internal void Show()
        {
            // The character sex property is used as the key for both suit lookups below.
            int suitID = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_SEX);
            // The manager's list is copied before the placeholder is appended, so the extra entry
            // exists only in this copy.
            List<AvatarSuitTemplate> list = new List<AvatarSuitTemplate>(FashionManager.Singleton.GetAvatarSuitTemplateList(suitID));
            // Null EquipIds together with SexType.other marks the placeholder card, which
            // UISuitItem shows as ???.
            AvatarSuitTemplate template = new AvatarSuitTemplate() { EquipIds = null, SexType = SexType.other };
            list.Add(template);
            this.suitList.SetDataProvider(list);

            List<AvatarSuitTemplate> attrs = FashionManager.Singleton.GetActiveSuitList(suitID);
            // With no active suit, the attribute list and arrow are hidden and the no-attribute
            // tip is shown instead.
            if (attrs.Count > 0)
            {
                this.attrList.gameObject.SetActive(true);
                this.btnArrow.gameObject.SetActive(true);
                this.noTipLabel.gameObject.SetActive(false);
                this.attrList.SetDataProvider(attrs);

            }
            else
            {
                this.attrList.gameObject.SetActive(false);
                this.btnArrow.gameObject.SetActive(false);
                this.noTipLabel.gameObject.SetActive(true);
            }
            // An expanded panel snaps back to its start height without animation, and the arrow
            // takes the vertically flipped collapsed look.
            if (this.isOpen)
            {
                this.isOpen = false;
                this.tweenHeight.tweenFactor = 0;
                this.tweenHeight.ResetToBeginning();
                this.btnArrow.flip = this.isOpen ? UIBasicSprite.Flip.Nothing : UIBasicSprite.Flip.Vertically;
            }
            // After each tween run the grid is repositioned and the scroll view reset, so the rows
            // fit the new panel height.
            tweenHeight.SetOnFinished(()=>{
                grid.repositionNow = true;
                scrollView.ResetPosition();

            });
        }

        private void OnSwitch(object sender, System.EventArgs e)
        {
            // Play(true) runs the tween forward to expand the panel and Play(false) runs it
            // backward to collapse it.
            this.isOpen = !this.isOpen;
            this.tweenHeight.enabled = true;
            this.tweenHeight.Play(this.isOpen);
            // The arrow is unflipped while expanded and flipped vertically while collapsed.
            this.btnArrow.flip = this.isOpen ? UIBasicSprite.Flip.Nothing : UIBasicSprite.Flip.Vertically;
        }
    }

    #region 子类
    internal class UISuitItem : ListItem
    {
        private UILabel suitNameLabel;
        private UILabel tipLabel;
        private UILabel attr1Label;
        private UILabel attr2Label;

        private UISuitEquipItem equipItem1;
        private UISuitEquipItem equipItem2;

        private AvatarSuitTemplate suitTemplate;

        public UISuitItem()
        {
            Load("Fashion/SuitItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            suitNameLabel = this.FindChildComponent<UILabel>("Label_SuitName");
            tipLabel = this.FindChildComponent<UILabel>("Label_SuitTip");
            attr1Label = this.FindChildComponent<UILabel>("Label_Attr1");
            attr2Label = this.FindChildComponent<UILabel>("Label_Attr2");
            equipItem1 = new UISuitEquipItem(this.FindChild("EquipItem1").gameObject);
            equipItem2 = new UISuitEquipItem(this.FindChild("EquipItem2").gameObject);

            tipLabel.text = Lang.GetValue(MoudleName.fashion, "checkTip");
        }

        protected override void OnData()
        {
            base.OnData();
            suitTemplate = this.Data as AvatarSuitTemplate;
            // The placeholder card shows ??? in every label and passes id 0 to both equipment
            // cells.
            if (suitTemplate.EquipIds == null && suitTemplate.SexType == SexType.other)//展示开启新穿搭
            {
                suitNameLabel.text = attr2Label.text = attr1Label.text = "???";
                equipItem1.SetData(0);
                equipItem2.SetData(0);
            }
            else
            {
                suitNameLabel.text = suitTemplate.SuitName;
                // Only the first two attribute strings are shown. With three strings, attr1 and
                // attr2 take the first two and the third is dropped; with none, both labels stay
                // empty.
                List<string> template = FashionManager.Singleton.GetSuitAttrs(suitTemplate);
                int count = template.Count;
                attr1Label.text = string.Empty;
                attr2Label.text = string.Empty;
                if (count == 1)
                {
                    attr1Label.text = template[0];
                }
                else if (count >= 2)
                {
                    attr1Label.text = template[0];
                    attr2Label.text = template[1];
                }
                // A real suit template is read as having at least two equipment ids, one for each
                // cell.
                equipItem1.SetData(suitTemplate.EquipIds[0]);
                equipItem2.SetData(suitTemplate.EquipIds[1]);
            }
        }
    }

    /// <summary>
    /// 穿搭界面：套装内装备
    /// </summary>
    internal class UISuitEquipItem : UIView
    {
        private UIPlus nameLabel;
        private Game.Widget.Image iconImage;
        private UISprite bgSprite;
        private UISprite skill1Sprite;
        private UISprite skill2Sprite;
        private UISprite skill3Sprite;

        private AvatarItemTemplate avatarItemTemplate;

        public UISuitEquipItem(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            nameLabel = this.FindChildComponent<UIPlus>("Label_EquipName");
            iconImage = this.FindChildComponent<Game.Widget.Image>("Image_Icon");
            bgSprite = this.FindChildComponent<UISprite>("Sprite_Bg");
            skill1Sprite = this.FindChildComponent<UISprite>("Sprite_Skill1");
            skill2Sprite = this.FindChildComponent<UISprite>("Sprite_Skill2");
            skill3Sprite = this.FindChildComponent<UISprite>("Sprite_Skill3");
            // The third skill sprite is hidden here and never shown again by this class.
            this.skill3Sprite.gameObject.SetActive(false);

            UIView.AddMouseClickEvent(this.iconImage.gameObject, this.OnClickInfo);
        }

        /// <summary>
        /// When a template exists for the id, the cell shows its name, star color and icon, plus
        /// the first two skill sprites. The icon is greyed when IsContainEquips is false. When no
        /// template exists, the cell shows only the background.
        /// </summary>
        public void SetData(int equipId)
        {
            avatarItemTemplate = ItemManager.Singleton.GetAvatarItemTemplate(equipId);
            if (avatarItemTemplate != null)
            {
                nameLabel.Text = avatarItemTemplate.Name;
                nameLabel.Color = ColorType.GetColorByStar(avatarItemTemplate.Star);
                bgSprite.gameObject.SetActive(false);
                iconImage.gameObject.SetActive(true);
                bool isContain = FashionManager.Singleton.IsContainEquips(equipId);
                iconImage.Source = ResourcePath.GetFashion(avatarItemTemplate.CardId);
                StyleManager.Singleton.SetObjectGray(iconImage.gameObject, !isContain);
                skill1Sprite.gameObject.SetActive(true);
                skill2Sprite.gameObject.SetActive(true);
            }
            else
            {
                nameLabel.Text = string.Empty;
                bgSprite.gameObject.SetActive(true);
                iconImage.gameObject.SetActive(false);
                skill1Sprite.gameObject.SetActive(false);
                skill2Sprite.gameObject.SetActive(false);
            }
        }

        private void OnClickInfo(object sender, System.EventArgs e)
        {
            // Passes the template from the last SetData call, which is null when that call found
            // no template.
            WindowManager.ToggleView(WindowType.WINDOW_FASHION_DETAIL, this.avatarItemTemplate);
        }
    }

    internal class UIAttrAddItem : ListItem
    {
        private AttrItem attrItem1;
        private AttrItem attrItem2;

        private AvatarSuitTemplate avatarSuitTemplate;

        public UIAttrAddItem()
        {
            Load("Fashion/AttrAddItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            attrItem1 = new AttrItem(FindChild("Attr1").gameObject);
            attrItem2 = new AttrItem(FindChild("Attr2").gameObject);
        }

        protected override void OnData()
        {
            base.OnData();
            avatarSuitTemplate = Data as AvatarSuitTemplate;
            // Both cells are hidden first. The first two dictionary entries, in enumeration order,
            // then fill cells 1 and 2. Later entries are counted but not shown, and an empty
            // dictionary leaves both cells hidden.
            Dictionary<string, string> attrDict = FashionManager.Singleton.GetSuitAttrDict(avatarSuitTemplate);
            int i = 0;
            attrItem1.IsActive = false;
            attrItem2.IsActive = false;
            foreach (KeyValuePair<string, string> kvp in attrDict)
            {
                if (i == 0)
                {
                    this.attrItem1.IsActive = true;
                    this.attrItem1.SetData(kvp.Key, kvp.Value);
                }
                else if (i == 1)
                {
                    this.attrItem2.IsActive = true;
                    this.attrItem2.SetData(kvp.Key, kvp.Value);
                }
                i++;
            }
        }
    }
    #endregion
}

/*
 * A picker with three checkboxes for choosing which quality tiers of heroes, equipment or
 * treasures to include in a sale. A caller opens it through the static Select(callback, saleType),
 * which stores both values in static fields and toggles the window. Each checkbox maps its index
 * to a star value of 1 to 3 and asks the matching sale manager whether any item of that star
 * exists. It then either forwards (star, checked) to the callback or unchecks the box and shows a
 * tip. The confirm and close buttons both only hide the window.
 */
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static CSS;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class WindowSelectSaleStar : UIWindow
    {
        /// <summary>
        /// 出售英雄
        /// </summary>
        public const int SALE_HERO = 0;
        /// <summary>
        /// 出售装备
        /// </summary>
        public const int SALE_EQUIP = 1;
        /// <summary>
        /// 出售天书
        /// </summary>
        public const int SALE_TREASURE = 2;

        SelectBox selectBox0;
        SelectBox selectBox1;
        SelectBox selectBox2;
        UIPlus tipLabel0;
        UIPlus tipLabel1;
        UIPlus tipLabel2;
        /// <summary>
        /// Static so the static Select entry point can set them before the window instance shows;
        /// they keep the last caller's values until Select is called again.
        /// </summary>
        private static Action<int, bool> SelectQuality;
        private static int SaleType = 0;
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            selectBox0 = FindChildComponent<SelectBox>("SelectBox0");
            selectBox1 = FindChildComponent<SelectBox>("SelectBox1");
            selectBox2 = FindChildComponent<SelectBox>("SelectBox2");
            tipLabel0 = FindChildComponentByPath<UIPlus>("SelectBox0/Label_Star");
            tipLabel1 = FindChildComponentByPath<UIPlus>("SelectBox1/Label_Star");
            tipLabel2 = FindChildComponentByPath<UIPlus>("SelectBox2/Label_Star");
            selectBox0.IsSelect = false;
            selectBox1.IsSelect = false;
            selectBox2.IsSelect = false;
            selectBox0.OnChange = OnSelect1;
            selectBox1.OnChange = OnSelect2;
            selectBox2.OnChange = OnSelect3;

            SimpleButton sureBtn = FindChildComponent<SimpleButton>("SimpleButton_Ok");
            sureBtn.Label = Lang.GetValue(MoudleName.common, "confirm");
            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddMouseClickEvent(sureBtn.gameObject, OnClose);
        }

        protected override void OnShow()
        {
            // Every opening starts with all three boxes unchecked, whatever was ticked last time.
            selectBox0.IsSelect = false;
            selectBox1.IsSelect = false;
            selectBox2.IsSelect = false;
            // All three sale types share the same white, green and blue labels; a SaleType outside
            // 0 to 2 leaves the labels untouched.
            switch (SaleType)
            {
                case SALE_HERO:
                case SALE_EQUIP:
                case SALE_TREASURE:
                    tipLabel0.Text = Lang.GetValue(MoudleName.sale, "qualityWhite");
                    tipLabel1.Text = Lang.GetValue(MoudleName.sale, "qualityGreen");
                    tipLabel2.Text = Lang.GetValue(MoudleName.sale, "qualityBlue");
                    tipLabel0.Color = Styles.STYLE_WHITE_Label;
                    tipLabel1.Color = Styles.STYLE_GREEN_Label;
                    tipLabel2.Color = Styles.STYLE_BLUE_Label;
                    break;
            }
        }

        private void OnSelect1(int obj)
        {
            Select(0, selectBox0);
        }

        private void OnSelect2(int obj)
        {
            Select(1, selectBox1);
        }

        private void OnSelect3(int obj)
        {
            Select(2, selectBox2);
        }

        /// <summary>
        /// Example: box 2 with SALE_EQUIP gives star 3. If EquipSaleManager reports no star-3
        /// equipment, a tip bubble appears and the box is forced back to unchecked. An unknown
        /// SaleType leaves isHave false, so the box is unchecked with no tip.
        /// </summary>
        private void Select(int boxIndex , SelectBox selectBox)
        {
            bool isHave = false;
            int star = 0;
            switch (SaleType)
            {
                case SALE_HERO:
                    star = 1 + boxIndex;
                    isHave = HeroSaleManager.Singleton.IsHaveHeroByStar(star);
                    if (!isHave)
                    {
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.sale, "noHaveHero"));
                    }
                    break;
                case SALE_EQUIP:
                    star = 1 + boxIndex;
                    isHave = EquipSaleManager.Singleton.IsHaveEquipByStar(star);
                    if (!isHave)
                    {
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.sale, "noHaveEquip"));
                    }
                    break;
                case SALE_TREASURE:
                    star = 1 + boxIndex;
                    isHave = TreasureSaleManager.Singleton.IsHaveTreasureByStar(star);
                    if (!isHave)
                    {
                        TipManager.Instance.Bubble(Lang.GetValue(MoudleName.sale, "noHaveTreasure"));
                    }
                    break;
            }
            if (isHave)
            {
                // Passes the box's new state, so unchecking an available tier sends (star, false)
                // and the caller can drop that tier.
                SelectQuality(star, selectBox.IsSelect);
            }
            else
            {
                selectBox.IsSelect = false;
            }
        }
        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Entry point for callers: opening the window any other way leaves SelectQuality null or
        /// holding a previous caller's callback, and SaleType unchanged.
        /// </summary>
        public static void Select(Action<int, bool> OnSelectQuality, int saleType)
        {
            SelectQuality = OnSelectQuality;
            SaleType = saleType;
            WindowManager.ToggleView(Constant.WindowType.WINDOW_SELECT_SALE_STAR);
        }
    }
}

/*
 * A read-only catalogue of awakening items grouped by star. At init it buckets every
 * AwakeItemTemplate from ItemManager by Star, then binds seven fixed scene rows, UIWakeCheckItem1
 * to UIWakeCheckItem7, to stars 1 to 7 and hides rows that have no items. Each row creates one
 * UIChildCheckItem per template under its grid and sizes its background from the number of grid
 * lines; clicking a child opens the item info window. The grouping runs once in OnInitComponents,
 * so later shows reuse the same rows.
 */
namespace Assets.Scripts.Game.Moudles.Bag
{
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game.Config;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Template.item;
    using Assets.Scripts.Game.Widget;
    using System;
    using System.Collections.Generic;
    using Assets.Scripts.Game.UI;
    using UnityEngine;

    class WindowWakeItemCheck : UIWindow
    {
        private UIScrollView scrollView;
        private UITable table;
        private SimpleButton okBtn;

        private List<UIWakeCheckItem> checkItewmList;


        public WindowWakeItemCheck()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            UILabel titleLabel = FindChildComponent<UILabel>("Label_Title");
            titleLabel.text = Lang.GetValue(MoudleName.bag, "wakeItemCheck");

            scrollView = FindChildComponent<UIScrollView>("ScrollView");
            table = FindChildComponent<UITable>("UITable");
            okBtn = FindChildComponent<SimpleButton>("SimpleButton_Ok");
            okBtn.Label = Lang.GetValue(MoudleName.common, "btnClose");

            // Grouping by star gives each row only its own star's templates, in the order the
            // manager's list holds them.
            Dictionary<int, List<AwakeItemTemplate>> awakeDic = new Dictionary<int, List<AwakeItemTemplate>>();
            List<AwakeItemTemplate> list = ItemManager.Singleton.GetAwakeItemList;
            foreach (AwakeItemTemplate template in list)
            {
                if (!awakeDic.ContainsKey(template.Star))
                {
                    awakeDic[template.Star] = new List<AwakeItemTemplate>();
                }
                awakeDic[template.Star].Add(template);
            }
            checkItewmList = new List<UIWakeCheckItem>();
            // Only stars 1 to 7 get a row; templates with any other star are grouped but never
            // shown.
            for (int i = 0, length = 7; i < length; i++)
            {
                // The row index i maps to child name UIWakeCheckItem(i+1) and to star i+1.
                UIWakeCheckItem item = new UIWakeCheckItem(FindChild("UIWakeCheckItem"+(i+1)));
                checkItewmList.Add(item);
                int key = i + 1;
                if (awakeDic.ContainsKey(key))
                {
                    item.IsActive = true;
                    item.SetData(key,awakeDic[key]);
                }
                else
                {
                    item.IsActive = false;
                }
            }
            // Rows change active state and height above, so the table is asked to lay them out
            // again and the scroll view is moved back to its start.
            table.repositionNow = true;
            scrollView.ResetPosition();

            AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddMouseClickEvent(okBtn.gameObject, OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The scroll position is reset on every show because the rows persist between shows.
            scrollView.ResetPosition();
        }

        void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }

    /// <summary>
    /// A catalogue row wrapping an existing scene object: a star title, a grid of item children and
    /// a background sized to fit them.
    /// </summary>
    class UIWakeCheckItem:UIView
    {
        private UILabel itemTitleLabel;
        private UIGrid grid;
        private UISprite bgSprite;
        private List<UIChildCheckItem> items;

        /// <summary>
        /// Setting ViewRoot is what ties this view to the given scene object instead of loading a
        /// prefab.
        /// </summary>
        public UIWakeCheckItem(GameObject obj)
        {
            this.ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            itemTitleLabel = FindChildComponent<UILabel>("Label_ItemTitle");
            bgSprite = FindChildComponent<UISprite>("Bg");
            grid = FindChildComponent<UIGrid>("Grid");
            items = new List<UIChildCheckItem>();
        }

        /// <summary>
        /// Each call creates new child views under the grid and appends them to items; nothing is
        /// removed first.
        /// </summary>
        internal void SetData(int star,List<AwakeItemTemplate> list)
        {
            itemTitleLabel.text = ColorType.GetColorTextByStar(star);
            foreach (var item in list)
            {
                UIChildCheckItem child = new UIChildCheckItem();
                child.Show(grid.transform);
                child.SetData(item);
                items.Add(child);
            }
            // The background grows with the number of grid lines: 5 items with maxPerLine 4 give
            // CeilToInt(5/4) = 2 lines, so 145 × 2 + 50 = 340; the float casts stop the division
            // from truncating.
            bgSprite.height = 145 * Mathf.CeilToInt((float)list.Count / (float)grid.maxPerLine) + 50;
        }

        public void Reposition()
        {
            grid.Reposition();
        }
    }

    /// <summary>
    /// One clickable catalogue entry that loads its own prefab and shows an awakening item's icon,
    /// star-coloured name and star frame.
    /// </summary>
    class UIChildCheckItem : UIView
    {
        private UISprite bgSprite;
        private UIPlus nameLbl;
        private Image iconImage;
        private AwakeItemTemplate awakeItemTemplate;

        public UIChildCheckItem()
        {
            Load("Bag/UICheckItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            nameLbl = FindChildComponent<UIPlus>("Name");
            iconImage = FindChildComponent<Image>("Icon");
            bgSprite = FindChildComponent<UISprite>("Frame");
            // The click handler sits on the root, so the whole entry responds to clicks.
            AddMouseClickEvent(ViewRoot, OnItemClicked);
        }

        public void SetData(AwakeItemTemplate awakeItemTemplate)
        {
            this.awakeItemTemplate = awakeItemTemplate;
            iconImage.Source = ResourcePath.GetItemImage(awakeItemTemplate.IconId.ToString());
            nameLbl.Text = awakeItemTemplate.Name;
            nameLbl.Color = ColorType.GetColorByStar(awakeItemTemplate.Star);
            bgSprite.spriteName = ColorType.GetFrameByStar(awakeItemTemplate.Star);
        }

        void OnItemClicked(object sender, EventArgs e)
        {
            // Opens the item info window for this template with the fixed extra arguments 1, 0L
            // and 0.
            WindowWakeItemInfo.ShowInfo(awakeItemTemplate, 1, 0L, 0);
        }
    }
}

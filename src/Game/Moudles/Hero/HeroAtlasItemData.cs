/*
 * Shows one atlas group per hero star. UIHeroAtlasItem takes a HeroAtlasItemData, sets a title
 * from its star, and fills a grid with UIHeroAtlasHeadItem icons: lit for templates found in
 * PlayerModelLocator's templateIds, grayed for the rest. Head items are pooled in heroItems and
 * reused across SetData calls, and surplus ones are hidden. After filling, it repositions the grid
 * and the parent UITable and resets the grandparent UIScrollView, so the view must sit inside that
 * hierarchy. Clicking a head opens the hero detail for that template.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Hero
{
    public class HeroAtlasItemData
    {
        /// <summary>
        /// Template ids shown in this group, in display order; a null list makes SetData do
        /// nothing.
        /// </summary>
        public List<int> TempIds;
        public int Star;
    }

    public class UIHeroAtlasItem : UIView
    {
        private UILabel colorHeroLbl;
        private UIGrid grid;
        private UISprite outerBg;
        private UILabel progressLabel;
        private UILabel countLabel;
        /// <summary>
        /// Pool of head items; index i shows TempIds[i], and entries past the current count stay in
        /// the pool, hidden.
        /// </summary>
        private readonly List<UIHeroAtlasHeadItem> heroItems = new List<UIHeroAtlasHeadItem>();

        public UIHeroAtlasItem(Transform parent)
        {
            // The loaded prefab is moved under parent once loading calls back.
            Load("Hero/UIheroAtlasItem", delegate (GameObject o) { GameUtils.MoveToParent(parent, o.transform); });
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            colorHeroLbl = FindChildComponent<UILabel>("TitleLbl");
            countLabel = FindChildComponent<UILabel>("LabelCountTitle");
            countLabel.text = Lang.GetValue(MoudleName.atlas, "amount") + ":";
            grid = FindChildComponent<UIGrid>("Grid");
            outerBg = ViewRoot.GetComponent<UISprite>();
            progressLabel = FindChildComponent<UILabel>("LabelNum");
        }

        /// <summary>
        /// Null data or a null id list returns before anything changes, so the previous contents
        /// stay on screen.
        /// </summary>
        public void SetData(HeroAtlasItemData data)
        {
            if (data == null || data.TempIds == null)
            {
                return;
            }

            //英雄的颜色
            int star = data.Star;
            colorHeroLbl.text = HeroManager.Singleton.GetHeroColorName(star);

            int itemCount = heroItems.Count;

            List<int> tempIds = data.TempIds;
            int count = tempIds.Count;

            int hasHeroCount = 0;

            if (count == 0)
            {
                ViewRoot.SetActive(false);
            }

            for (int i = 0; i < count; i++)
            {
                int tempId = tempIds[i];

                UIHeroAtlasHeadItem item;
                // Reuse a pooled item at this index if there is one; otherwise create one, attach
                // it under the grid and add it to the pool, so the pool only grows.
                if (i < itemCount)
                {
                    item = heroItems[i];
                    item.IsActive = true;
                }
                else
                {
                    item = new UIHeroAtlasHeadItem();
                    GameUtils.MoveToParent(grid.transform, item.ViewRoot.transform);
                    heroItems.Add(item);
                }

                // An icon counts as owned when the player's template id list contains it; e.g. ids
                // [11, 12, 13] with 11 and 13 owned give hasHeroCount 2.
                item.IsEnabled = PlayerModelLocator.Singleton.templateIds.Contains(tempId);
                if (item.IsEnabled) hasHeroCount++;

                item.SetData(tempId, item.IsEnabled);
            }

            // Hide leftovers from an earlier, longer list; e.g. 8 pooled items and 5 ids hide
            // indexes 5 to 7.
            if (count < itemCount)
                for (int i = count; i < itemCount; i++)
                {
                    UIHeroAtlasHeadItem item = heroItems[i];
                    item.IsActive = false;
                }

            // Layout runs from the inside out: the grid, then the parent UITable, then a reset of
            // the grandparent UIScrollView. If the parent lacks a UITable or the grandparent a
            // UIScrollView, GetComponent returns null and these calls throw.
            grid.repositionNow = true;
            grid.Reposition();

            //刷新两个UITable
            ViewRoot.transform.parent.GetComponent<UITable>().repositionNow = true;
            ViewRoot.transform.parent.GetComponent<UITable>().Reposition();

            ViewRoot.transform.parent.parent.GetComponent<UIScrollView>().ResetPosition();

            // When every template is owned, including 0 of 0, the fraction is wrapped in an NGUI
            // color tag closed by [-]; 3 of 5 prints a plain "3/5". Next the background height
            // becomes cellHeight times the row count plus 70; e.g. 7 ids, maxPerLine 5 and
            // cellHeight 100 give 2 rows and a height of 270.
            if (hasHeroCount == count)
            {
                progressLabel.text = "[12ff00]" + hasHeroCount + "/" + count + "[-]";
            }
            else
            {
                progressLabel.text = hasHeroCount + "/" + count;
            }
            //调整背景的大小
            outerBg.height = (int)(grid.cellHeight * Mathf.CeilToInt(count / (float)grid.maxPerLine)) + 70;
        }
    }

    /// <summary>
    /// Wraps a UIHeroHeadItem and takes its root as this view's ViewRoot, then adds a
    /// BtnColorGrayControl to that root for the owned or unowned look.
    /// </summary>
    public class UIHeroAtlasHeadItem : UIView
    {
        private readonly UIHeroHeadItem heroHead;
        private BtnColorGrayControl btnColorGrayControl;
        private bool isEnabled;

        public UIHeroAtlasHeadItem()
        {
            heroHead = new UIHeroHeadItem();
            ViewRoot = heroHead.ViewRoot;
        }

        /// <summary>
        /// The setter writes through to the gray control, which exists only after OnInitComponents
        /// has added it.
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                btnColorGrayControl.IsEnabled = value;
            }
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            btnColorGrayControl = ViewRoot.AddComponent<BtnColorGrayControl>();

            btnColorGrayControl.DisableCollider = false;

            heroHead.OnHeroHeadClicked += OnClickHeaded;
        }

        /// <summary>
        /// Passes null hero data, because the atlas knows only the template id.
        /// </summary>
        private void OnClickHeaded(int tempId)
        {
            HeroDetailManager.Singleton.OpenHeroDetail(null, tempId, 0, false);
        }

        /// <summary>
        /// The flag sets only the head's name color; the gray state comes from IsEnabled, which is
        /// set separately.
        /// </summary>
        public void SetData(int tempId, bool isEnabled)
        {
            heroHead.SetData(tempId, isEnabled);
        }
    }

}

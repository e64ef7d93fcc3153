/*
 * Hosts three upgrade tabs, level up, refine and star up, as separate content objects shown under
 * this view's root. OnChange keeps only the selected tab's content active and passes it the
 * current item and template. SetData takes a 1-based tab index and enables each tab button
 * according to function-open checks. If leveling is locked it falls back to the refine tab, and it
 * hides the whole view when the requested tab is locked. Clicks on the tab backgrounds go through
 * SwitchMenu, which either selects an enabled tab or reports why a disabled one cannot open.
 */
namespace Assets.Scripts.Game.Moudles.Equipment
{
    using Assets.Scripts.Core.World.UI;
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Template.item;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;
    using System;
    using UnityEngine;

    internal class ContentDetailUpgrade : UIWindow
    {
        private ToggleGroup menuGroup;
        private ContentEquipLevelUp levelUpContent;
        private ContentEquipRefineUp refineContent;
        private ContentEquipStarUp starContent;
        private CommonItemData itemData;
        private EquipItemTemplate itemTemplate;
        private SimpleButton[] btns;

        public ContentDetailUpgrade(GameObject obj)
        {
            base.ViewRoot = obj;
        }

        private void AddUI(string uiname, int index)
        {
            // The lambda captures this call's index, so each registered name selects its own tab
            // when triggered through UIModelLocator.
            UIModelLocator.Singleton.AddUI(uiname, new UIPointObject(this.btns[index], (o, e) => this.menuGroup.SelectIndex = index, 0f, false, null, false, false));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (this.levelUpContent != null)
            {
                this.levelUpContent.Destroy();
            }
            if (this.refineContent != null)
            {
                this.refineContent.Destroy();
            }
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.menuGroup = this.FindChildComponent<ToggleGroup>("MenuGroup");
            this.menuGroup.OnChange += new Action(this.OnChange);
            // The buttons are taken in hierarchy order, and the code uses index 0 as level, 1 as
            // refine and 2 as star up.
            this.btns = this.menuGroup.GetComponentsInChildren<SimpleButton>();
            this.btns[0].Label = UI.Lang.GetValue(MoudleName.equipWindow, "btnLevelUp");
            this.btns[1].Label = UI.Lang.GetValue(MoudleName.equipWindow, "btnRefine");
            this.btns[2].Label = UI.Lang.GetValue(MoudleName.equipWindow, "btnStarUp");
            // When function 0x3f is closed by service, the star button is hidden and the grid is
            // told to reposition so the remaining buttons close the gap.
            this.btns[2].gameObject.SetActive(!FuncOpenManager.Instance.IsCloseFuncByService(0x3f));
            UIGrid grid = this.menuGroup.GetComponent<UIGrid>();
            if (grid)
            {
                grid.repositionNow = true;
            }
            this.levelUpContent = new ContentEquipLevelUp();
            this.refineContent = new ContentEquipRefineUp();
            this.starContent = new ContentEquipStarUp();
            // All three contents are shown under the same root; OnChange then deactivates every
            // one except the selected content.
            this.levelUpContent.Show(base.ViewRoot.transform, null, null, null);
            this.refineContent.Show(base.ViewRoot.transform, null, null, null);
            this.starContent.Show(base.ViewRoot.transform, null, null, null);
            AddChildMouseClickEvent("Background1", delegate (object o, EventArgs e) {
                this.SwitchMenu(0);
            });
            AddChildMouseClickEvent("Background2", delegate (object o, EventArgs e) {
                this.SwitchMenu(1);
            });
            AddChildMouseClickEvent("Background3", delegate (object o, EventArgs e) {
                this.SwitchMenu(2);
            });
            // Only the level and refine tabs get UIModelLocator names; the star tab is not
            // registered.
            this.AddUI("btn_equiptablevel", 0);
            this.AddUI("btn_equiptabrefine", 1);
        }

        private void OnChange()
        {
            // Everything is deactivated first, so at most one content is ever active. SelectIndex
            // plus one maps 0 to 2 onto cases 1 to 3; any other index leaves all three hidden.
            this.levelUpContent.IsActive = false;
            this.refineContent.IsActive = false;
            this.starContent.IsActive = false;
            switch ((this.menuGroup.SelectIndex + 1))
            {
                case 1:
                    this.levelUpContent.IsActive = true;
                    this.levelUpContent.SetData(this.itemData, this.itemTemplate);
                    break;

                case 2:
                    this.refineContent.IsActive = true;
                    this.refineContent.SetData(this.itemData, this.itemTemplate);
                    break;

                case 3:
                    this.starContent.IsActive = true;
                    this.starContent.SetData(this.itemData, this.itemTemplate);
                    break;
            }
        }

        /// <summary>
        /// The index is 1-based. For example, index 1 with leveling locked becomes 2; if refine is
        /// also locked, the whole view is hidden and returns before the star button's enabled state
        /// is updated.
        /// </summary>
        public void SetData(CommonItemData itemData, EquipItemTemplate itemTemplate, int index)
        {
            this.itemData = itemData;
            this.itemTemplate = itemTemplate;
            ToggleButton button = this.menuGroup.AllItems[0];
            button.isEnabled = FuncOpenManager.Instance.IsFuncOpen(0x29);
            if ((index == 1) && !button.isEnabled)
            {
                index = 2;
            }
            button = this.menuGroup.AllItems[1];
            button.isEnabled = FuncOpenManager.Instance.IsFuncOpen(14);
            if ((index == 2) && !button.isEnabled)
            {
                base.IsActive = false;
            }
            else
            {
                button = this.menuGroup.AllItems[2];
                button.isEnabled = (FuncOpenManager.Instance.IsFuncOpen(0x3f) && EquipManager.Singleton.CheckEquipStar(itemTemplate)) && !FuncOpenManager.Instance.IsCloseFuncByService(0x3f);
                if ((index == 3) && !button.isEnabled)
                {
                    base.IsActive = false;
                }
                else
                {
                    int selectIndex = index - 1;
                    // When the tab is already selected, OnChange is called directly so the content
                    // still receives the new item and template.
                    if (this.menuGroup.SelectIndex == selectIndex)
                    {
                        this.OnChange();
                    }
                    else
                    {
                        this.menuGroup.SelectIndex = selectIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Takes a 0-based index, unlike SetData. A disabled tab is never selected here: leveling
        /// and refine report through CheckFun. The star tab shows a "canntStarUp" bubble when the
        /// template cannot star up at all, and otherwise calls CheckFun for function 0x3f.
        /// </summary>
        private void SwitchMenu(int index)
        {
            ToggleButton button = this.menuGroup.AllItems[index];
            if (!button.isEnabled)
            {
                switch (index)
                {
                    case 0:
                        FuncOpenManager.Instance.CheckFun(0x29);
                        break;

                    case 1:
                        FuncOpenManager.Instance.CheckFun(14);
                        break;

                    case 2:
                        if (!EquipManager.Singleton.CheckEquipStar(this.itemTemplate))
                        {
                            BubbleManager.Instance.ShowBubble(UI.Lang.GetValue(MoudleName.equipWindow, "canntStarUp"));
                        }
                        else
                        {
                            FuncOpenManager.Instance.CheckFun(0x3f);
                        }
                        break;
                }
            }
            else
            {
                this.menuGroup.SelectIndex = index;
            }
        }
    }
}

/*
 * Hosts the hero detail tabs for level-up, training, breakthrough, destiny and awakening, and lets
 * the player step through other eligible heroes with arrow buttons. SetData enables or greys each
 * tab for the current hero, moves a disabled choice forward to the next tab, then selects it in
 * the ToggleGroup. OnSelectMenu builds each tab's panel on first use and passes it the shared
 * heroData and heroTemplate. CheckList rebuilds the sorted hero list the arrows walk, and OnLast
 * and OnNext feed a neighbour from it back into SetData and charInfo. OnInitComponents must run
 * before SetData, since it finds menuGroup and the arrow sprites.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using UnityEngine;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.Hero;

namespace Assets.Scripts.Game.Moudles.Hero
{
    /// <summary>
    /// 英雄详细界面 能量升级
    /// </summary>
    class HeroDetailUpgradeEnergy : UIWindow
    {
        /// <summary>
        /// 所有菜单集合
        /// </summary>
        private ToggleGroup menuGroup;
        /// <summary>
        /// Tab panels are created lazily in OnSelectMenu on first selection, so any of them may
        /// still be null; OnDestroy destroys only those that exist.
        /// </summary>
        private HeroDetailLevelUp levelUp;
        private HeroDetailBreak breakUp;
        private HeroDetailTrain trainUp;
        private HeroDetailDestiny destinyUp;
        private HeroDetailWakeUp wakeUp;
        /// <summary>
        /// Hero and template shown by this window and by whichever tab panel is active; both are
        /// replaced by SetData.
        /// </summary>
        private HeroData heroData;
        private HeroTemplate heroTemplate;
        /// <summary>
        /// Buttons in menu order, so index 0 to 4 matches selectIndex 1 to 5 minus one.
        /// </summary>
        private SimpleButton[] btns;
        /// <summary>
        /// 当前选中菜单的索引：1.等级提升 2.训练 3.突破 4.命运 5.觉醒
        /// </summary>
        public int selectIndex = 2;
        /// <summary>
        /// Position of the shown hero in upheroDataList; CheckList sets it to the list's count when
        /// the hero is not in the list.
        /// </summary>
        private int currentIndex; // 当前英雄在列表中的索引
        private UISprite leftIcon;
        private UISprite rightIcon;
        /// <summary>
        /// Heroes the arrows move through, rebuilt by CheckList each time a tab is selected.
        /// </summary>
        private List<HeroData> upheroDataList;
        /// <summary>
        /// Must be assigned from outside before arrow navigation, because ShowHereData calls it
        /// directly.
        /// </summary>
        public HeroDetailCharInfo charInfo;

        public HeroDetailUpgradeEnergy(GameObject obj)
        {
            // Only the root object is stored here; child lookups happen later in OnInitComponents.
            this.ViewRoot = obj;
        }

        /// <summary>
        /// 初始化组件及事件监听
        /// </summary>
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            menuGroup = FindChildComponent<ToggleGroup>("MenuGroup");
            // The group's OnChange drives OnSelectMenu, so any change of the group's index
            // rebuilds the active tab.
            menuGroup.OnChange += OnSelectMenu;
            btns = menuGroup.GetComponentsInChildren<SimpleButton>();
            // Label order has to follow the tab order used by selectIndex and by the AllItems
            // indices in SetData.
            btns[0].Label = Lang.GetValue(MoudleName.heroWindow, "btnLevelUp");
            btns[1].Label = Lang.GetValue(MoudleName.heroWindow, "btnTrain");
            btns[2].Label = Lang.GetValue(MoudleName.heroWindow, "btnBreak");
            btns[3].Label = Lang.GetValue(MoudleName.heroWindow, "btnDestiny");
            btns[4].Label = Lang.GetValue(MoudleName.heroWindow, "btnWakeUp");
            var grid = menuGroup.GetComponent<UIGrid>();
            // Asks the grid to lay the buttons out again after the labels have changed.
            grid.repositionNow = true;

            // Clicks pass a 1-based tab number, which SwitchMenu converts to the group's 0-based
            // index.
            AddChildMouseClickEvent("Background1", (object o, EventArgs e) => { SwitchMenu(1); });
            AddChildMouseClickEvent("Background2", (object o, EventArgs e) => { SwitchMenu(2); });
            AddChildMouseClickEvent("Background3", (object o, EventArgs e) => { SwitchMenu(3); });
            AddChildMouseClickEvent("Background4", (object o, EventArgs e) => { SwitchMenu(4); });
            AddChildMouseClickEvent("Background5", (object o, EventArgs e) => { SwitchMenu(5); });

            // Registers the first three tab buttons under these names; the registered callback
            // selects the tab by setting the group index.
            AddUI("btn_tablevel", 0);
            AddUI("btn_tabtrain", 1);
            AddUI("btn_tabimprove", 2);

            leftIcon = FindChildComponent<UISprite>("LeftArrow");
            rightIcon = FindChildComponent<UISprite>("RightArrow");
            UIView.AddMouseClickEvent(leftIcon.gameObject, OnLast);
            UIView.AddMouseClickEvent(rightIcon.gameObject, OnNext);

            // Arrows start hidden; CheckList decides whether they show once a tab has been
            // selected.
            leftIcon.gameObject.SetActive(false);
            rightIcon.gameObject.SetActive(false);

            // Paired with the UnSubscribe in OnDestroy so the handler is released with the window.
            NotificationManager.Instance.Subscribe("GC_HERO_STRENGTH_SUCC", GC_HERO_STRENGTH_SUCC);
        }

        private void AddUI(string uiname, int index)
        {
            // The pointer is placed 40 units below the button, and its callback selects the given
            // 0-based tab.
            UIPointObject uo = new UIPointObject(btns[index], (o, e) => { menuGroup.SelectIndex = index; });
            uo.offset = new Vector3(0f, -40f, 0f);
            UIModelLocator.Singleton.AddUI(uiname, uo);
        }
        /// <summary>
        /// 销毁，相当于析构函数
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Each panel is destroyed only if it was ever built.
            if (levelUp != null)
            {
                levelUp.Destroy();
            }
            if (breakUp != null)
            {
                breakUp.Destroy();
            }
            if (trainUp != null)
            {
                trainUp.Destroy();
            }
            if (destinyUp != null)
            {
                destinyUp.Destroy();
            }
            if (wakeUp != null)
            {
                wakeUp.Destroy();
            }
            NotificationManager.Instance.UnSubscribe("GC_HERO_STRENGTH_SUCC", GC_HERO_STRENGTH_SUCC);
        }

        private void GC_HERO_STRENGTH_SUCC(MessageObject eb)
        {
            // MsgValue is read as an object array whose first element is the hero's uuid as a
            // long.
            object[] valueArray = (object[])eb.MsgValue;
            long uuid = (long)valueArray[0];
            // Only the wake tab (item 4) is refreshed, and only when the message concerns the hero
            // currently shown.
            if (uuid == this.heroData.uuid)
            {
                ToggleButton btn = menuGroup.AllItems[4];
                btn.isEnabled = HeroManager.Singleton.IsCanWake(heroData);
                StyleManager.Singleton.SetObjectGray(btn.gameObject, !btn.isEnabled);
            }
        }

        /// <summary>
        /// 更新信息接口
        /// </summary>
        public void SetData(HeroData heroData, HeroTemplate heroTemplate)
        {

            this.heroData = heroData;
            this.heroTemplate = heroTemplate;

            // Each tab is enabled from a HeroManager check. When the selected tab turns out to be
            // disabled, selectIndex moves to the next one, and the checks cascade. Example:
            // selectIndex 1 with level-up and training disabled but breakthrough enabled ends at
            // 3.
            ToggleButton btn = menuGroup.AllItems[0];
            btn.isEnabled = HeroManager.Singleton.IsCanLevelUp(heroData);
            if (selectIndex == 1 && !btn.isEnabled) selectIndex = 2;
            StyleManager.Singleton.SetObjectGray(btn.gameObject, !btn.isEnabled);

            btn = menuGroup.AllItems[1];
            btn.isEnabled = HeroManager.Singleton.IsCanTrain(heroData);
            if (selectIndex == 2 && !btn.isEnabled) selectIndex = 3;
            StyleManager.Singleton.SetObjectGray(btn.gameObject, !btn.isEnabled);

            btn = menuGroup.AllItems[2];
            btn.isEnabled = HeroManager.Singleton.IsCanBreak(heroData);
            if (selectIndex == 3 && !btn.isEnabled) selectIndex = 4;
            StyleManager.Singleton.SetObjectGray(btn.gameObject, !btn.isEnabled);

            btn = menuGroup.AllItems[3];
            btn.isEnabled = HeroManager.Singleton.IsCanDestiny(heroData);
            if (selectIndex == 4 && !btn.isEnabled) selectIndex = 5;
            StyleManager.Singleton.SetObjectGray(btn.gameObject, !btn.isEnabled);

            // The wake tab has no fallback, so selectIndex 5 stays 5 even if that tab is disabled.
            btn = menuGroup.AllItems[4];
            btn.isEnabled = HeroManager.Singleton.IsCanWake(heroData);
            StyleManager.Singleton.SetObjectGray(btn.gameObject, !btn.isEnabled);

            // While the window is hidden, the 1-based selectIndex is kept and no tab is selected.
            if (!IsActive) return;
            // Converts to the group's 0-based index. OnSelectMenu is called directly when the
            // group already has that index; otherwise the assignment goes through OnChange, which
            // was wired to OnSelectMenu.
            selectIndex -= 1;
            if (menuGroup.SelectIndex == selectIndex)
                OnSelectMenu();
            else
                menuGroup.SelectIndex = selectIndex;
        }

        private void SwitchMenu(int index)
        {
            // index is 1-based, so tab 1 is AllItems[0].
            ToggleButton btn = menuGroup.AllItems[index - 1];
            // A disabled tab is never selected; it only runs the function-open check for its
            // feature. Tab 1 does nothing.
            if (!btn.isEnabled)
            {
                switch (index)
                {
                    case 1:
                    default:
                        break;
                    case 2:
                        FuncOpenManager.Instance.CheckFun(FuncType.HeroTrain);
                        break;
                    case 3:
                        FuncOpenManager.Instance.CheckFun(FuncType.CharacterThrough);
                        break;
                    case 5:
                        bool isOpen = FuncOpenManager.Instance.CheckFun(FuncType.HeroAwake);
                        // When the awakening feature is open, the bubble explains why this hero
                        // still cannot awaken: it shows the required level if the template allows
                        // awakening, and otherwise says the hero cannot awaken.
                        if (isOpen)
                        {
                            if (heroTemplate.CanAwake)
                            {
                                HeroConfigTemplate heroConfigTemplate = HeroManager.Singleton.GetHeroConfigTemplate;
                                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.heroWindow, "wakeOpenLevel", heroConfigTemplate.AwakeStartLevel));
                            }
                            else
                            {
                                BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.heroWindow, "heroCantWake"));
                            }
                        }
                        break;
                    case 4:
                        FuncOpenManager.Instance.CheckFun(FuncType.HeroFate);
                        break;
                }
            }
            else
            {
                switch (index)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 5:
                        // Tabs 1, 2, 3 and 5 are selected only through the CheckOutFate callback,
                        // while the destiny tab (4) is selected immediately.
                        HeroDetailManager.Singleton.CheckOutFate(() =>
                        {
                            menuGroup.SelectIndex = index - 1;
                        });
                        break;
                    case 4:
                        menuGroup.SelectIndex = index - 1;
                        break;
                }
            }
        }

        private void OnSelectMenu()
        {
            // Turns the group's 0-based index back into the 1-based tab number and records it in
            // HeroDetailManager.
            selectIndex = menuGroup.SelectIndex + 1;
            HeroDetailManager.Singleton.currentMenuId = selectIndex;
            // Existing panels are shown or hidden so that only the chosen tab's panel is active.
            if (levelUp != null) levelUp.IsActive = selectIndex == 1;
            if (trainUp != null) trainUp.IsActive = selectIndex == 2;
            if (breakUp != null) breakUp.IsActive = selectIndex == 3;
            if (destinyUp != null) destinyUp.IsActive = selectIndex == 4;
            if (wakeUp != null) wakeUp.IsActive = selectIndex == 5;
            switch (selectIndex)
            {
                case 1:
                    // An existing panel just gets fresh data. A new panel is shown under ViewRoot
                    // and given data in its Init callback, which reads heroData and heroTemplate
                    // when the callback runs.
                    if (levelUp != null)
                    {
                        levelUp.SetData(heroData, heroTemplate);
                    }
                    else
                    {
                        levelUp = new HeroDetailLevelUp();
                        levelUp.Init((GameObject obj) =>
                        {
                            levelUp.Show(ViewRoot.transform, null, null, null);
                            levelUp.SetData(heroData, heroTemplate);
                        });
                    }
                    break;
                case 2:
                    if (trainUp != null)
                    {
                        trainUp.SetData(heroData, heroTemplate);
                    }
                    else
                    {
                        trainUp = new HeroDetailTrain();
                        trainUp.Init((GameObject obj) =>
                        {
                            trainUp.Show(ViewRoot.transform, null, null, null);
                            trainUp.SetData(heroData, heroTemplate);
                        });
                    }
                    break;
                case 3:
                    if (breakUp != null)
                    {
                        breakUp.SetData(heroData, heroTemplate);
                    }
                    else
                    {
                        breakUp = new HeroDetailBreak();
                        breakUp.Init((GameObject obj) =>
                        {
                            breakUp.Show(ViewRoot.transform, null, null, null);
                            breakUp.SetData(heroData, heroTemplate);
                        });
                    }
                    break;
                case 4:
                    if (destinyUp != null)
                    {
                        destinyUp.SetData(heroData, heroTemplate);
                    }
                    else
                    {
                        destinyUp = new HeroDetailDestiny();
                        destinyUp.Init((GameObject obj) =>
                        {
                            destinyUp.Show(ViewRoot.transform, null, null, null);
                            destinyUp.SetData(heroData, heroTemplate);
                        });
                    }
                    break;
                case 5:
                    if (wakeUp != null)
                    {
                        wakeUp.SetData(heroData, heroTemplate);
                    }
                    else
                    {
                        wakeUp = new HeroDetailWakeUp();
                        wakeUp.Init((GameObject obj) =>
                        {
                            wakeUp.Show(ViewRoot.transform, null, null, null);
                            wakeUp.SetData(heroData, heroTemplate);
                        });
                    }
                    break;
            }
            // The arrow list depends on the selected tab, so it is rebuilt after every selection.
            CheckList();
        }

        private void CheckList()
        {
            // Arrows are offered only for a hero in the formation who is not a partner; otherwise
            // both are hidden and the list is left as it was.
            if (!HeroManager.Singleton.IsFarmation(heroData) || HeroManager.Singleton.IsPartner(heroData))
            {
                leftIcon.gameObject.SetActive(false);
                rightIcon.gameObject.SetActive(false);
                return;
            }
            List<HeroData> heros = PlayerModelLocator.Singleton.heros;
            upheroDataList = new List<HeroData>();
            foreach (HeroData item in heros)
            {
                // Keeps formation heroes that are not partners and that can upgrade on the current
                // tab.
                if (HeroManager.Singleton.IsFarmation(item) &&
                    !HeroManager.Singleton.IsPartner(item) &&
                    HeroManager.Singleton.IsCanUpgrade(item, selectIndex))
                {
                    upheroDataList.Add(item);
                }
            }
            upheroDataList.Sort(HeroCompare);
            // Linear search for the shown hero. If it is absent, index ends equal to Count, which
            // hides the right arrow and shows the left one when the list is not empty.
            int index = 0;
            foreach (HeroData item in upheroDataList)
            {
                if (item.uuid == heroData.uuid)
                {
                    break;
                }
                index++;
            }
            currentIndex = index;
            // Example: in a list of 3 with the hero at position 1, both arrows show; at position
            // 2, only the left arrow shows.
            leftIcon.gameObject.SetActive(currentIndex > 0);
            rightIcon.gameObject.SetActive(currentIndex < upheroDataList.Count - 1);
        }

        private void OnLast(object sender, EventArgs e)
        {
            // Pressing at the first hero clamps back to 0 and changes nothing.
            currentIndex = currentIndex - 1;
            if (currentIndex < 0)
            {
                currentIndex = 0;
                return;
            }
            // Direction 1 is passed for moving back and -1 for moving forward, for charInfo's
            // move.
            ShowHereData(currentIndex, 1);
        }

        private void OnNext(object sender, EventArgs e)
        {
            currentIndex = currentIndex + 1;
            // Pressing at the last hero clamps to the last index and changes nothing.
            if (currentIndex > upheroDataList.Count - 1)
            {
                currentIndex = upheroDataList.Count - 1;
                return;
            }
            ShowHereData(currentIndex, -1);
        }

        /// <summary>
        /// The parameters shadow the currentIndex and heroData fields. SetData stores the chosen
        /// hero in the field, and its tab selection runs CheckList, which recomputes currentIndex
        /// from the fresh list.
        /// </summary>
        private void ShowHereData(int currentIndex, int dirction = -1)
        {
            leftIcon.gameObject.SetActive(currentIndex > 0);
            rightIcon.gameObject.SetActive(currentIndex < upheroDataList.Count - 1);
            HeroData heroData = upheroDataList[currentIndex];
            // The template is looked up by the hero's templateId before SetData, which needs both.
            heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroData.templateId);
            SetData(heroData, heroTemplate);
            charInfo.SetData(heroData, heroTemplate);
            charInfo.movePosition(dirction);

            // Records the newly shown hero in HeroDetailManager so it follows arrow navigation.
            HeroDetailManager.Singleton.currentHeroData = heroData;
        }

        /// <summary>
        /// Comparison used by CheckList to sort upheroDataList by the hero's team position
        /// property.
        /// </summary>
        private int HeroCompare(HeroData left, HeroData right)
        {
            var leftTalentPoint = HeroManager.Singleton.GetHeroProperty(left, Constant.RoleProperties.HERO_TEAM_POSITION); // 阵位
            var rightTalentPoint = HeroManager.Singleton.GetHeroProperty(right, Constant.RoleProperties.HERO_TEAM_POSITION);

            // Heroes are sorted by team position, lowest first, and a value of -1 always sorts
            // after every real value. Example: positions 5, -1 and 2 come out as 2, 5, -1. Two
            // heroes with -1 compare as equal.
            if (leftTalentPoint != -1 && (leftTalentPoint < rightTalentPoint || rightTalentPoint == -1))
            {
                return -1;
            }
            if (rightTalentPoint != -1 && (leftTalentPoint > rightTalentPoint || leftTalentPoint == -1))
            {
                return 1;
            }
            return 0;
        }
    }
}

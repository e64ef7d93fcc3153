/*
 * Picker window for choosing refine or reborn material, with a tab group over three panels:
 * heroes, equipment and treasure items. OnData maps the requested refine type onto the tabs the
 * current operation allows and selects that tab. OnSelectMenu then clears all panels, stores the
 * tab as RefineManager.CurState and fills only the matching panel. ContentHero lists candidate
 * heroes, keeps a selected/max counter in step with change notifications and, on confirm, saves
 * the temporary selection and closes the window. Hiding clears every panel and resets the tab
 * selection.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Guide;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Object = System.Object;

namespace Assets.Scripts.Game.Moudles.Refine
{
    public class WindowAddRefineItem : UIWindow
    {
        // 菜单
        private ToggleGroup menuGroup;
        private ContentHero contentHero;
        private ContentEquip contentEquip;
        private ContentItem contentItem;

        // 按钮

        private SimpleButton simpleButtonHero;
        private SimpleButton simpleButtonEquip;
        private SimpleButton simpleButtonItem;

        private ContentRefine.RefineType refineType;
        /// <summary>
        /// Gates the RefineManager.ResetData call inside Clear; it starts true, and OnData sets it
        /// to true again on every show.
        /// </summary>
        private bool isClearTempData = true;

        public WindowAddRefineItem()
        {
         
        }


        protected override void OnInitComponents()
        {


            IsRenderUIByOnShow = true;
            IsDisableRenderUIByOnHide = true;

            AddChildMouseClickEvent("IconButton_Close", OnClickClose);
            menuGroup = FindChildComponent<ToggleGroup>("MenuGroup");
            // Tab changes go to OnSelectMenu, which is where panels get filled. The panel objects
            // are built here from their child roots, so they exist before any tab is chosen.
            menuGroup.OnChange += OnSelectMenu;
            simpleButtonHero = FindChildComponent<SimpleButton>("SimpleButton_0");
            simpleButtonEquip = FindChildComponent<SimpleButton>("SimpleButton_1");
            simpleButtonItem = FindChildComponent<SimpleButton>("SimpleButton_2");
            contentHero = new ContentHero(FindChild("Content_Hero"));
            contentEquip= new ContentEquip(FindChild("Content_Equip"));
            contentItem= new ContentItem(FindChild("Content_Item"));
        }

        /// <summary>
        /// This window creates the three panels, so it destroys them here after the base teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            contentHero.Destroy();
            contentEquip.Destroy();
            contentItem.Destroy();
        }

        private void OnClickClose(object sender, System.EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Closing clears the panels, and the manager's temporary data through Clear, then resets
        /// the tab selection so the next show starts from a fresh selection.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            Clear();
            menuGroup.ResetSelectIndex();
        }

        protected override void OnData()
        {
            base.OnData();
            refineType = (ContentRefine.RefineType) Data;
            // 这个isclear在set 菜单的时候会调用一次 第二次进入界面关闭材料的可视状态 
            // (因为第二次进来 本身是未设置isclear的 因为之前界面关闭的时候也没有调用hide方法)
            // 所以约定 在界面显示的时候先restat一下 (这次界面打开 也被main类间接调用了hide方法 ,在非refine状态下 用set 菜单派发点击事件,此时isclear=false )
            isClearTempData = false; 
            // 成功之后清除数据的情况下 isclear=true ,此时下次第一次进入强化界面 本身之前就没有执行hide，并且上一次的hide数据已经经过 isclear 已经没有了
            isClearTempData = true;
            switch (RefineManager.Singleton.CurOperationState)
            {
                // In Refine mode the second tab is equipment and the third is hidden, so a
                // treasure request becomes Hero. Reborn is the mirror image: the equipment tab is
                // hidden and an Equip request becomes Hero.
                case WindowRefine.OperationType.Refine:
                    this.simpleButtonEquip.IsActive = true;
                    this.simpleButtonItem.IsActive = false;
                    simpleButtonHero.Label = Lang.GetValue(MoudleName.refine, "refineTitle1");
                    simpleButtonEquip.Label = Lang.GetValue(MoudleName.refine, "refineTitle2");
                    if (refineType == ContentRefine.RefineType.TreasureItem)
                    {
                        refineType = ContentRefine.RefineType.Hero;
                    }
                    break;
                case WindowRefine.OperationType.Reborn:
                    this.simpleButtonEquip.IsActive = false;
                    this.simpleButtonItem.IsActive = true;
                    simpleButtonHero.Label = Lang.GetValue(MoudleName.refine, "rebornTitle1");
                    simpleButtonItem.Label = Lang.GetValue(MoudleName.refine, "rebornTitle2");
                    if (refineType == ContentRefine.RefineType.Equip)
                    {
                        refineType = ContentRefine.RefineType.Hero;
                    }
                    break;
            }

            // The enum value is used directly as the tab index, and OnSelectMenu converts the
            // index back to the enum. RefineType values must therefore follow the tab order: hero
            // 0, equip 1, item 2.
            menuGroup.SelectIndex = (short)this.refineType;
        }

        private void OnSelectMenu()
        {
            Clear();
            // CurState is set before the panel is filled, so later RefineManager calls and
            // UIUseItem slots see the type of the visible tab.
            RefineManager.Singleton.CurState = (ContentRefine.RefineType) System.Enum.ToObject(typeof(ContentRefine.RefineType), menuGroup.SelectIndex) ;
            if (menuGroup.SelectIndex == 0)
            {
                contentHero.IsActive = true;
                contentEquip.IsActive = false;
                contentItem.IsActive = false;
                contentHero.SetData();
            }
            else if (menuGroup.SelectIndex == 1)
            {
                contentHero.IsActive = false;
                contentEquip.IsActive = true;
                contentItem.IsActive = false;
                contentEquip.SetData();
            }
            else if (menuGroup.SelectIndex == 2)
            {
                contentHero.IsActive = false;
                contentEquip.IsActive = false;
                contentItem.IsActive = true;

                contentItem.SetData();
            }
        }

        /// <summary>
        /// Clears each panel's list; for ContentHero this also removes its change subscription.
        /// </summary>
        public override void Clear()
        {
            contentHero.Clear();
            contentEquip.Clear();
            contentItem.Clear();
            if (isClearTempData)
            {
                RefineManager.Singleton.ResetData();
            }
        }


    }

    class ContentHero : UIWindow
    {
        private UIList heroList;
        private UILabel heroCountLabel;

        public ContentHero(GameObject obj)
        {
            ViewRoot = obj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            heroList = FindChildComponent<UIList>("HeroList");
            heroList.Initialize<UIRefineSelHeroItem>(5);
            heroCountLabel = FindChildComponent<UILabel>("Label_HeroCount");
            SimpleButton button = FindChildComponent<SimpleButton>("OkButton");
            button.Label = Lang.GetValue(MoudleName.common, "confirm");
            AddMouseClickEvent(button.gameObject, OnSubmitButton);
       

            // The confirm button is also registered for guide pointing under
            // "btn_refineselectcommit", with the same submit handler.
            UIModelLocator.Singleton.AddUI("btn_refineselectcommit", new UIPointObject(button, OnSubmitButton, 0f));
        }

        /// <summary>
        /// The save, hide and "REFINE_SELECTED" broadcast run only inside the callback given to
        /// CheckPurpleHero, so nothing is saved unless that check invokes it. The window is hidden
        /// before the broadcast.
        /// </summary>
        private void OnSubmitButton(object sender, EventArgs e)
        {
            RefineManager.Singleton.CheckPurpleHero(()=>
            {
                RefineManager.Singleton.SaveHeroListFromTemp();
                WindowManager.HideWindow(Constant.WindowType.WINDOW_ADD_REFINE_ITEM, false, false);
                NotificationManager.Instance.Notify("REFINE_SELECTED");
            });
        }

        /// <summary>
        /// Subscribes on each call, and Clear unsubscribes; OnSelectMenu calls Clear before
        /// SetData. Refine mode lists GetAllRefineHeros(true) and registers a guide target, while
        /// Reborn lists GetAllRebornHeros. Refresh runs at the end so the counter is right before
        /// any change event.
        /// </summary>
        public void SetData()
        {
            // register notification
            NotificationManager.Instance.Subscribe("REFINE_SELECT_HERO_CHANGE", Refresh);
            switch (RefineManager.Singleton.CurOperationState)
            {
                case WindowRefine.OperationType.Refine:
                    List<HeroData> refineHeros = HeroManager.Singleton.GetAllRefineHeros(true);
                    heroList.SetDataProvider(refineHeros,true,true);
                    UIModelLocator.Singleton.AddUI("btn_refineselecthero", new UIPointObject(heroList.gameObject, null,0,false, (o =>
                    {
                        // The guide passes a hero template id. The first hero with that template
                        // moves to the front and the list is rebound. With four heroes and a match
                        // at index 2, that hero moves to index 0. With no match, the loop ends at
                        // 4, which is clamped to 3, so the last hero moves.
                        int templateId = (int) o;
                        int index = 0;
                        foreach (var herodata in refineHeros)
                        {
                            if (herodata.templateId == templateId) break;
                            index ++;
                        }
                        index = index >=refineHeros.Count?refineHeros.Count-1:index;
                        var item = refineHeros[index];
                        refineHeros.RemoveAt(index);
                        refineHeros.Insert(0,item);
                        heroList.SetDataProvider(refineHeros, true, true);
                        // The current guide step is read as a PointStep to reuse its tip.
                        // TopManager.HideTop runs before a new step pointing at
                        // "btn_refineselecthero0" executes.
                        var stem = GuideManager.Singleton.currentStep as PointStep;
                        TopManager.Instance.HideTop(1, false);
                        PointStep newStem = new PointStep("btn_refineselecthero" + 0, 2, stem.tip, true, true);
                        newStem.Execute();

                    })));
                    break;
                case WindowRefine.OperationType.Reborn:
                    heroList.SetDataProvider(HeroManager.Singleton.GetAllRebornHeros(), true, true);
                    break;
            }
            Refresh(null);
        }
     
        /// <summary>
        /// Shows the temporary selection size over the maximum; 3 selected with a maximum of 5
        /// reads "3/5". The message argument is not read, which lets SetData call it with null.
        /// </summary>
        private void  Refresh(MessageObject  eb)
        {
            heroCountLabel.text = RefineManager.Singleton.SelectTempHeroList.Count.ToString() + "/" + RefineManager.Singleton.GetMaxSelectCount() ;
        }

        /// <summary>
        /// Empties the list, resets the counter to zero over the maximum, and removes the
        /// subscription made by SetData.
        /// </summary>
        public override void Clear()
        {
            heroList.ClearAllItem();
            heroCountLabel.text = "0/" + RefineManager.Singleton.GetMaxSelectCount();
            // unregister notification
            NotificationManager.Instance.UnSubscribe("REFINE_SELECT_HERO_CHANGE", Refresh);
        }

      
    }
}

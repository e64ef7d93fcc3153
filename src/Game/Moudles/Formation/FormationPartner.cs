/*
 * Drives the partner section of the formation screen: a table of partner heads plus one of two
 * lower views, the fate list (fatterTable) or the ZhuWei layer. The active view is kept in
 * PlayerModelLocator.Singleton.isYuanFen. OnSwitch flips it, and TeamChangeHeroSuccHandler
 * re-applies it. Several hero-change notifications funnel into HeroPropertiesChangedHandler, which
 * finds the changed hero's slot among the ZhuWei uuids and refreshes that view. SetData fills the
 * head table and always shows the fate view.
 */
using Assets.Scripts.Game.Constant;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.awake;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Formation
{
    public class FormationPartner : UIWindow
    {
        /// <summary>
        /// Created last in OnInitComponents with this window and told to watch function id 64, the
        /// same id SetData checks before showing the switch button.
        /// </summary>
        private UIFuncOpenView funcOpenView;
        private UIPartnerTable partnerTable;
        private UIFatterTable fatterTable;
        private UILabel yuanfenLabel;
        private ZhuWeiInfo zhuWeiInfo;

        private SimpleButton simpleButtonSwitch;

        private GameObject zhuWeiGO;
        private GameObject yuanfenScrollViewGO;

        public FormationPartner(GameObject go)
        {
            ViewRoot = go;
        }

        protected override void OnInitComponents()
        {
            partnerTable = new UIPartnerTable(FindChild("Layer-Gays"));
            fatterTable = new UIFatterTable(FindChild("ChildTable"));
            yuanfenLabel = FindChildComponent<UILabel>("YuanFenValue");
            yuanfenLabel.text = Lang.GetValue(MoudleName.formation, "yuanfenLabel");
            zhuWeiGO = FindChild("Layer-ZhuWei");
            yuanfenScrollViewGO = FindChildComponent<UIPanel>("YuanfenScrollView").gameObject;
            zhuWeiInfo = new ZhuWeiInfo(zhuWeiGO);
            simpleButtonSwitch = FindChildComponent<SimpleButton>("SimpleButton_Switch");
            AddMouseClickEvent(simpleButtonSwitch.gameObject, OnSwitch);

            NotificationManager.Instance.Subscribe(NotificationType.GC_TEAM_CHANGE_HERO_SUCC, TeamChangeHeroSuccHandler);
            NotificationManager.Instance.Subscribe(NotificationType.GC_TRAIN_HERO_INFO, GC_TRAIN_HERO_INFO);
            NotificationManager.Instance.Subscribe(NotificationType.GC_HERO_IMPROVE_SUCC, GC_HERO_IMPROVE_SUCC);
            NotificationManager.Instance.Subscribe(NotificationType.GC_HERO_FATE_INFO, GC_HERO_FATE_INFO);
            NotificationManager.Instance.Subscribe(NotificationType.GC_HERO_AWAKE_INFO, GC_HERO_AWAKE_INFO);
            NotificationManager.Instance.Subscribe(NotificationType.GC_HERO_STRENGTH_SUCC, GC_HERO_STRENGTH_SUCC);

            funcOpenView = new UIFuncOpenView(this); 
            funcOpenView.StartMoniterFuncOpen(new List<int> { 64 });
        }

        private void GC_HERO_STRENGTH_SUCC(MessageObject eb)
        {
            if (eb == null)
            {
                return;
            }
            // These notifications carry an object array whose first element is the hero uuid as a
            // boxed long. A non-positive uuid is ignored.
            var objs = (object[])eb.MsgValue;
            var uuid = (long)objs[0];
            if (uuid > 0L)
            {
                HeroPropertiesChangedHandler(uuid);
            } 
        }

        private void GC_HERO_AWAKE_INFO(MessageObject eb)
        {
            if (eb == null)
            {
                return;
            }

            var objs = (object[])eb.MsgValue;
            var uuid = (long)objs[0];
            if (uuid > 0L)
            {
                HeroPropertiesChangedHandler(uuid);
            }
        }
        private void GC_HERO_FATE_INFO(MessageObject eb)
        {
            if (eb == null)
            {
                return;
            }
            var objs = (object[])eb.MsgValue;
            var uuid = (long)objs[0];
            if (uuid > 0L)
            {
                HeroPropertiesChangedHandler(uuid);
            }
        }

        private void HeroPropertiesChangedHandler(long uuid)
        {
            var teamHeroUuids = PlayerModelLocator.Singleton.teamHeroUuids;
            // Takes entries 6 to 11 of the team uuid list as the six ZhuWei slots. The list must
            // have at least twelve entries, or GetRange throws.
            var heroUuids = teamHeroUuids.GetRange(6, 6);
            var index = 0;
            foreach (var heroUuid in heroUuids)
            {
                // The index stops at the matching slot, and a uuid not found in the first five
                // slots ends at 5. For example, a uuid at list entry 8 gives index 2, and an
                // unknown uuid gives 5.
                if (heroUuid == uuid || index == 5)
                {
                    break;
                }
                index++;
            }
            // Refreshes the slot buttons for that index and then recomputes the total attributes.
            zhuWeiInfo.RefreshNumBtnsStatus(index);
            zhuWeiInfo.TotalAttr();
        }


        private void GC_HERO_IMPROVE_SUCC(MessageObject eb)
        {
            if (eb == null)
            {
                return;
            }
            // Unlike the other handlers, this one reads MsgValue itself as the uuid, not an array
            // element.
            var uuid = (long)eb.MsgValue;
            if (uuid > 0L)
            {
                HeroPropertiesChangedHandler(uuid);
            }
        }

        private void GC_TRAIN_HERO_INFO(MessageObject eb)
        {
            if (eb == null)
            {
                return;
            }
            var objs = (object[])eb.MsgValue;
            var uuid = (long)objs[0];
            if (uuid > 0L)
            {
                HeroPropertiesChangedHandler(uuid);
            }
        }

        /// <summary>
        /// Re-applies the current isYuanFen view without changing it, refreshing whichever side is
        /// shown after a team change.
        /// </summary>
        private void TeamChangeHeroSuccHandler(MessageObject eb)
        {
            if (eb == null)
            {
                return;
            }
            // When isYuanFen is true the ZhuWei layer is visible, and the button is labelled with
            // the key of the view it switches back to.
            if (PlayerModelLocator.Singleton.isYuanFen)
            {
                simpleButtonSwitch.Label = Lang.GetValue(MoudleName.formation, "yuanfenLabel");
                yuanfenScrollViewGO.SetActive(false);
                zhuWeiGO.SetActive(true);
                zhuWeiInfo.RefreshZhuWei();
            }
            else
            {
                simpleButtonSwitch.Label = Lang.GetValue(MoudleName.formation, "zhuWeiLabel");
                yuanfenScrollViewGO.SetActive(true);
                fatterTable.RefreshFatters();
                zhuWeiGO.SetActive(false);
            }
        }

        /// <summary>
        /// Flips isYuanFen and applies the matching view. The two branches mirror
        /// TeamChangeHeroSuccHandler, so a change to one layout should be copied to the other.
        /// </summary>
        private void OnSwitch(object sender, EventArgs e)
        {
            if (!PlayerModelLocator.Singleton.isYuanFen)
            {
                PlayerModelLocator.Singleton.isYuanFen = true;
                simpleButtonSwitch.Label = Lang.GetValue(MoudleName.formation, "yuanfenLabel");
                yuanfenScrollViewGO.SetActive(false);
                zhuWeiGO.SetActive(true);
                zhuWeiInfo.RefreshZhuWei();
            }
            else
            {
                PlayerModelLocator.Singleton.isYuanFen = false;
                simpleButtonSwitch.Label = Lang.GetValue(MoudleName.formation, "zhuWeiLabel");
                yuanfenScrollViewGO.SetActive(true);
                fatterTable.RefreshFatters();
                zhuWeiGO.SetActive(false);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            partnerTable.Destroy();
            zhuWeiInfo.Destroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_TRAIN_HERO_INFO, GC_TRAIN_HERO_INFO);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_TEAM_CHANGE_HERO_SUCC, TeamChangeHeroSuccHandler);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_HERO_IMPROVE_SUCC, GC_HERO_IMPROVE_SUCC);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_HERO_FATE_INFO, GC_HERO_FATE_INFO);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_HERO_AWAKE_INFO, GC_HERO_AWAKE_INFO);
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_HERO_STRENGTH_SUCC, GC_HERO_STRENGTH_SUCC);
        }


        /// <summary>
        /// Wraps each HeroData as a head item with its name shown and hands the list to the partner
        /// table. It then shows the fate view and refreshes it.
        /// </summary>
        public void SetData(List<HeroData> datas)
        {
            var open = FuncOpenManager.Instance.IsFuncOpen(64);
            var serviceOpen = !FuncOpenManager.Instance.IsCloseFuncByService(64);
            // The switch appears only when function 64 is open for the player and not closed by
            // the service.
            simpleButtonSwitch.IsActive = open && serviceOpen;

            simpleButtonSwitch.Label = Lang.GetValue(MoudleName.formation, "zhuWeiLabel");
            var headItemDatas =
               datas.Select(data => new HeadItem.HeadItemData { HeroData = data, ShowName = true }).ToList();
            partnerTable.SetData(headItemDatas);
            yuanfenScrollViewGO.SetActive(true);
            fatterTable.RefreshFatters();
            zhuWeiGO.gameObject.SetActive(false);
        }
    }
}

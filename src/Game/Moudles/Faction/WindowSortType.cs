/*
 * Lets the player pick one of four sort orders for the guild application list and confirm it.
 * WindowSortType builds one SortItem per child named SortType0 to SortType3, and each item reports
 * its clicks back through OnSelectSortTypeCallBack, which keeps exactly one item highlighted. On
 * show, the last confirmed choice is read from GuildModelLocator.Singleton.ApplySortType.
 * Confirming broadcasts the chosen index as GC_GUILD_APPLYLIST_SORT and writes it back to the
 * model, while cancel or close only hides the window.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class WindowSortType: UIWindow
    {
        private SimpleButton BtnCancel;

        private SimpleButton BtnSure;

        private readonly List<SortItem> typeList = new List<SortItem>();

        /// <summary>
        /// Index of the highlighted sort order, 0 to 3; it is written to the model only in OnSure.
        /// </summary>
        private int SelectedIndex;

        /// <summary>
        /// Must match the child objects SortType0 to SortType3 and the four cases handled by
        /// SortItem.SetData.
        /// </summary>
        private int SortTypeCount = 4;

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            BtnCancel = FindChildComponent<SimpleButton>("BtnCancel");
            BtnSure = FindChildComponent<SimpleButton>("BtnSure");

            for (int i = 0; i < SortTypeCount; i++)
            {
                // Each item gets its own index and the shared callback, so clicking SortType2
                // calls OnSelectSortTypeCallBack(2).
                var item = new SortItem(FindChild("SortType" + i), i, OnSelectSortTypeCallBack);
                item.SetData(i);
                typeList.Add(item);
            }

            BtnCancel.Label = Lang.GetValue(MoudleName.common, "cancel");
            BtnSure.Label = Lang.GetValue(MoudleName.common, "confirm");

            AddMouseClickEvent(BtnCancel.gameObject, OnCancel);
            AddMouseClickEvent(BtnSure.gameObject, OnSure);
            AddChildMouseClickEvent("Close", OnClose);
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Resetting from the model here discards any choice the player made and then cancelled
            // or closed without confirming.
            SelectedIndex = GuildModelLocator.Singleton.ApplySortType;
            OnSelectSortTypeCallBack(SelectedIndex);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Radio-style selection: the clicked index is stored and every item is told whether it is
        /// that one, so the previous highlight is cleared.
        /// </summary>
        private void OnSelectSortTypeCallBack(int index)
        {
            SelectedIndex = index;
            for (int i = 0; i < SortTypeCount; i++)
            {
                if (i == index)
                {
                    typeList[i].OnSelected(true);
                }
                else
                {
                    typeList[i].OnSelected(false);
                }
            }
        }

        private void OnSure(object sender, EventArgs e)
        {
            // Listeners receive the index before the model is updated.
            NotificationManager.Instance.Notify("GC_GUILD_APPLYLIST_SORT", SelectedIndex);
            GuildModelLocator.Singleton.ApplySortType = SelectedIndex;
            Hide();
        }

        private void OnCancel(object sender, EventArgs e)
        {
            Hide();
        }

        private void OnClose(object sender, EventArgs e)
        {
            Hide();
        }
    }

    /// <summary>
    /// One clickable row in the sort list; it shows a title and a selection sprite and reports its
    /// fixed index when clicked.
    /// </summary>
    public class SortItem: UIView
    {
        private UISprite selectSprite;

        private UILabel titleLabel;

        private int Index;

        private Action<int> SelectedCallBack;

        public SortItem(GameObject parent, int index, Action<int> selectCallBack)
        {
            ViewRoot = parent;
            Index = index;
            SelectedCallBack = selectCallBack;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            selectSprite = FindChildComponent<UISprite>("SelectSprite");
            titleLabel = FindChildComponent<UILabel>("SortTitle");

            // Rows start unhighlighted; the owning window decides which one is selected.
            selectSprite.gameObject.SetActive(false);
            AddChildMouseClickEvent(ViewRoot.name, OnSelectItem);
        }

        /// <summary>
        /// Only 0 to 3 set a title; any other value leaves the label as it was.
        /// </summary>
        public void SetData(int type)
        {
            switch (type)
            {
                case 0:
                    titleLabel.text = Lang.GetValue(MoudleName.faction, "sortByTime");
                    break;
                case 1:
                    titleLabel.text = Lang.GetValue(MoudleName.faction, "sortByLevel");
                    break;
                case 2:
                    titleLabel.text = Lang.GetValue(MoudleName.faction, "sortByFight");
                    break;
                case 3:
                    titleLabel.text = Lang.GetValue(MoudleName.faction, "sortByRank");
                    break;
            }
        }

        private void OnSelectItem(object sender, EventArgs e)
        {
            SelectedCallBack(Index);
        }

        public void OnSelected(bool active)
        {
            selectSprite.gameObject.SetActive(active);
        }
    }
}

/*
 * Keeps one selected ToggleButton among the grouped buttons under this object. Refresh collects
 * them, and each added button is deselected and subscribed, so becoming selected makes it the
 * group's selection. mSelectIndex indexes the items list, with -1 meaning nothing is selected; the
 * SelectIndex setter deselects the previous item, selects the new one and raises OnChange.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
    public class ToggleGroup : MonoBehaviour
    {
        private readonly List<ToggleButton> items = new List<ToggleButton>();

        private int mSelectIndex = -1;

        public event Action OnChange;

        void Awake()
        {
            Refresh();
        }

        public void Refresh()
        {
            mSelectIndex = -1;
            this.items.Clear();
            // Collects ToggleButtons on this object and its children; those with GroupIndex -1 are
            // skipped below.
            ToggleButton[] btns = this.GetComponentsInChildren<ToggleButton>();
            List<ToggleButton> children = new List<ToggleButton>();
            foreach (var item in btns)
            {
                if (item != null)
                {
                    children.Add(item);
                }
            }

            if (children.Count > 0)
            {
                // Ordered by GroupIndex, so the items list and its indices follow that order.
                children.Sort(SortBtns);
                for (int i = 0; i < children.Count; i++)
                {
                    ToggleButton child = children[i];
                    if (child.GroupIndex != -1)
                    {
                        AddItem(child);
                    }
                }
            }
        }

        private int SortBtns(ToggleButton left, ToggleButton right)
        {
            return left.GroupIndex.CompareTo(right.GroupIndex);
        }

        public List<ToggleButton> AllItems
        {
            get { return this.items; }
        }

        public void AddItem(ToggleButton item)
        {
            this.items.Add(item);
            // Deselecting before subscribing keeps this reset from reaching OnItemChange.
            item.IsSelected = false;
            item.OnChange += OnItemChange;
        }

        public void RemoveItem(ToggleButton item)
        {
            int index = this.items.IndexOf(item);
            if (index < 0)
            {
                return;
            }

            this.items.RemoveAt(index);
            item.OnChange -= OnItemChange;

            // Example with items A, B, C and B selected: removing A shifts the index from 1 to 0;
            // removing B itself selects C, which has moved into index 1.
            if (index < this.mSelectIndex)
            {
                this.mSelectIndex--;
            }
            else if (index == this.mSelectIndex && index < items.Count)
            {
                this.mSelectIndex = -1;
                this.SelectIndex = index;
            }

            // If the selected item went past the new end, selection moves to the new last item. A
            // removal in front of the selection shifts the index down with it.
            if (this.mSelectIndex >= items.Count)
            {
                if (items.Count == 0)
                {
                    this.mSelectIndex = -1;
                }
                else
                {
                    this.SelectIndex = items.Count - 1;
                }
            }
        }

        /// <summary>
        /// Unsubscribes every item but leaves each button's IsSelected as it was, and raises no
        /// OnChange.
        /// </summary>
        public void RemoveAllItems()
        {
            var count = this.items.Count;
            for (var i = 0; i < count; i++)
            {
                var item = this.items[i];
                item.OnChange -= OnItemChange;
            }
            this.items.Clear();
            this.mSelectIndex = -1;
        }

        public ToggleButton SelectItem
        {
            // An item not in the list gives -1, which the setter clamps to index 0 unless nothing
            // is selected yet, in which case nothing changes.
            set { this.SelectIndex = this.items.IndexOf(value); }
            // Reading requires a selection: with mSelectIndex at -1 the list indexer throws.
            get { return this.items[this.mSelectIndex]; }
        }

        public int SelectIndex
        {
            set
            {
                if (this.mSelectIndex != value)
                {
                    if (this.mSelectIndex != -1 && this.mSelectIndex < this.items.Count)
                    {
                        this.items[this.mSelectIndex].IsSelected = false;
                    }

                    // Clamps into the list, e.g. 7 with three items becomes 2; with an empty list
                    // it clamps to 0 and the indexer two lines below throws.
                    value = Mathf.Clamp(value, 0, this.items.Count != 0 ? this.items.Count - 1 : 0);

                    // The index is stored before the item is selected, so the item's OnChange
                    // loops back through OnItemChange to this setter and stops at the equality
                    // check.
                    this.mSelectIndex = value;
                    this.items[value].IsSelected = true;

                    if (OnChange != null)
                    {
                        OnChange();
                    }
                }
            }
            get
            {
                return this.mSelectIndex;
            }
        }

        private void OnItemChange(ToggleButton item)
        {
            // Deselections are ignored; the group reacts only when an item becomes selected.
            if (item.IsSelected)
            {
                int index = this.items.IndexOf(item);
                this.SelectIndex = index;
            }
        }

        public void ResetSelectIndex()
        {
            // Clears the selection without raising OnChange.
            if (this.mSelectIndex != -1)
            {
                this.items[this.mSelectIndex].IsSelected = false;
            }
            this.mSelectIndex = -1;
        }
    }
}

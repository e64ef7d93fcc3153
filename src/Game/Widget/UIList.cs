/*
 * A scrolling list that reuses a fixed pool of item views. Initialize creates visableSize ListItem
 * views under a UIGrid, and DataProvider binds any number of data objects to them. OnMove is
 * hooked to the panel's clip movement. It moves items that scroll more than half the pool's length
 * from the clip centre to the far side and rebinds them to the next or previous data index,
 * tracked in mxShowIndex. Selection is an index plus the last selected view, and onChange is
 * raised from OnSelectCallBack. Initialize must run before DataProvider, because it sets mPanel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
	public class UIList : MonoBehaviour
	{
		private Action<object> callback;

		private UIPanel mPanel;

		/// <summary>
		/// Captured on the first SetPos and restored on later ones; MoveToIndex and MoveDistance
		/// clamp their targets against it.
		/// </summary>
		private Vector2 mStartPanelPos = Vector2.zero;

		private UIScrollView mScrollview;

		private UIGrid mGrid;

		private ListItem currentItem;

		private ListItem lastItem;

		private List<ListItem> itemList = new List<ListItem>();

		private List<object> data = new List<object>();

		private int pageSize;

		/// <summary>
		/// visableSize is the pool size and pageSize the data count; when they are equal, OnMove,
		/// SetScrollBarSize and the LateUpdate scroll-bar work all return early.
		/// </summary>
		private int visableSize;

		private int selectedIndex;

		/// <summary>
		/// Data index bound to the item farthest along the list; SetItemsValue leaves it at the
		/// last bound index, which is the smaller of pageSize and visableSize minus one.
		/// </summary>
		private int mxShowIndex;

		private bool isFirstMove = true;

		/// <summary>
		/// isResetPos and isCallback are set on each SetDataProvider call; the SelectedIndex setter
		/// turns isCallback back on.
		/// </summary>
		private bool isResetPos = true;

		private bool isCallback = true;

		private Vector2 mStartClipOffset = Vector2.zero;

		public UIScrollView.Movement direction = UIScrollView.Movement.Vertical;

		public int itemWidth = 100;

		public int itemHeight = 50;

		public int maxPerLine = 1;

		public UIScrollBar horizontalScrollBar;

		public UIScrollBar verticalScrollBar;

		public UIScrollView.ShowCondition showScrollBars = UIScrollView.ShowCondition.OnlyIfNeeded;

		/// <summary>
		/// Set when data arrives while the object is inactive; OnEnable then reapplies the stored
		/// data.
		/// </summary>
		private bool isHideState;

		public event Action onChange;

		public event Action onReposition;

		public int SelectedIndex
		{
			get
			{
				return selectedIndex;
			}
			// A value of -1 clears the previous selection. Any other value rebinds the pooled item
			// whose ItemIndex matches, which selects it and may raise onChange. If no pooled item
			// shows that index, only the field changes, and selection applies when an item is
			// later bound to it.
			set
			{
				selectedIndex = value;
				isCallback = true;
				if (selectedIndex != -1)
				{
					UpdateItemData(selectedIndex, null, true);
				}
				else if (lastItem != null)
				{
					lastItem.IsSelected = false;
					lastItem = null;
				}
			}
		}

		public int MoveToIndex
		{
			// Acts only when the content is larger than the panel. For horizontal lists, with
			// start 0, itemWidth 100, 10 items, a panel width of 300 and index 8, the target is
			// -800, clamped to the lowest reachable -700. For vertical lists the index becomes a
			// row by integer division, and the upper bound uses rows rounded up: 7 items at 2 per
			// line give 4 rows.
			set
			{
				if (direction == UIScrollView.Movement.Horizontal)
				{
					if (mScrollview.bounds.size.x > mPanel.width)
					{
						float targetX = mStartPanelPos.x - value * itemWidth;
						float maxX = mStartPanelPos.x;
						float minX = mStartPanelPos.x - data.Count * itemWidth + mPanel.width;
						targetX = Math.Min(targetX, maxX);
						targetX = Math.Max(targetX, minX);
						SpringPanel.Begin(mPanel.gameObject, new Vector3(targetX, 0f), 200f);
					}
				}
				else if (mScrollview.bounds.size.y > mPanel.height)
				{
					float targetY = mStartPanelPos.y + value / maxPerLine * itemHeight;
					float maxY = mStartPanelPos.y + (data.Count + maxPerLine - 1) / maxPerLine * itemHeight - mPanel.height;
					float minY = mStartPanelPos.y;
					targetY = Math.Min(targetY, maxY);
					targetY = Math.Max(targetY, minY);
					SpringPanel.Begin(mPanel.gameObject, new Vector3(0f, targetY), 200f);
				}
			}
		}

		public int MoveDistance
		{
			// Shifts from the current panel position rather than from the start, with the same
			// clamps and a softer spring; a positive value moves toward later items in both
			// directions.
			set
			{
				if (direction == UIScrollView.Movement.Horizontal)
				{
					if (mScrollview.bounds.size.x > mPanel.width)
					{
						float targetX = mPanel.transform.localPosition.x - value;
						float maxX = mStartPanelPos.x;
						float minX = mStartPanelPos.x - data.Count * itemWidth + mPanel.width;
						targetX = Math.Min(targetX, maxX);
						targetX = Math.Max(targetX, minX);
						SpringPanel.Begin(mPanel.gameObject, new Vector3(targetX, 0f), 50f);
					}
				}
				else if (mScrollview.bounds.size.y > mPanel.height)
				{
					float targetY = mPanel.transform.localPosition.y + value;
					float maxY = mStartPanelPos.y + (data.Count + maxPerLine - 1) / maxPerLine * itemHeight - mPanel.height;
					float minY = mStartPanelPos.y;
					targetY = Math.Min(targetY, maxY);
					targetY = Math.Max(targetY, minY);
					SpringPanel.Begin(mPanel.gameObject, new Vector3(0f, targetY), 50f);
				}
			}
		}

		public object SelectedItem
		{
			get
			{
				// Returns null for a negative or out-of-range index or empty data.
				if (selectedIndex >= 0 && data != null && data.Count > 0 && selectedIndex < data.Count)
				{
					return data[selectedIndex];
				}
				return null;
			}
		}

		private void OnEnable()
		{
			if (data != null && isHideState)
			{
				isHideState = false;
				DataProvider = data;
			}
		}

		/// <summary>
		/// Clear destroys any earlier pool first. Each item gets a collider and a UIDragScrollView,
		/// so dragging on an item scrolls the view. A zero size logs and returns before movement
		/// and maxPerLine are adjusted.
		/// </summary>
		public void Initialize<T>(int visableSize) where T : ListItem, new()
		{
			Clear();
			mGrid = GetComponentInChildren<UIGrid>();
			mScrollview = GetComponentInChildren<UIScrollView>();
			mPanel = mScrollview.panel;
			mGrid.cellWidth = itemWidth;
			mGrid.cellHeight = itemHeight;
			mGrid.maxPerLine = maxPerLine;
			mGrid.enabled = false;
			this.visableSize = visableSize;
			if (visableSize == 0)
			{
				UnityEngine.Debug.Log(base.gameObject.name + " list's visableSize is zero!");
				return;
			}
			for (int i = 0; i < visableSize; i++)
			{
				T item = Activator.CreateInstance<T>();
				item.Show(mGrid.transform);
				if (item.gameObject.GetComponent<Collider>() == null)
				{
					NGUITools.AddWidgetCollider(item.gameObject);
				}
				if (item.gameObject.GetComponent<UIDragScrollView>() == null)
				{
					item.gameObject.AddComponent<UIDragScrollView>().scrollView = mScrollview;
				}
				item.IsActive = false;
				itemList.Add(item);
			}
			mScrollview.movement = direction;
			// maxPerLine is forced to 1 when it is zero or the list is horizontal.
			if (maxPerLine == 0)
			{
				maxPerLine = 1;
			}
			if (direction == UIScrollView.Movement.Horizontal)
			{
				maxPerLine = 1;
			}
		}

		public List<object> DataProvider
		{
			get
			{
				return data;
			}
			set
			{
				// Clip-move handling is detached while the items rebind, so recycling cannot run
				// on half-bound items; SetItemsValue or SetPos attaches it again.
				mPanel.onClipMove = null;
				data = value;
				if (!base.gameObject.activeInHierarchy)
				{
					isHideState = true;
					return;
				}
				pageSize = data.Count;
				SetItemsValue();
				// The scroll view's own bars are attached only when the data count equals the pool
				// size; otherwise they are detached and this class sizes and fades them itself in
				// LateUpdate.
				if (pageSize == visableSize)
				{
					mScrollview.horizontalScrollBar = horizontalScrollBar;
					mScrollview.verticalScrollBar = verticalScrollBar;
					mScrollview.showScrollBars = showScrollBars;
				}
				else
				{
					mScrollview.horizontalScrollBar = null;
					mScrollview.verticalScrollBar = null;
				}
				SetScrollBarSize();
			}
		}

		public void SetDataProvider<T>(List<T> sourceData, bool isResetPos = true, bool isCallback = true)
		{
			// Copies the items into a new List<object>, so later changes to sourceData do not
			// reach the list. Pass isResetPos false to keep the scroll position.
			List<object> list = new List<object>();
			List<T>.Enumerator enumerator = sourceData.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					object item = enumerator.Current;
					list.Add(item);
				}
			}
			finally
			{
				((IDisposable)enumerator).Dispose();
			}
			this.isResetPos = isResetPos;
			this.isCallback = isCallback;
			DataProvider = list;
		}

		/// <summary>
		/// Binds the first items to data indices 0 upward and hides the unused ones, detaching
		/// their click handler.
		/// </summary>
		private void SetItemsValue()
		{
			for (int i = 0; i < visableSize; i++)
			{
				if (i < pageSize)
				{
					// Removing before adding keeps exactly one subscription across repeated calls.
					itemList[i].OnClick -= OnSelectCallBack;
					itemList[i].OnClick += OnSelectCallBack;
					SetOneItemValue(itemList[i], i);
					mxShowIndex = i;
				}
				else
				{
					itemList[i].gameObject.SetActive(false);
					itemList[i].OnClick -= OnSelectCallBack;
				}
			}
			// With a reset, SetPos attaches OnMove after its frame waits; without one, OnMove is
			// attached at once.
			if (data.Count > 0 && isResetPos)
			{
				Reposition();
			}
			else
			{
				mPanel.onClipMove = OnMove;
			}
		}

		/// <summary>
		/// Waits a frame before each step, so the grid layout and the scroll reset take effect
		/// before positions are read or restored.
		/// </summary>
		private IEnumerator SetPos()
		{
			yield return new WaitForEndOfFrame();
			mGrid.repositionNow = true;
			yield return new WaitForEndOfFrame();
			mScrollview.ResetPosition();
			yield return new WaitForEndOfFrame();
			mPanel.onClipMove = OnMove;
			if (isFirstMove)
			{
				isFirstMove = false;
				mStartClipOffset = mPanel.clipOffset;
				mStartPanelPos = mPanel.transform.localPosition;
			}
			else
			{
				mPanel.clipOffset = mStartClipOffset;
				mPanel.transform.localPosition = mStartPanelPos;
			}
			if (this.onReposition != null)
			{
				this.onReposition();
			}
		}

		public void Reposition()
		{
			if (!base.gameObject.activeInHierarchy)
			{
				return;
			}
			StartCoroutine(this.SetPos());
		}

		private void SetOneItemValue(ListItem item, int index)
		{
			// An index past the data hides the item. A bound item whose index equals selectedIndex
			// goes through the full selection path, including onChange when isCallback is set.
			if (index >= data.Count)
			{
				item.gameObject.SetActive(false);
				return;
			}
			item.gameObject.SetActive(true);
			if (index >= pageSize)
			{
				item.Data = null;
				return;
			}
			item.ItemIndex = index;
			item.Data = data[index];
			if (index == selectedIndex)
			{
				OnSelectCallBack(item);
			}
			else
			{
				item.IsSelected = false;
			}
		}

		/// <summary>
		/// selectIndex must be within data when itemData is given. Only a pooled item currently
		/// showing selectIndex is updated. With isSelected it is rebound and selected; otherwise
		/// its Data is set directly to itemData, even when that is null.
		/// </summary>
		public void UpdateItemData(int selectIndex, object itemData = null, bool isSelected = true)
		{
			// The same item is not stored again: a store counts as a change to a list a caller may be walking.
			if (itemData != null && !ReferenceEquals(data[selectIndex], itemData))
			{
				data[selectIndex] = itemData;
			}
			using (List<ListItem>.Enumerator enumerator = itemList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ListItem current = enumerator.Current;
					if (current.ItemIndex == selectIndex)
					{
						if (isSelected)
						{
							selectedIndex = selectIndex;
							SetOneItemValue(current, selectIndex);
						}
						else
						{
							current.Data = itemData;
						}
						break;
					}
				}
			}
		}

		private void OnSelectCallBack(object param)
		{
			// Items with null Data are ignored; selecting a new item deselects the previously
			// selected one.
			currentItem = (ListItem)param;
			if (currentItem == null || currentItem.Data == null)
			{
				return;
			}
			currentItem.IsSelected = true;
			if (lastItem != null && currentItem != lastItem)
			{
				lastItem.IsSelected = false;
			}
			lastItem = currentItem;
			selectedIndex = currentItem.ItemIndex;
			if (this.onChange != null && isCallback)
			{
				this.onChange();
			}
		}

		public void Clear()
		{
			// Destroys every pooled item and resets the indices; Initialize is needed again before
			// use.
			data.Clear();
			mxShowIndex = 0;
			selectedIndex = 0;
			for (int i = itemList.Count - 1; i >= 0; i--)
			{
				ListItem listItem = itemList[i];
				itemList.Remove(listItem);
				listItem.Destroy();
			}
		}

		/// <summary>
		/// Calls Clear on each item but keeps the pool and the data.
		/// </summary>
		public void ClearAllItem()
		{
			for (int i = itemList.Count - 1; i >= 0; i--)
			{
				ListItem listItem = itemList[i];
				listItem.Clear();
			}
		}

		public void OnMove(UIPanel panel)
		{
			// Only runs when there are more data than items. halfExtent is half the pool's length
			// along the scroll axis: 10 items, 1 per line and height 50 give 250. Items beyond 250
			// from the clip centre jump 500, the pool's full length.
			if (visableSize == pageSize)
			{
				return;
			}
			int itemSize = (direction == UIScrollView.Movement.Horizontal) ? itemWidth : itemHeight;
			float halfExtent = itemSize * 0.5f * Mathf.FloorToInt(visableSize / maxPerLine);
			// The clip corners are converted to panel-local space; the centre is the midpoint of
			// two opposite corners.
			Vector3[] corners = mPanel.worldCorners;
			for (int i = 0; i < 4; i++)
			{
				Vector3 corner = corners[i];
				corner = mPanel.transform.InverseTransformPoint(corner);
				corners[i] = corner;
			}
			Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
			if (direction == UIScrollView.Movement.Horizontal)
			{
				List<ListItem> items = new List<ListItem>();
				List<ListItem> descendingItems = new List<ListItem>();
				List<ListItem> ascendingItems = new List<ListItem>();
				// side records whether items lie beyond the bounds on the low or high side. Items
				// are then processed from the far end, using an insertion sort built into the
				// descending and ascending lists. This keeps mxShowIndex stepping in the same
				// order as the items' positions.
				int side = 0;
				for (int j = 0; j < visableSize; j++)
				{
					items.Add(itemList[j]);
					Transform itemTrans = itemList[j].gameObject.transform;
					float distance = itemTrans.localPosition.x - center.x;
					if (distance < -halfExtent)
					{
						side = -1;
					}
					else if (distance > halfExtent)
					{
						side = 1;
					}
					if (j == 0)
					{
						descendingItems.Add(itemList[j]);
						ascendingItems.Add(itemList[j]);
					}
					for (int k = 0; k < j; k++)
					{
						float x = descendingItems[k].gameObject.transform.localPosition.x;
						if (itemTrans.localPosition.x <= x)
						{
							if (k == descendingItems.Count - 1)
							{
								descendingItems.Add(itemList[j]);
							}
						}
						else
						{
							descendingItems.Insert(k, itemList[j]);
							break;
						}
					}
					for (int k = 0; k < j; k++)
					{
						float x = ascendingItems[k].gameObject.transform.localPosition.x;
						if (itemTrans.localPosition.x > x)
						{
							if (k == ascendingItems.Count - 1)
							{
								ascendingItems.Add(itemList[j]);
							}
						}
						else
						{
							ascendingItems.Insert(k, itemList[j]);
							break;
						}
					}
				}
				if (side == 1)
				{
					items = descendingItems;
				}
				else if (side == -1)
				{
					items = ascendingItems;
				}
				// An item past the left edge moves right and takes the next index while more data
				// remain. One past the right edge moves left and takes mxShowIndex - visableSize.
				// For example, with 5 items showing 3 to 7, the rightmost wraps to show 2 and
				// mxShowIndex becomes 6.
				for (int m = 0; m < visableSize; m++)
				{
					Transform itemTrans = items[m].gameObject.transform;
					float distance = itemTrans.localPosition.x - center.x;
					bool needMove = false;
					if (distance < -halfExtent)
					{
						if (mxShowIndex < pageSize - 1)
						{
							needMove = true;
						}
						if (needMove)
						{
							itemTrans.localPosition += new Vector3(halfExtent * 2f, 0f, 0f);
							mxShowIndex++;
							SetOneItemValue(items[m], mxShowIndex);
						}
					}
					else if (distance > halfExtent)
					{
						if (mxShowIndex > visableSize - 1)
						{
							needMove = true;
						}
						if (needMove)
						{
							itemTrans.localPosition -= new Vector3(halfExtent * 2f, 0f, 0f);
							SetOneItemValue(items[m], mxShowIndex - visableSize);
							mxShowIndex--;
						}
					}
				}
			}
			else
			{
				List<ListItem> items = new List<ListItem>();
				List<ListItem> descendingItems = new List<ListItem>();
				List<ListItem> ascendingItems = new List<ListItem>();
				int side = 0;
				for (int j = 0; j < visableSize; j++)
				{
					items.Add(itemList[j]);
					Transform itemTrans = itemList[j].gameObject.transform;
					float distance = itemTrans.localPosition.y - center.y;
					if (distance < -halfExtent)
					{
						side = -1;
					}
					else if (distance > halfExtent)
					{
						side = 1;
					}
					if (j == 0)
					{
						descendingItems.Add(itemList[j]);
						ascendingItems.Add(itemList[j]);
					}
					for (int k = 0; k < j; k++)
					{
						float y = descendingItems[k].gameObject.transform.localPosition.y;
						if (itemTrans.localPosition.y <= y)
						{
							if (k == descendingItems.Count - 1)
							{
								descendingItems.Add(itemList[j]);
							}
						}
						else
						{
							descendingItems.Insert(k, itemList[j]);
							break;
						}
					}
					for (int k = 0; k < j; k++)
					{
						float y = ascendingItems[k].gameObject.transform.localPosition.y;
						if (itemTrans.localPosition.y > y)
						{
							if (k == ascendingItems.Count - 1)
							{
								ascendingItems.Add(itemList[j]);
							}
						}
						else
						{
							ascendingItems.Insert(k, itemList[j]);
							break;
						}
					}
				}
				if (side == 1)
				{
					items = descendingItems;
				}
				else if (side == -1)
				{
					items = ascendingItems;
				}
				// Here y grows upward, so the directions are reversed: an item below the bound
				// moves up and takes the earlier index, and one above moves down and takes the
				// next.
				for (int m = 0; m < visableSize; m++)
				{
					Transform itemTrans = items[m].gameObject.transform;
					float distance = itemTrans.localPosition.y - center.y;
					bool needMove = false;
					if (distance < -halfExtent)
					{
						if (mxShowIndex > visableSize - 1)
						{
							needMove = true;
						}
						if (needMove)
						{
							itemTrans.localPosition += new Vector3(0f, halfExtent * 2f, 0f);
							SetOneItemValue(items[m], mxShowIndex - visableSize);
							mxShowIndex--;
						}
					}
					else if (distance > halfExtent)
					{
						if (mxShowIndex < pageSize - 1)
						{
							needMove = true;
						}
						if (needMove)
						{
							itemTrans.localPosition -= new Vector3(0f, halfExtent * 2f, 0f);
							mxShowIndex++;
							SetOneItemValue(items[m], mxShowIndex);
						}
					}
				}
			}
		}

		/// <summary>
		/// The bar size is the clip length over the content length, and the content uses integer
		/// division by maxPerLine. A clip height of 300 with 20 items of height 50 at 1 per line
		/// gives 300 / 1000 = 0.3.
		/// </summary>
		private void SetScrollBarSize()
		{
			if (pageSize == visableSize)
			{
				return;
			}
			float barSize = 0f;
			if (direction == UIScrollView.Movement.Vertical)
			{
				barSize = mPanel.finalClipRegion.w / (pageSize * itemHeight / maxPerLine);
			}
			else
			{
				barSize = mPanel.finalClipRegion.z / (pageSize * itemWidth / maxPerLine);
			}
			if (verticalScrollBar != null)
			{
				verticalScrollBar.barSize = barSize;
			}
			if (horizontalScrollBar != null)
			{
				horizontalScrollBar.barSize = barSize;
			}
		}

		/// <summary>
		/// The bar value is the scrolled distance over the scrollable distance: with 20 rows of 50
		/// and a clip of 300, an offset of 350 gives 350 / 700 = 0.5. For vertical lists, dragging
		/// past either end shrinks the bar in proportion to the overscroll; otherwise the normal
		/// size is restored.
		/// </summary>
		private void SetScrollBarPos()
		{
			float barValue = 0f;
			if (direction == UIScrollView.Movement.Vertical)
			{
				barValue = (mPanel.transform.localPosition.y - mStartPanelPos.y) / (pageSize / maxPerLine * itemHeight - mPanel.finalClipRegion.w);
			}
			else
			{
				barValue = (mStartPanelPos.x - mPanel.transform.localPosition.x) / (pageSize / maxPerLine * itemWidth - mPanel.finalClipRegion.z);
			}
			if (verticalScrollBar != null)
			{
				verticalScrollBar.value = barValue;
			}
			if (horizontalScrollBar != null)
			{
				horizontalScrollBar.value = barValue;
			}
			float barSize = 0f;
			if (direction == UIScrollView.Movement.Vertical)
			{
				float contentHeight = pageSize / maxPerLine * itemHeight;
				if (mPanel.clipOffset.y > mStartClipOffset.y)
				{
					barSize = mPanel.finalClipRegion.w / (mPanel.clipOffset.y - mStartClipOffset.y + contentHeight);
				}
				else if (mPanel.clipOffset.y < mStartClipOffset.y - contentHeight + mPanel.finalClipRegion.w)
				{
					barSize = mPanel.finalClipRegion.w / (mStartClipOffset.y - mPanel.clipOffset.y + mPanel.finalClipRegion.w);
				}
				else
				{
					SetScrollBarSize();
				}
			}
			if (verticalScrollBar != null && barSize != 0f)
			{
				verticalScrollBar.barSize = barSize;
			}
			if (horizontalScrollBar != null && barSize != 0f)
			{
				horizontalScrollBar.barSize = barSize;
			}
		}

		/// <summary>
		/// The bars fade in at 6 alpha per second and out at 3, clamped to 0..1. Always leaves the
		/// alpha alone, and WhenDragging shows the bars only while momentum exceeds 0.01.
		/// </summary>
		private void LateUpdate()
		{
			if (pageSize != visableSize)
			{
				SetScrollBarPos();
				if (Application.isPlaying)
				{
					float deltaTime = RealTime.deltaTime;
					if (showScrollBars != UIScrollView.ShowCondition.Always && (verticalScrollBar != null || horizontalScrollBar != null))
					{
						bool showVertical = false;
						bool showHorizontal = false;
						if (showScrollBars != UIScrollView.ShowCondition.WhenDragging || mScrollview.currentMomentum.magnitude > 0.01f)
						{
							showVertical = mScrollview.shouldMoveVertically;
							showHorizontal = mScrollview.shouldMoveHorizontally;
						}
						if (verticalScrollBar != null)
						{
							float alpha = verticalScrollBar.alpha;
							alpha += (showVertical ? (deltaTime * 6f) : (-deltaTime * 3f));
							alpha = Mathf.Clamp01(alpha);
							if (verticalScrollBar.alpha != alpha)
							{
								verticalScrollBar.alpha = alpha;
							}
						}
						if (horizontalScrollBar != null)
						{
							float alpha2 = horizontalScrollBar.alpha;
							alpha2 += (showHorizontal ? (deltaTime * 6f) : (-deltaTime * 3f));
							alpha2 = Mathf.Clamp01(alpha2);
							if (horizontalScrollBar.alpha != alpha2)
							{
								horizontalScrollBar.alpha = alpha2;
							}
						}
					}
				}
			}
		}
	}
}

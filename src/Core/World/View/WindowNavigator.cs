/*
 * Extends the view navigator for windows. A container window registered with an int[] of
 * sub-window ids receives the requests for those ids, and each container's open list records which
 * of its sub-windows are enabled. The CurrentView setter redirects a sub-window id to its
 * container and passes the requested id as the container's Data. OnViewClose resets a closed
 * window's level to 0, and IsHasActiveWindow reports whether the active stack should count as
 * covering the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Manager;

namespace Assets.Scripts.Core.World.View
{
    public class WindowNavigator:ViewNavigator
    {
        public WindowNavigator():base()
        {

        }

        public bool IsHasActiveWindow()
        {
			// Scans from the oldest active window upward, and the first rule that matches decides.
			// For example, [exclude-render window, normal window] gives false, and an empty list
			// also gives false.
			int count = ActiveViews.Count;
            for (int i = 0; i < count; i++)
            {
                int windowId = ActiveViews[i];
                // While the mission select window is active the method reports true at once, ahead of any
                // exclude-render view lower in the list.
                if(windowId == Assets.Scripts.Game.Constant.WindowType.WINDOW_SELECT_MISSION)
                {
                    return true;
                }
                if(ExcludeViews.ContainsKey(windowId)&& ExcludeViews[windowId])
                {
                    return false;
                }
            }
            return count > 0;
        }

        public override int CurrentView
        {
            get
            {
                return base.CurrentView;
            }
            set
            {
                // Example: container 100 has fullList {101, 102}. Setting 101 stores 101 as the
                // container's Data and opens 100 if 100 is inactive or at the same level as 101;
                // otherwise 101 itself is opened. If 100 is already open, the base setter passes
                // the new Data to its view.
                int realWindowID = GetRealWindowID(value);
                if (realWindowID != value)
                {
                    ViewData viewData = GetViewData(realWindowID);
                    viewData.Data = value;
                    if (!viewData.IsActive || viewData.ViewLevel == GetViewData(value).ViewLevel)
                    {

                        base.CurrentView = realWindowID;
                        return;
                    }
                }


                base.CurrentView = value;
            }
        }

        public int GetRealWindowID(int windowID)
        {
            // Returns the first container, in dictionary enumeration order, whose fullList holds
            // the id, or the id itself when no container does.
            foreach (var item in ViewMap)
            {
                if (item.Value.fullList != null && item.Value.fullList.Contains(windowID))
                {
                    return item.Key;
                }
            }
            return windowID;
        }

        public object GetWindowData(int windowID)
        {
            // Throws KeyNotFoundException for an id that was never registered.
            return GetViewData(windowID).Data;
        }

        protected override void OnViewClose(IView view)
        {
            base.OnViewClose(view);
            // A later ToggleView does not set ViewLevel, so it opens this window at level 0.
            GetViewData(view.ID).ViewLevel = 0;
        }

        public void SetWindowOpenList(List<int> windowIDs,bool update)
        {
            foreach (var windowListID in ViewMap.Keys)
            {
                ViewData viewData = GetViewData(windowListID);
                if (viewData.fullList != null)
                {
                    // The new openList keeps fullList order. With update false the old list is
                    // cleared first, so only windowIDs count. Example: fullList [1, 2, 3],
                    // openList [3], windowIDs [1]; update true gives [1, 3] and update false gives
                    // [1], and both notify.
                    List<int> list = new List<int>();
                    if(!update)
                    {
                        viewData.openList.Clear();
                    }
                    int Length = viewData.fullList.Length;
                    bool isOpenWindowListContainsWindowIDs = false;
                    for (int i = 0; i < Length; i++)
                    {
                        int windowOpenListID = viewData.fullList[i];
                        bool bContains = windowIDs.Contains(windowOpenListID);
                        if (bContains || viewData.openList.Contains(windowOpenListID))
                        {
                            list.Add(windowOpenListID);
                            if (bContains)
                            {
                                isOpenWindowListContainsWindowIDs = true;
                            }
                        }
                    }

                    viewData.openList.Clear();
                    viewData.openList.AddRange(list);
                    // With update set, listeners are only notified when windowIDs included a
                    // member of this container.
                    if (isOpenWindowListContainsWindowIDs||!update)
                    {
                        viewData.openList.Notify(windowListID);
                    }
                }
            }
        }

        public void SetWindowOpen(int windowID, bool isOpen)
        {
            foreach (var windowListID in ViewMap.Keys)
            {
                ViewData viewData = GetViewData(windowListID);
                // Only the first container holding windowID is changed, and then the loop stops.
                if (viewData.fullList != null && viewData.fullList.Contains(windowID))
                {
                    List<int> list = new List<int>();
                    int Length = viewData.fullList.Length;
                    // Rebuilds the list in fullList order, adding or dropping windowID. For
                    // example, fullList [1, 2, 3] with openList [3] and SetWindowOpen(2, true)
                    // gives [2, 3].
                    for (int i = 0; i < Length; i++)
                    {
                        int windowOpenListID = viewData.fullList[i];
                        if (windowID == windowOpenListID)
                        {
                            if (isOpen)
                            {
                                list.Add(windowOpenListID);
                            }
                            continue;
                        }
                        if (viewData.openList.Contains(windowOpenListID))
                        {
                            list.Add(windowOpenListID);
                        }
                    }

                    viewData.openList.Clear();
                    viewData.openList.AddRange(list);
                    viewData.openList.Notify(windowListID);
                    break;
                }
            }
        }
    }
}

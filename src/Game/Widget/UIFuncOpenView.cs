/*
 * Links buttons in a window to per-function open states. StartMoniterFuncOpen records each id's
 * state and finds its object in the window by name. Where a closed-tip text exists, it lays a
 * clickable mask over the object that shows that tip, then applies visibility through
 * CheckObjState. The constructor subscribes FuncStatsChangedHandler to state-change notifications;
 * the handler refreshes the tracked ids and re-lays out the parent grid. All three dictionaries
 * are keyed by function id.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.Level;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Widget
{
	public class UIFuncOpenView
	{
		/// <summary>
		/// Last known open state per id; the change handler compares against it to decide whether
		/// the grid needs repositioning.
		/// </summary>
		private Dictionary<int, bool> buildingOpenFuncs = new Dictionary<int, bool>();

		private UIWindow view;

		private UIGrid grid;

		/// <summary>
		/// Holds only ids whose object was found in the window; ids missing from it are ignored by
		/// CheckObjState and by the change handler.
		/// </summary>
		private Dictionary<int, GameObject> funcIdObjs = new Dictionary<int, GameObject>();

		/// <summary>
		/// Masks exist only for ids whose template has a non-empty GmCloseClientTips.
		/// </summary>
		private Dictionary<int, UIWidget> funOverlayObjs = new Dictionary<int, UIWidget>();

		public UIFuncOpenView(UIWindow uiView)
		{
			view = uiView;
			NotificationManager.Instance.Subscribe("GC_CONDITION_CHAR_FUNC_STATES", FuncStatsChangedHandler);
		}

		public void StartMoniterFuncOpen(List<int> funcIds, bool closeViewWhenAllGmFuncClose = true)
		{
			// Stays true only if no id in the list passes IsFuncGmOpen; an empty list leaves it
			// true, so the window is hidden when the flag allows.
			bool allGmClose = true;
			int i = 0;
			int funcCount = funcIds.Count;
			while (i < funcCount)
			{
				int funcId = funcIds[i];
				bool gmOpen = FuncOpenManager.Instance.IsFuncGmOpen(funcId);
				if (gmOpen)
				{
					allGmClose = false;
				}
				// An id already recorded, from this call or an earlier one, is skipped, so its
				// mask and object are never added twice and its stored state is not refreshed
				// here.
				if (!buildingOpenFuncs.ContainsKey(funcId))
				{
					buildingOpenFuncs.Add(funcId, FuncOpenManager.Instance.IsFuncOpen(funcId));
					string funcObjName = FuncOpenManager.Instance.GetFuncObjName((FuncType)funcId);
					GameObject gameObjectInView = view.FindChild(funcObjName, null);
					if (gameObjectInView)
					{
						LevelFunctionTemplate levelFunction = LevelUpManager.Instance.GetLevelFunctionTemplate(funcId);
						if (levelFunction.GmCloseClientTips != string.Empty)
						{
							BoxCollider collider = gameObjectInView.GetComponentInChildren<BoxCollider>();
							// The mask is sized from the first BoxCollider under the object and
							// drawn one depth above the highest found under it, so it covers the
							// button and takes its clicks.
							int max = GameUtils.GetMaxLayer(gameObjectInView) + 1;
							GameObject overLayblockObj = NGUITools.AddChild(gameObjectInView);
							overLayblockObj.name = gameObjectInView.name + "Mask";
							UIWidget maskWidget = overLayblockObj.AddComponent<UIWidget>();
							maskWidget.width = (int)collider.size.x;
							maskWidget.height = (int)collider.size.y;
							NGUITools.AddWidgetCollider(overLayblockObj);
							maskWidget.depth = max;
							// The handler finds its id by matching the clicked object against the
							// mask dictionary's values, then shows that id's tip.
							UIView.AddMouseClickEvent(overLayblockObj, delegate(object sender, EventArgs args)
							{
								GameObject overLayObj = (GameObject)sender;
								using (Dictionary<int, UIWidget>.Enumerator enumerator = funOverlayObjs.GetEnumerator())
								{
									while (enumerator.MoveNext())
									{
										KeyValuePair<int, UIWidget> current = enumerator.Current;
										if (current.Value.gameObject == overLayObj)
										{
											int id = current.Key;
											LevelFunctionTemplate levelFunctionTemplate = LevelUpManager.Instance.GetLevelFunctionTemplate(id);
											BubbleManager.Instance.ShowBubble(levelFunctionTemplate.GmCloseClientTips);
										}
									}
								}
							});
							funOverlayObjs.Add(funcId, maskWidget);
						}
						// The grid is taken only from the first id in the list, and only when that
						// id is new and its object was found.
						if (i == 0)
						{
							grid = NGUITools.FindInParents<UIGrid>(gameObjectInView);
						}
						funcIdObjs.Add(funcId, gameObjectInView);
					}
				}
				// Every tracked id is re-checked on each pass of the outer loop, not just the
				// current one, and the grid is repositioned after each pass.
				using (Dictionary<int, GameObject>.Enumerator enumerator2 = funcIdObjs.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						KeyValuePair<int, GameObject> tracked = enumerator2.Current;
						int trackedFuncId = tracked.Key;
						CheckObjState(trackedFuncId);
					}
				}
				if (grid != null)
				{
					grid.Reposition();
				}
				i++;
			}
			if (allGmClose && closeViewWhenAllGmFuncClose)
			{
				// A list containing id 1 gets the second default tip, one containing 3 the third,
				// and any other list the general one.
				if (funcIds.IndexOf(1) != -1)
				{
					BubbleManager.Instance.ShowBubble(FuncOpenManager.DEFAULT_TIP2);
				}
				else if (funcIds.IndexOf(3) != -1)
				{
					BubbleManager.Instance.ShowBubble(FuncOpenManager.DEFAULT_TIP3);
				}
				else
				{
					BubbleManager.Instance.ShowBubble(FuncOpenManager.DEFAULT_TIP);
				}
				WindowManager.HideWindow(view.ID, false, false);
			}
		}

		private void CheckObjState(int funcId)
		{
			bool isOpen = buildingOpenFuncs[funcId];
			GameObject objectGo = funcIdObjs[funcId];
			GameObject overLayObj = null;
			if (funOverlayObjs.ContainsKey(funcId))
			{
				overLayObj = funOverlayObjs[funcId].gameObject;
			}
			// An open function is shown and its mask hidden.
			if (isOpen)
			{
				objectGo.SetActive(true);
				if (overLayObj != null)
				{
					overLayObj.SetActive(false);
				}
			}
			else
			{
				LevelFunctionTemplate levelFunction = LevelUpManager.Instance.GetLevelFunctionTemplate(funcId);
				bool gmClosed = !FuncOpenManager.Instance.IsFuncGmOpen(funcId);
				bool hideButton = levelFunction.GmCloseClientOperType == (int)FuncCloseOperType.Hide;
				// When the function is closed but not GM-closed, nothing changes and the object
				// keeps its current active state. When it is GM-closed, the object is hidden if
				// the operation type is Hide. Otherwise it stays visible with its mask active when
				// a tip exists, so clicks reach the mask instead of the button.
				if (gmClosed)
				{
					objectGo.SetActive(!hideButton);
					if (overLayObj != null)
					{
						overLayObj.SetActive(!hideButton && levelFunction.GmCloseClientTips != string.Empty);
					}
				}
			}
		}

		private void FuncStatsChangedHandler(MessageObject eb)
		{
			// Any message value that is not a list of ConditionCharFuncInfoData is ignored.
			List<ConditionCharFuncInfoData> conditionCharFuncStates = eb.MsgValue as List<ConditionCharFuncInfoData>;
			if (conditionCharFuncStates != null)
			{
				bool state = false;
				int i = 0;
				int stateCount = conditionCharFuncStates.Count;
				while (i < stateCount)
				{
					ConditionCharFuncInfoData funcInfo = conditionCharFuncStates[i];
					int funcId = funcInfo.funcId;
					if (funcIdObjs.ContainsKey(funcId))
					{
						bool funcOpen = FuncOpenManager.Instance.IsFuncOpen(funcId);
						// Only a real change of state sets the flag that repositions the grid, but
						// CheckObjState still runs for every tracked id in the message.
						if (buildingOpenFuncs[funcId] != funcOpen)
						{
							state = true;
						}
						buildingOpenFuncs[funcId] = funcOpen;
						CheckObjState(funcId);
					}
					i++;
				}
				if (state && grid)
				{
					grid.Reposition();
				}
			}
		}
	}
}

/*
 * Runs a guild raid map window. On show it asks the server for raid data, then either loads a 3D
 * scene or reuses the current one, and lays the map list over it. The loading screen stays up
 * until both the GC_GUILD_RAID reply sets isInitData and InitScene sets isInit3DScene, because
 * HideLoading checks both flags. A mouse press in Update casts rays through the UI camera and then
 * the scene camera to pick a MapBuilding collider, and the release passes that building's name to
 * the map list. A countdown timer drives the random-event button, and rebuilt first-clear reward
 * statuses decide whether the reward reminder flag shows.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.Scene;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Map;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
	public class WindowFactionSelectMap : UIWindow
	{
		/// <summary>
		/// Key for the event countdown in TimerManager; the same key removes it on purchase, on
		/// completion and on destroy.
		/// </summary>
		private const string EventTimerId = "event_clock";

		private RaidConstent.SelMapType selectType;
		private UISprite bg;
		private ShowModelRotate rotate;
		private FactionMapList factionMapList;

		private bool isInitData;
		private bool isInit3DScene;

		/// <summary>
		/// Clickable building colliders. normalList is refilled with twelve entries in InitScene,
		/// and both lists are cleared on hide.
		/// </summary>
		List<MapBuilding> epicList;
		List<MapBuilding> normalList;
		Camera uiCamera;
		Camera sceneCamera;
		MapBuilding selBuilding;
		/// <summary>
		/// Screen position of the press that picked selBuilding; the release compares against it to
		/// tell a tap from a drag.
		/// </summary>
		Vector3 initInputPos = Vector3.zero;

		/// <summary>
		/// Receives the picked building's name on release. InitMaps sets it to
		/// factionMapList.SelectItem and OnHide clears it, so taps do nothing before the maps are
		/// laid out.
		/// </summary>
		private Action<string> selectAction;
		private UIFuncOpenView funcOpenView;

		private Transform iconButtonEvent;
		private TimerClock EventClock;
		private UILabel labelLeftTime;

		private UILabel titleLabel;
		private UISprite factionRewardRemindflag;

		/// <summary>
		/// Per-raid first-clear records rebuilt by FirstRewardFlagRemind; the receive-success
		/// handler edits them in place.
		/// </summary>
		private List<FirstClearReward> rewards;

		/// <summary>
		/// Runs once to bind widgets and to subscribe to server notifications that stay live until
		/// OnDestroy, unlike GC_GUILD_UPDATE_BUY_TIMES, which is tied to attach and detach.
		/// </summary>
		protected override void OnInitComponents()
		{
			base.OnInitComponents();

			titleLabel = FindChildComponent<UILabel>("TitleLabel");
			titleLabel.text = Lang.GetValue(MoudleName.factionraid, "factionTitle");

			factionRewardRemindflag = FindChildComponent<UISprite>("FactionRewardRemindflag");

			epicList = new List<MapBuilding>(8);
			normalList = new List<MapBuilding>(24);

			GameObject close = FindChild("Close", null);
			AddMouseClickEvent(close, OnClose);

			factionMapList = new FactionMapList(FindChild("MapFactionHero"));

			bg = FindChildComponent<UISprite>("BackGround");

			rotate = FindChildComponent<ShowModelRotate>("Rotate");
			rotate.Speed = 0.2f;
			// Turning the camera repositions the map list so its entries follow the scene;
			// InitMaps assigns this again.
			rotate.CallBack = factionMapList.UpdatePos;
			// Both readiness flags start false so loading stays visible until the data reply and
			// the scene setup have both arrived.
			isInitData = false;
			isInit3DScene = false;

			labelLeftTime = FindChildComponent<UILabel>("Label_LeftTime");
			AddChildMouseClickEvent("IconButton_Reward", OnReward);
			AddChildMouseClickEvent("IconButton_Event", OnEvent);

			AddChildMouseClickEvent("Help", OnHelp);

			iconButtonEvent = FindChildComponent<Transform>("IconButton_Event");

			NotificationManager.Instance.Subscribe("GC_GUILD_UPDATE_RANDOM_EVENT", GC_GUILD_UPDATE_RANDOM_EVENT);
			NotificationManager.Instance.Subscribe("GC_GUILD_BUY_RANDOM_EVENT_SUCC", GC_GUILD_BUY_RANDOM_EVENT_SUCC);

			NotificationManager.Instance.Subscribe("GC_GUILD_RAID", GC_GUILD_RAID);

			NotificationManager.Instance.Subscribe("GC_GUILD_RECIEVE_FIRST_REWARD_SUCC", GC_GUILD_RECIEVE_FIRST_REWARD_SUCC);

			RaidUIManager.Instance.Init();

		}
		protected override void OnAttachEvent()
		{
			base.OnAttachEvent();
			NotificationManager.Instance.Subscribe("GC_GUILD_UPDATE_BUY_TIMES", GC_GUILD_UPDATE_BUY_TIMES);
		}
		protected override void OnDetachEvent()
		{
			base.OnDetachEvent();
			NotificationManager.Instance.UnSubscribe("GC_GUILD_UPDATE_BUY_TIMES", GC_GUILD_UPDATE_BUY_TIMES);
		}

		private void GC_GUILD_UPDATE_BUY_TIMES(MessageObject eb)
		{
			BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.factionraid, "buyTimesSuccess"));
		}

		private void OnHelp(object sender, EventArgs e)
		{
			WindowManager.ToggleView(WindowType.WINDOW_COMMON_HELP, HelpType.factionMission);
		}

		/// <summary>
		/// Buying the event ends it early, with the same teardown as natural completion, and then
		/// hides the button.
		/// </summary>
		private void GC_GUILD_BUY_RANDOM_EVENT_SUCC(MessageObject eb)
		{
			labelLeftTime.text = string.Empty;
			EventClock.OnUpdate -= OnUpdateEventClock;
			EventClock.OnComplete -= OnCompleteEventClock;
			EventClock.Stop();
			TimerManager.Instance.Remove(EventTimerId);
			iconButtonEvent.gameObject.SetActive(false);
		}

		private void GC_GUILD_RAID(MessageObject eb)
		{
			isInitData = true;
			InitMaps();
		}
		private void GC_GUILD_UPDATE_RANDOM_EVENT(MessageObject eb)
		{
			CountEventTimer();
		}
		/// <summary>
		/// Starts a new countdown only when the model has both a positive reset time and a positive
		/// event id; otherwise any existing clock and the button are left as they are.
		/// </summary>
		private void CountEventTimer()
		{

			int second = GuildModelLocator.Singleton.eventResetTime;
			int eventId = GuildModelLocator.Singleton.eventId;

			if (second > 0 && eventId > 0)
			{
				iconButtonEvent.gameObject.SetActive(true);
				// Unhooks the handlers from the previous clock object before it is replaced, so a
				// repeated update does not leave them attached to the old one.
				if (EventClock != null)
				{
					EventClock.OnUpdate -= OnUpdateEventClock;
					EventClock.OnComplete -= OnCompleteEventClock;
				}
				EventClock = TimerManager.Instance.Add(EventTimerId, second, -1, 1, 1000);
				EventClock.OnUpdate += OnUpdateEventClock;
				EventClock.OnComplete += OnCompleteEventClock;
				labelLeftTime.text = string.Empty;
			}
		}

		/// <summary>
		/// Shows the remaining time on each tick; once LeftTime is zero the button hides instead.
		/// </summary>
		void OnUpdateEventClock(float obj)
		{
			if (EventClock.LeftTime > 0)
				labelLeftTime.text = EventClock.LeftTimeString;
			else
				iconButtonEvent.gameObject.SetActive(false);
		}

		void OnCompleteEventClock()
		{
			labelLeftTime.text = string.Empty;
			EventClock.OnUpdate -= OnUpdateEventClock;
			EventClock.OnComplete -= OnCompleteEventClock;
			EventClock.Stop();
			TimerManager.Instance.Remove(EventTimerId);
			iconButtonEvent.gameObject.SetActive(false);
		}
		/// <summary>
		/// Opens the purchase window for any nonzero event id. A reset time of zero still passes
		/// here, unlike CountEventTimer, which needs it positive.
		/// </summary>
		private void OnEvent(object sender, EventArgs e)
		{
			var eventId = GuildModelLocator.Singleton.eventId;
			var resetTime = GuildModelLocator.Singleton.eventResetTime;
			if (resetTime >= 0 && eventId != 0)
			{
				WindowManager.ToggleView(WindowType.WINDOW_FACTION_BUYEVENTITEM, eventId);
			}
		}

		/// <summary>
		/// Requests raid data, then either loads the scene, with InitScene continuing setup in its
		/// callback, or lays out the maps at once if a scene already exists.
		/// </summary>
		protected override void OnShow()
		{
			base.OnShow();
			GuildraidCGMessage.CG_GUILD_RAID();
			SceneManager.Instance.ShowLoading(true, Lang.GetValue(MoudleName.raid, "enterMissioning"));
			if (SceneManager.Instance.CurUI3DScene.Scene == null)
			{
				// The flat background covers the view while the scene loads; InitScene hides it
				// again.
				bg.gameObject.SetActive(true);
				const  string  sceneName  =  "map_fuben_02";
				SceneManager.Instance.CurUI3DScene.LoadScene(sceneName, InitScene, true);
			}
			else
			{
				InitMaps();
			}
			AudioManager.Instance.SetBackgroundSoundType(BackgroundAudioDefine.AudioBackgroundSoundType.OnRaid);
		}

		/// <summary>
		/// Reached from three paths: the GC_GUILD_RAID reply, InitScene, and OnShow when a scene
		/// already exists. It can run more than once per showing, and HideLoading acts only once
		/// both flags are set.
		/// </summary>
		public void InitMaps() {
			factionMapList.Rotate = rotate;
			factionMapList.Show(factionMapList.ViewRoot.transform.parent);
			rotate.CallBack = factionMapList.UpdatePos;
			factionMapList.UpdateScreen();
			factionMapList.UpdatePos();
			
			selectAction = factionMapList.SelectItem;
			CountEventTimer();
			// The button's visibility is set explicitly here because CountEventTimer only ever
			// turns it on.
			iconButtonEvent.gameObject.SetActive(GuildModelLocator.Singleton.eventResetTime > 0 && GuildModelLocator.Singleton.eventId > 0);
			HideLoading();
			FirstRewardFlagRemind();
		}

		/// <summary>
		/// Expects MsgValue to be an object array whose first element is the raid id, and relies on
		/// rewards having been built by an earlier FirstRewardFlagRemind. That call rebuilds
		/// rewards from the model, so the id added to recievedFristClearRewardIds is what keeps the
		/// status at 3.
		/// </summary>
		void GC_GUILD_RECIEVE_FIRST_REWARD_SUCC(MessageObject eb)
		{
			var args = (object[])eb.MsgValue;
			if (args == null)
			{
				return;
			}
			var raidId = (int)args[0];
			int index = 0;
			foreach (FirstClearReward reward in rewards)
			{
				if (reward.Raid.Id == raidId)
				{
					rewards[index].Status = 3;
					GuildModelLocator.Singleton.recievedFristClearRewardIds.Add(raidId);
					break;
				}
				index++;
			}
			FirstRewardFlagRemind();
		}

		/// <summary>
		/// Rebuilds rewards and shows the reminder flag when any raid has status 1. Every faction
		/// raid starts at 2, open raids ahead of the current raid become 1, and ids in the received
		/// list become 3.
		/// </summary>
		private void FirstRewardFlagRemind()
		{
			//check First Raid Reward
			Dictionary<int, List<int>> dictRaidMap = RaidManager.Instance.GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.Faction);
			List<int> RecievedFirstRewards = GuildModelLocator.Singleton.recievedFristClearRewardIds;
			List<int> allFactionRaid = new List<int>();
			List<int> allFactionByOrderOpenPassRaids = new List<int>();
			// Collects the leading run of raids, in the dictionary's enumeration order, that are
			// open and are not the current raid, stopping at the first that fails. Example: with
			// raids A, B, C and current B, only A is collected even if C is open.
			foreach (KeyValuePair<int, List<int>> raidInfo in dictRaidMap)
			{
				int key = raidInfo.Key;
				RaidTemplate raid = RaidManager.Instance.GetRaidTemplate(key);
				bool result = RaidManager.Instance.IsRaidOpen(raid);
				if (result && key != GuildModelLocator.Singleton.currentRaidId)
				{
					allFactionByOrderOpenPassRaids.Add(key);
				}
				else
				{
					break;
				}
			}
			//get all raid by order  
			foreach (KeyValuePair<int, List<int>> raidInfo in dictRaidMap)
			{
				int key = raidInfo.Key;
				RaidTemplate raid = RaidManager.Instance.GetRaidTemplate(key);
				allFactionRaid.Add(raid.Id);
			}

			//build record
			rewards = new List<FirstClearReward>();
			foreach (int raidId in allFactionRaid)
			{
				RaidTemplate raid = RaidManager.Instance.GetRaidTemplate(raidId);
				FirstClearReward reward = new FirstClearReward
				{
					Status = 2,
					Raid = raid,
				};
				rewards.Add(reward);
			}

			// Open raids are marked before received ones, so a raid that is both ends at 3 and
			// does not raise the flag.
			foreach (int raidId in allFactionByOrderOpenPassRaids)
			{
				int index = 0;
				foreach (FirstClearReward reward in rewards)
				{
					if (reward.Raid.Id == raidId)
					{
						rewards[index].Status = 1;
						break;
					}
					index++;
				}
			}
			//update status by recieved data from server
			if (RecievedFirstRewards != null)
			{
				foreach (int raidId in RecievedFirstRewards)
				{
					int index = 0;
					foreach (FirstClearReward reward in rewards)
					{
						if (reward.Raid.Id == raidId)
						{
							rewards[index].Status = 3;
							break;
						}
						index++;
					}
				}
			}
			bool showFlag = false;
			foreach (FirstClearReward reward in rewards)
			{
				if (reward.Status == 1)
				{
					showFlag = true;
					break;
				}
			}
			factionRewardRemindflag.gameObject.SetActive(showFlag);
		}

		protected void OnReward(object sender, EventArgs e)
		{
			WindowManager.ToggleView(WindowType.WINDOW_FACTION_NORMAL_REWARD, null);
		}

		/// <summary>
		/// Scene-load callback. It returns early if the window was hidden during loading, so a late
		/// load builds nothing for a closed window.
		/// </summary>
		void InitScene(GameObject scene)
		{
			if (!IsActive) return;
			bg.gameObject.SetActive(false);
			SetCamrea();
			uiCamera = LayerManager.Instance.UICamera;
			sceneCamera = SceneManager.Instance.CurUI3DScene.SceneCamera;
			normalList.Clear();
		
			for (int i = 1; i <= 12; i++)
			{
				// Pads to two digits: i = 3 gives "03" and the collider path "collider/fuben_03",
				// while i = 12 gives "12".
				string targetName = i < 10 ? "0" + i : i.ToString();
				MapBuilding building = new MapBuilding(targetName, "collider/fuben_" + targetName);
				building.Init(scene);
				normalList.Add(building);
			}
			rotate.Target = SceneManager.Instance.CurUI3DScene.SceneCamera.gameObject.transform;
			isInit3DScene = true;
			
			InitMaps();
		}

		/// <summary>
		/// 设置摄像机.
		/// </summary>
		public void SetCamrea()
		{
			// Fixed perspective camera, fog and ambient settings for this map, applied through the
			// current UI 3D scene.
			SceneConfigData configData = new SceneConfigData();
			configData.nearClipPlane = 1.0f;
			configData.farClipPlane = 150.0f;
			configData.orthographic = false;
			configData.fieldOfView = 30.0f;
			configData.backgroundColor = new Color(49 / 255.0f, 77 / 255.0f, 121 / 255.0f, 0);
			configData.eulerAngles = new Vector3(30f, 116f, 0);
			configData.position = new Vector3(0, 56, 0);
			configData.fogStartDistance = 70;
			configData.fogEndDistance = 113;
			configData.fogDensity = 0.1f;
			configData.fogMode = FogMode.Linear;
			configData.fogColor = new Color(248 / 255.0f, 199 / 255.0f, 95 / 255.0f);
			configData.ambientLight = new Color32(255, 255, 255, 255);

			SceneManager.Instance.CurUI3DScene.UpdateConfigData(configData);
			SceneManager.Instance.CurUI3DScene.SetGroupEnable(AppConstant.SettingLevelEnum.SUPER);
		}

		/// <summary>
		/// Does nothing until InitScene has stored both cameras, or after OnHide has cleared them.
		/// </summary>
		public override void Update()
		{
			if (uiCamera == null || sceneCamera == null)
				return;
			if (Input.GetMouseButtonDown(0))
			{
				Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
				// A press counts only when the UI-camera ray hits nothing on the TransparentFX
				// layer.
				if (!Physics.Raycast(ray, Mathf.Infinity, 1 << LayerMask.NameToLayer("TransparentFX")))
				{
					RaycastHit[] hits = Physics.RaycastAll(ray);
					if (hits != null)
					{
						for (int i = 0; i < hits.Length; i++)
						{
							string name = hits[i].collider.gameObject.name;
							// Presses over these named UI objects are left to the UI instead of
							// picking a building.
							if (name == "IconButton_Event" || name == "IconButton_Reset" || name == "IconButton_Reward" || name == "ExtendBtn" || name == "Sprite_BgBlock")
							{
								return;
							}
						}
					}
					
					initInputPos = Input.mousePosition;
					Ray sceneRay = sceneCamera.ScreenPointToRay(initInputPos);
					selBuilding = SelectMapBuilding(sceneRay);
					if (selBuilding != null)
					{
						// Clears the highlight on every listed building first so only the pressed
						// one stays lit.
						HighlightMapBuilding(false);
						selBuilding.Highlight(true);
					}
				}
			}
			if (Input.GetMouseButtonUp(0))
			{
				if (selBuilding != null)
				{
					selBuilding.Highlight(false);
					// Movement of more than 100 pixels between press and release counts as a drag.
					// Nothing is selected, and selBuilding stays set until the next press replaces
					// it.
					float dis = Vector3.Distance(Input.mousePosition, initInputPos);
					if (dis > 100)
						return;
					if (selectAction != null)
						selectAction(selBuilding.name);
					selBuilding = null;
				}
			}
		}

		private void HighlightMapBuilding(bool hightlight)
		{
			foreach (MapBuilding mapBuilding in normalList)
			{
				mapBuilding.Highlight(hightlight);
			}
			foreach (MapBuilding mapBuilding in epicList)
			{
				mapBuilding.Highlight(hightlight);
			}
		}

		/// <summary>
		/// dist starts at float.MaxValue and is shared by ref across every Collide call. The last
		/// building whose Collide returns true wins, and epic entries are tested after normal ones.
		/// </summary>
		MapBuilding SelectMapBuilding(Ray ray)
		{
			MapBuilding selMapBuilding = null;
			float dist = float.MaxValue;
			foreach (MapBuilding mapBuilding in normalList)
			{
				if (mapBuilding.Collide(ray, ref dist))
				{
					selMapBuilding = mapBuilding;
				}
			}
			foreach (MapBuilding mapbuilding in epicList)
			{
				if (mapbuilding.Collide(ray, ref dist))
				{
					selMapBuilding = mapbuilding;
				}
			}
			return selMapBuilding;
		}

		private void HideLoading()
		{
			if (isInit3DScene && isInitData)
			{
				SceneManager.Instance.HideLoading();
			}
		}

		/// <summary>
		/// Returns to the faction scene window and switches the music back from the raid track set
		/// in OnShow.
		/// </summary>
		private void OnClose(object sender, EventArgs e)
		{
			Hide();
			WindowManager.ShowWindow(WindowType.WINDOW_FACTIONSCENE);
			AudioManager.Instance.SetBackgroundSoundType(BackgroundAudioDefine.AudioBackgroundSoundType.MainCity);
		}

		/// <summary>
		/// Undoes the setup from OnShow. Nulling the cameras stops Update, and the buildings, map
		/// list and 3D scene are cleared. The event clock is only unhooked here, not stopped or
		/// removed, and CountEventTimer reattaches handlers on a later showing.
		/// </summary>
		protected override void OnHide()
		{
			base.OnHide();
			SceneManager.Instance.HideLoading();
			rotate.Target = null;
			uiCamera = null;
			selBuilding = null;
			sceneCamera = null;
			selectAction = null;
			for (int i = 0; i < epicList.Count; i++)
			{
				MapBuilding epic = epicList[i];
				if (epic != null)
				{
					epic.Clear();
				}
			}
			for (int i = 0; i < normalList.Count; i++)
			{
				MapBuilding item = normalList[i];
				if (item != null)
				{
					item.Clear();
				}
			}
			epicList.Clear();
			normalList.Clear();
			factionMapList.Clear();
			SceneManager.Instance.CurUI3DScene.Clear();	
			if (EventClock != null)
			{
				EventClock.OnUpdate -= OnUpdateEventClock;
				EventClock.OnComplete -= OnCompleteEventClock;
			}
		}
		/// <summary>
		/// Releases what OnInitComponents set up: stops and removes the event timer and drops the
		/// four subscriptions made there.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (factionMapList != null)
			{
				factionMapList.Destroy();
			}
			if (EventClock != null)
			{
				EventClock.OnUpdate -= OnUpdateEventClock;
				EventClock.OnComplete -= OnCompleteEventClock;
				EventClock.Stop();
				TimerManager.Instance.Remove(EventTimerId);
			}
			NotificationManager.Instance.UnSubscribe("GC_GUILD_UPDATE_RANDOM_EVENT", GC_GUILD_UPDATE_RANDOM_EVENT);
			NotificationManager.Instance.UnSubscribe("GC_GUILD_RAID", GC_GUILD_RAID);
			NotificationManager.Instance.UnSubscribe("GC_GUILD_BUY_RANDOM_EVENT_SUCC", GC_GUILD_BUY_RANDOM_EVENT_SUCC);
			NotificationManager.Instance.UnSubscribe("GC_GUILD_RECIEVE_FIRST_REWARD_SUCC", GC_GUILD_RECIEVE_FIRST_REWARD_SUCC);

		}
	}
}

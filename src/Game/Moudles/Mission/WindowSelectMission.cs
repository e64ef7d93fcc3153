/*
 * Shows the stage map for one raid chapter of one of three raid kinds, and returns to the previous
 * screen on close. OnData accepts either a RaidInfoData, whose template is then looked up, or a
 * RaidTemplate directly. RefreshUi then sets labels, star rewards, the legend panel and the stage
 * list according to RaidType. The map texture comes from MapId, and on capable devices
 * InitMissionEffect places effects on it at positions from mapEffectDic; OnHide destroys every
 * child of the map image. Two notifications keep the famous-hero attempt count and the current
 * famous stage name up to date while the window exists.
 */
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.MainPlayer;
using Assets.Scripts.Game.Moudles.Map;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Mission
{
	public class WindowSelectMission : UIWindow
	{
		private UILabel missionNameLbl;

		private UILabel missionFamousNameLbl;

		private Image mapImage;

		private UILegendItem legendItem;

		private UILabel todayCountLbl;

		private RaidStarReward raidStarReward;

		private RaidTemplate raidTemplate;

		private RaidInfoData raidInfoData;

		private SelMissionTopInfo selMissionTopInfo;

		private UIRaidItemList raidItemList;

		private UIEffectTool uiEffectTool;

		private UIPanel panelLegend;

		/// <summary>
		/// RaidType of the shown raid. RefreshUi handles 1, 2 and 3, and OnStarRank maps the type
		/// to a ranking type.
		/// </summary>
		public int currentType;

		/// <summary>
		/// Map category chosen by RefreshUi and passed back to the map selection window on close.
		/// </summary>
		public RaidConstent.SelMapType currentSelectMap;

		/// <summary>
		/// Effect positions per MapId, local to the map image. Keys 1, 2, 3, 5, 7 and 10 match the
		/// cases in InitMissionEffect; other maps get no effects.
		/// </summary>
		private Dictionary<int, Vector3[]> mapEffectDic = new Dictionary<int, Vector3[]>();

		private void InitEffectPos()
		{
			// Clearing first lets the method run again, because Dictionary.Add throws on a key
			// that is already present.
			if (this.mapEffectDic.Count > 0)
			{
				this.mapEffectDic.Clear();
			}
			this.mapEffectDic.Add(1, new Vector3[]
			{
				new Vector3(-185f, -127f, 0f),
				new Vector3(-38f, -68f, 0f)
			});
			this.mapEffectDic.Add(2, new Vector3[]
			{
				new Vector3(452.4f, 160.5f, 0f),
				new Vector3(481f, 230f, 0f)
			});
			this.mapEffectDic.Add(3, new Vector3[]
			{
				new Vector3(-360f, 305f, 0f),
				new Vector3(701f, 295f, 0f)
			});
			this.mapEffectDic.Add(5, new Vector3[]
			{
				new Vector3(-24f, 258f, 0f),
				new Vector3(-71f, -155f, 0f)
			});
			this.mapEffectDic.Add(7, new Vector3[]
			{
				new Vector3(124f, 270f, 0f),
				new Vector3(-458f, 257f, 0f)
			});
			this.mapEffectDic.Add(10, new Vector3[]
			{
				new Vector3(17f, 31f, 0f)
			});
		}

		protected override void OnInitComponents()
		{
			base.IsRenderUIByOnShow = true;
			base.IsDisableRenderUIByOnHide = true;
			base.OnInitComponents();
			this.missionNameLbl = base.FindChildComponent<UILabel>("MapNameLbl", null);
			this.missionFamousNameLbl = base.FindChildComponent<UILabel>("MapFamousNameLbl", null);
			this.mapImage = base.FindChildComponent<Image>("Texture", null);
			this.legendItem = new UILegendItem(base.FindChild("LayerLeft", null));
			this.todayCountLbl = base.FindChildComponent<UILabel>("TodayCountValue", null);
			this.raidStarReward = new RaidStarReward(base.FindChild("LayerRaidStarReward", null));
			this.raidItemList = new UIRaidItemList(base.FindChild("MapItem", null));
			GameObject gameObject = base.FindChild("Close", null);
			UIView.AddMouseClickEvent(gameObject, new EventHandler<EventArgs>(this.OnClose));
			base.AddChildMouseClickEvent("StarRankBtn", new EventHandler<EventArgs>(this.OnStarRank));
			this.selMissionTopInfo = new SelMissionTopInfo(base.FindChild("LayerTop", null));
			this.panelLegend = base.FindChildComponent<UIPanel>("PanelLegend", null);
			this.InitEffectPos();
			// Both subscriptions are removed in OnDestroy after the child widgets are released.
			NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_MINGJIANG_REST_TIMES, new NotificationManager.MsgCallback(this.OnMingJiangRestTimesUpdated));
			NotificationManager.Instance.Subscribe(NotificationType.CUR_FAMOUS_STAGE_CHANGED, new NotificationManager.MsgCallback(this.CurStageChangedHandler));
			UIModelLocator.Singleton.AddUI("btn_missionclose", new UIPointObject(gameObject, new Action<object, EventArgs>(this.OnClose), 0f, false, null, false, false));
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (this.raidItemList != null)
			{
				this.raidItemList.CleanItems();
			}
			if (this.raidStarReward != null)
			{
				this.raidStarReward.Destroy();
			}
			if (this.selMissionTopInfo != null)
			{
				this.selMissionTopInfo.Destroy();
			}
			NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_MINGJIANG_REST_TIMES, new NotificationManager.MsgCallback(this.OnMingJiangRestTimesUpdated));
			NotificationManager.Instance.UnSubscribe(NotificationType.CUR_FAMOUS_STAGE_CHANGED, new NotificationManager.MsgCallback(this.CurStageChangedHandler));
		}

		private void CurStageChangedHandler(MessageObject eb)
		{
			// The payload is the new stage id, and its template's StageName replaces the
			// famous-stage title.
			int stageId = (int)eb.MsgValue;
			this.missionFamousNameLbl.text = RaidManager.Instance.GetRaidStageTemplate(stageId).StageName;
		}

		private void OnMingJiangRestTimesUpdated(MessageObject eb)
		{
			// The count is read from RaidModelLocator, not from the message payload.
			this.todayCountLbl.text = RaidModelLocator.Instance.MingJiangRestTimes.ToString();
		}

		protected override void OnShow()
		{
			base.OnShow();
			this.panelLegend.depth = 70;
			this.selMissionTopInfo.Show(this.selMissionTopInfo.ViewRoot.transform.parent, null, null, null);
			// Switches to the raid background track on every open. OnClose switches back to
			// main-city music unless PreviousView is 3118.
			AudioManager.Instance.SetBackgroundSoundType(BackgroundAudioDefine.AudioBackgroundSoundType.OnRaid);
		}

		private void OnClose(object sender, EventArgs e)
		{
			this.Hide();
			if (WindowManager.PreviousView != 3118)
			{
				AudioManager.Instance.SetBackgroundSoundType(BackgroundAudioDefine.AudioBackgroundSoundType.MainCity);
			}
			// Return routing: formation and equipment are reopened through JumpUIManager, and a
			// hero detail with a non-zero menu id is rebuilt from HeroDetailManager's saved state.
			// Any other previous view returns to the map selection at currentSelectMap.
			if (WindowManager.PreviousView == WindowType.WINDOW_FORMATION || WindowManager.PreviousView == WindowType.WINDOW_EQUIPMENT)
			{
				JumpUIManager.Singleton.Jump(0, WindowManager.PreviousView, 0);
			}
			else if (WindowManager.PreviousView == WindowType.WINDOW_HERO_DETAIL && HeroDetailManager.Singleton.currentMenuId != 0)
			{
				WindowManager.CurrentWindow = WindowType.WINDOW_HERO;
				HeroDetailManager.Singleton.OpenHeroDetail(HeroDetailManager.Singleton.currentHeroData, HeroDetailManager.Singleton.curretnTemplateID, HeroDetailManager.Singleton.currentMenuId, false, false, false);
			}
			else
			{
				WindowManager.ShowWindow(WindowType.WINDOW_SELECTMAP, this.currentSelectMap, null, 0);
			}
		}

		protected override void OnData()
		{
			base.OnData();
			// A null Data leaves the previous raid on screen.
			if (this.Data == null)
			{
				return;
			}
			// Data of any other type skips both branches and redraws the previous raidTemplate.
			if (this.Data is RaidInfoData)
			{
				this.raidInfoData = (this.Data as RaidInfoData);
				this.raidTemplate = RaidManager.Instance.GetRaidTemplate(this.raidInfoData.raidTemplateId);
			}
			else if (this.Data is RaidTemplate)
			{
				this.raidTemplate = (this.Data as RaidTemplate);
				// A bare template carries no progress record, so raidInfoData is set to null.
				this.raidInfoData = null;
			}
			this.RefreshUi();
		}

		private void RefreshUi()
		{
			// Types 1 and 2 read raidInfoData for star rewards and the stage list, so they rely on
			// Data having been a RaidInfoData. Type 3 builds its list from the famous-stage clear
			// ids instead.
			this.currentType = this.raidTemplate.RaidType;
			if (this.currentType == 1)
			{
				this.legendItem.IsActive = false;
				this.currentSelectMap = RaidConstent.SelMapType.NormalRaid;
				this.todayCountLbl.transform.parent.gameObject.SetActive(false);
				this.raidStarReward.Show(this.raidStarReward.ViewRoot.transform.parent, new int[]
				{
					this.raidInfoData.raidTemplateId,
					this.raidInfoData.recieveReward
				}, null, null);
				this.raidItemList.SetData(this.raidInfoData, RaidConstent.SelMapType.NormalRaid);
				this.missionNameLbl.gameObject.SetActive(true);
				this.missionFamousNameLbl.gameObject.SetActive(false);
				this.missionNameLbl.text = Lang.GetValue(MoudleName.raid, "mainChapterCount", new object[]
				{
					this.raidTemplate.Chapter,
					this.raidTemplate.RaidName
				});
			}
			else if (this.currentType == 2)
			{
				this.legendItem.IsActive = false;
				this.currentSelectMap = RaidConstent.SelMapType.EliteRaid;
				this.todayCountLbl.transform.parent.gameObject.SetActive(false);
				this.raidStarReward.Show(this.raidStarReward.ViewRoot.transform.parent, new int[]
				{
					this.raidInfoData.raidTemplateId,
					this.raidInfoData.recieveReward
				}, null, null);
				this.raidItemList.SetData(this.raidInfoData, RaidConstent.SelMapType.EliteRaid);
				this.missionNameLbl.gameObject.SetActive(true);
				this.missionFamousNameLbl.gameObject.SetActive(false);
				// Elite raids use the same format key as normal raids but fill it with RaidDesc
				// instead of RaidName.
				this.missionNameLbl.text = Lang.GetValue(MoudleName.raid, "mainChapterCount", new object[]
				{
					this.raidTemplate.Chapter,
					this.raidTemplate.RaidDesc
				});
			}
			else if (this.currentType == 3)
			{
				// Famous-hero raids show the legend and the daily count, hide star rewards, and
				// put RaidName in the second title label.
				this.legendItem.IsActive = true;
				this.currentSelectMap = RaidConstent.SelMapType.MingJiangRaid;
				this.legendItem.SetData(this.raidTemplate.RaidDesc);
				this.todayCountLbl.transform.parent.gameObject.SetActive(true);
				this.todayCountLbl.text = RaidModelLocator.Instance.MingJiangRestTimes.ToString();
				this.raidStarReward.Hide();
				this.raidItemList.SetData(this.GetFamousStageInfoDatas(this.raidTemplate), RaidConstent.SelMapType.MingJiangRaid);
				this.missionNameLbl.gameObject.SetActive(false);
				this.missionFamousNameLbl.gameObject.SetActive(true);
				this.missionFamousNameLbl.text = this.raidTemplate.RaidName;
			}
			// MapId 0 falls back to map "1"; for example, MapId 7 loads map "7".
			string image = (this.raidTemplate.MapId != 0) ? this.raidTemplate.MapId.ToString() : "1";
			this.mapImage.Source = ResourcePath.GetMap(image);
			this.InitMissionEffect();
		}

		private void InitMissionEffect()
		{
			// Effects are skipped below the SUPER memory mode, on low-end devices, and when no
			// raid is set.
			if (AppManager.Instance.MemMode < AppConstant.SettingLevelEnum.SUPER || AppManager.Instance.IsPubLowDevice)
			{
				return;
			}
			if (this.raidTemplate == null)
			{
				return;
			}
			// effectIndex picks the effect for each position: index 0 takes the else branch and
			// index 1 the if branch. For example, map 1 puts eff_602_pubu at (-185, -127) and
			// eff_601_shuimian at (-38, -68).
			int effectIndex = 0;
			switch (this.raidTemplate.MapId)
			{
			case 1:
				foreach (Vector3 pos in this.mapEffectDic[1])
				{
					// A new tool is created for each position and the field keeps only the last
					// one; the effects are parented under the map image, where OnHide removes
					// them.
					this.uiEffectTool = new UIEffectTool(this.mapImage.transform);
					if (effectIndex == 1)
					{
						this.uiEffectTool.SetData(pos, "eff_601_shuimian", false, 0.44f);
					}
					else
					{
						// This is the only SetData call that passes true as the third argument;
						// every other call passes false.
						this.uiEffectTool.SetData(pos, "eff_602_pubu", true, 0.44f);
					}
					effectIndex++;
				}
				break;
			case 2:
				foreach (Vector3 pos2 in this.mapEffectDic[2])
				{
					this.uiEffectTool = new UIEffectTool(this.mapImage.transform);
					if (effectIndex == 1)
					{
						this.uiEffectTool.SetData(pos2, "eff_603_wuqi", false, 0.44f);
					}
					else
					{
						this.uiEffectTool.SetData(pos2, "eff_605_kulou", false, 0.44f);
					}
					effectIndex++;
				}
				break;
			case 3:
				foreach (Vector3 pos3 in this.mapEffectDic[3])
				{
					this.uiEffectTool = new UIEffectTool(this.mapImage.transform);
					if (effectIndex == 1)
					{
						this.uiEffectTool.SetData(pos3, "eff_606_yun01-2", false, 0.44f);
					}
					else
					{
						this.uiEffectTool.SetData(pos3, "eff_606_yun03", false, 0.44f);
					}
					effectIndex++;
				}
				break;
			case 5:
				foreach (Vector3 pos4 in this.mapEffectDic[5])
				{
					this.uiEffectTool = new UIEffectTool(this.mapImage.transform);
					if (effectIndex == 1)
					{
						this.uiEffectTool.SetData(pos4, "eff_609_bing", false, 0.44f);
					}
					else
					{
						this.uiEffectTool.SetData(pos4, "eff_608_xue", false, 0.44f);
					}
					effectIndex++;
				}
				break;
			case 7:
				foreach (Vector3 pos5 in this.mapEffectDic[7])
				{
					this.uiEffectTool = new UIEffectTool(this.mapImage.transform);
					this.uiEffectTool.SetData(pos5, "eff_611_shachen", false, 0.44f);
				}
				break;
			case 10:
				foreach (Vector3 pos6 in this.mapEffectDic[10])
				{
					this.uiEffectTool = new UIEffectTool(this.mapImage.transform);
					this.uiEffectTool.SetData(pos6, "eff_613_yudian", false, 0.44f);
				}
				break;
			}
		}

		private List<FamousStageInfoData> GetFamousStageInfoDatas(RaidTemplate raidTemp)
		{
			// Stage ids for this raid come from the famous-hero raid-to-stage map, keyed by the
			// raid id.
			List<int> stageIds = RaidManager.Instance.GetRaidAndStageMapByRaidType(RaidConstent.PveBattleType.FamousHero)[raidTemp.Id];
			List<FamousStageInfoData> stageInfoDatas = new List<FamousStageInfoData>();
			int i = 0;
			int count = stageIds.Count;
			while (i < count)
			{
				// A stage counts as cleared when its id is in FamousClearId, and the list keeps
				// the order of the id list.
				FamousStageInfoData item = new FamousStageInfoData
				{
					StageId = stageIds[i],
					IsClear = RaidModelLocator.Instance.FamousClearId.Contains(stageIds[i])
				};
				stageInfoDatas.Add(item);
				i++;
			}
			return stageInfoDatas;
		}

		private void OnStarRank(object sender, EventArgs e)
		{
			// Elite raids (type 2) open ranking type 3; every other type opens type 1.
			int raidType = 1;
			if (this.currentType == 2)
			{
				raidType = 3;
			}
			WindowManager.ToggleView(WindowType.WINDOW_STARRANKING, raidType);
		}

		protected override void OnHide()
		{
			base.OnHide();
			// childCount is captured before the loop. Object.Destroy takes effect only at the end
			// of the frame, so GetChild(i) still sees the full child list while the loop runs.
			int childCount = this.mapImage.transform.childCount;
			if (childCount > 0)
			{
				for (int i = 0; i < childCount; i++)
				{
					UnityEngine.Object.Destroy(this.mapImage.transform.GetChild(i).gameObject);
				}
			}
		}
	}
}

/*
 * Shows one raid stage's details and lets the player start a battle, sweep the stage, or buy a
 * reset of its daily attempts. OnInitComponents wires the buttons and subscribes to two raid
 * notifications. OnData takes a RaidStageInfoData, looks up its stage template and fills in the
 * stars, drops, remaining-attempt text and the sweep/reset button. OnData and both notification
 * handlers recompute remainTimes and isSweep, and the click handlers read them to choose between a
 * battle, a sweep and the reset dialog. Starting a battle stores the stage template in the static
 * CurRaidStageTemplate before this window and the stage list are hidden.
 */
using Assets.Scripts.Game.Template.vip;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Moudles.MainPlayer;
using Assets.Scripts.Game.Moudles.Map;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Moudles.Shop;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Mission
{
	public class WindowMission : UIWindow
	{
		private StarsItem starsItem;

		private DropInfosDisplay dropInfos;

		/// <summary>
		/// Stage progress received through Data. Every handler reads its stageTempId and
		/// todayFinishTimes, and the notification handlers write todayFinishTimes back when a new
		/// count is reported.
		/// </summary>
		private RaidStageInfoData raidStageInfoData;

		private RaidStageTemplate stageTemplate;

		private MissionBaseInfo missionBaseInfo;

		/// <summary>
		/// Set only when a battle is requested from this window; it is looked up again by stage id
		/// rather than taken from stageTemplate.
		/// </summary>
		public static RaidStageTemplate CurRaidStageTemplate;

		/// <summary>
		/// True while attempts remain. In that state the second button sweeps; otherwise it opens
		/// the reset dialog.
		/// </summary>
		private bool isSweep;

		private SimpleButton sweepOrResetBtn;

		private SimpleButton chanllengeBtn;

		/// <summary>
		/// DailyLimitTimes minus todayFinishTimes for the current stage. At 0 the challenge button
		/// opens the reset dialog instead of starting a battle.
		/// </summary>
		private int remainTimes;

		private UILabel finishTimes;

		private Vector3 chanllengePosCached;

		/// <summary>
		/// Midpoint between the two buttons' initial positions. The challenge button moves here
		/// when the sweep/reset button is hidden.
		/// </summary>
		private Vector3 midPos;

		private UISprite resDoubleLabel;

		private UIPanel elitePanel;

		/// <summary>
		/// RaidType of the stage's raid; only type 2 shows the elite panel.
		/// </summary>
		private int currentType;

		protected override void OnInitComponents()
		{
			base.IsRenderUIByOnShow = true;
			base.IsDisableRenderUIByOnHide = false;
			base.OnInitComponents();
			this.missionBaseInfo = new MissionBaseInfo(base.FindChild("Infos", null));
			SimpleButton simpleButton = base.FindChildComponent<SimpleButton>("FormationBtn", null);
			UIView.AddMouseClickEvent(simpleButton.gameObject, new EventHandler<EventArgs>(this.OnSetFormation));
			this.chanllengeBtn = base.FindChildComponent<SimpleButton>("ChanllengeBtn", null);
			this.sweepOrResetBtn = base.FindChildComponent<SimpleButton>("SweepOrResetBtn", null);
			this.chanllengeBtn.Label = Lang.GetValue(MoudleName.raid, "btnChallenge", new object[0]);
			UIView.AddMouseClickEvent(this.sweepOrResetBtn.gameObject, new EventHandler<EventArgs>(this.OnSweepOrReset));
			UIView.AddMouseClickEvent(this.chanllengeBtn.gameObject, new EventHandler<EventArgs>(this.OnChanllenge));
			base.AddChildMouseClickEvent("Close", new EventHandler<EventArgs>(this.OnClose));
			// Both positions are captured once, before OnData can move the challenge button, so
			// midPos is always based on the initial layout.
			this.chanllengePosCached = this.chanllengeBtn.transform.localPosition;
			this.midPos = (this.sweepOrResetBtn.transform.localPosition + this.chanllengePosCached) * 0.5f;
			this.dropInfos = new DropInfosDisplay(base.FindChild("Drops", null), true, true, RewardStyle.Normal, 94, true, true);
			this.starsItem = new StarsItem(base.FindChild("Stars", null).transform);
			this.finishTimes = base.FindChildComponent<UILabel>("ChanllengeCountValue", null);
			this.resDoubleLabel = base.FindChildComponent<UISprite>("Label_ResDouble", null);
			this.elitePanel = base.FindChildComponent<UIPanel>("EliteGroup", null);
			// These subscriptions last for the window's lifetime and are removed in OnDestroy.
			NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_UPDATE_FINISH_TIMES, new NotificationManager.MsgCallback(this.NormalRestTimesHandler));
			NotificationManager.Instance.Subscribe(NotificationType.GC_RAID_NORMAL_RESET_TIMES, new NotificationManager.MsgCallback(this.NormalResetTimesHandler));
			// Registers the challenge and formation buttons with UIModelLocator under string keys,
			// paired with the same handlers their clicks use.
			UIModelLocator.Singleton.AddUI("btn_missionchallage", new UIPointObject(this.chanllengeBtn.gameObject, new Action<object, EventArgs>(this.OnChanllenge), 0.35f, false, null, false, false));
			UIModelLocator.Singleton.AddUI("btn_missionsetformation", new UIPointObject(simpleButton.gameObject, new Action<object, EventArgs>(this.OnSetFormation), 0.35f, false, null, false, false));
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_UPDATE_FINISH_TIMES, new NotificationManager.MsgCallback(this.NormalRestTimesHandler));
			NotificationManager.Instance.UnSubscribe(NotificationType.GC_RAID_NORMAL_RESET_TIMES, new NotificationManager.MsgCallback(this.NormalResetTimesHandler));
		}

		protected override void OnData()
		{
			base.OnData();
			if (this.Data is RaidStageInfoData)
			{
				this.raidStageInfoData = (RaidStageInfoData)this.Data;
				// stageTemplate is replaced on every new Data, and all later handlers read limits,
				// costs and ids from it.
				this.stageTemplate = RaidManager.Instance.GetRaidStageTemplate(this.raidStageInfoData.stageTempId);
				this.missionBaseInfo.Data = this.stageTemplate;
				this.starsItem.StarCount = this.raidStageInfoData.star;
				RaidTemplate raidTemplate = RaidManager.Instance.GetRaidTemplate(this.stageTemplate.RaidId);
				// When no raid template is found, currentType and the elite panel keep their
				// previous state.
				if (raidTemplate != null)
				{
					this.currentType = raidTemplate.RaidType;
					this.elitePanel.gameObject.SetActive(this.currentType == 2);
				}
				if (this.raidStageInfoData.star >= 1)
				{
					this.starsItem.Show(true);
				}
				else
				{
					this.starsItem.Show(false);
				}
				// Example: DailyLimitTimes 5 and todayFinishTimes 2 give remainTimes 3 and the
				// label "3/5", with a sweep button. With 5 finished the label reads "0/5" and the
				// button offers a reset.
				this.remainTimes = this.stageTemplate.DailyLimitTimes - this.raidStageInfoData.todayFinishTimes;
				this.finishTimes.text = this.remainTimes + "/" + this.stageTemplate.DailyLimitTimes;
				bool hasStar = this.raidStageInfoData.star > 0;
				// Sweeping and resetting are offered only once the stage has at least one star.
				// With no stars the button is hidden and isSweep keeps its previous value.
				this.sweepOrResetBtn.gameObject.SetActive(hasStar);
				if (hasStar)
				{
					this.isSweep = (this.remainTimes > 0);
					this.sweepOrResetBtn.Label = ((!this.isSweep) ? Lang.GetValue(MoudleName.raid, "btnReset", new object[0]) : Lang.GetValue(MoudleName.raid, "btnSweep", new object[0]));
				}
				this.chanllengeBtn.transform.localPosition = ((!hasStar) ? this.midPos : this.chanllengePosCached);
				this.dropInfos.Data = this.stageTemplate.DisplayDrop;
				// Shows the double-resource marker while ActivitysManager reports the mission
				// double as active.
				this.resDoubleLabel.gameObject.SetActive(ActivitysManager.Singleton.IsDouble(ResDoubleType.Mission));
			}
		}

		protected override void OnShow()
		{
			base.OnShow();
			// Re-shows the base info under its existing parent each time the window opens; Hide
			// deactivates it again.
			this.missionBaseInfo.Show(this.missionBaseInfo.ViewRoot.transform.parent, null, null, null);
		}

		public override void Hide()
		{
			base.Hide();
			this.missionBaseInfo.IsActive = false;
		}

		private void NormalRestTimesHandler(MessageObject eb)
		{
			// The payload is [stageTempId, todayFinishTimes]; notifications for other stages are
			// ignored.
			object[] payload = (object[])eb.MsgValue;
			int stageTempId = (int)payload[0];
			int todayFinishTimes = (int)payload[1];
			if (this.raidStageInfoData.stageTempId == stageTempId)
			{
				this.raidStageInfoData.todayFinishTimes = todayFinishTimes;
				this.remainTimes = this.stageTemplate.DailyLimitTimes - this.raidStageInfoData.todayFinishTimes;
				this.finishTimes.text = this.remainTimes + "/" + this.stageTemplate.DailyLimitTimes;
				this.isSweep = (this.remainTimes > 0);
				// The label changes only while the button is visible, that is after OnData found a
				// star. isSweep and the count text update either way.
				if (this.sweepOrResetBtn.IsActive)
				{
					this.sweepOrResetBtn.Label = ((!this.isSweep) ? Lang.GetValue(MoudleName.raid, "btnReset", new object[0]) : Lang.GetValue(MoudleName.raid, "btnSweep", new object[0]));
				}
			}
		}

		private void NormalResetTimesHandler(MessageObject eb)
		{
			object[] payload = (object[])eb.MsgValue;
			int stageTempId = (int)payload[0];
			if (this.raidStageInfoData.stageTempId == stageTempId)
			{
				// A reset clears today's finishes, so remainTimes returns to the full
				// DailyLimitTimes and isSweep becomes true whenever that limit is above zero.
				this.raidStageInfoData.todayFinishTimes = 0;
				this.remainTimes = this.stageTemplate.DailyLimitTimes - this.raidStageInfoData.todayFinishTimes;
				this.isSweep = (this.remainTimes > 0);
				if (this.sweepOrResetBtn.IsActive)
				{
					this.sweepOrResetBtn.Label = ((!this.isSweep) ? Lang.GetValue(MoudleName.raid, "btnReset", new object[0]) : Lang.GetValue(MoudleName.raid, "btnSweep", new object[0]));
				}
				this.finishTimes.text = this.remainTimes + "/" + this.stageTemplate.DailyLimitTimes;
			}
		}

		private void OnSweepOrReset(object sender, EventArgs e)
		{
			if (this.isSweep)
			{
				// Sweeping needs a 3-star clear. With 3 stars but RaidEliminate not open, this
				// method does nothing further.
				if (this.raidStageInfoData.star == 3)
				{
					if (FuncOpenManager.Instance.CheckFun(FuncType.RaidEliminate))
					{
						WindowManager.ToggleView(WindowType.WINDOW_STAGE_SWEEP, new object[]
						{
							this.stageTemplate,
							1
						});
					}
				}
				else
				{
					BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.raid, "need3Star", new object[0]));
				}
			}
			else
			{
				// With no attempts left, the same button buys another reset.
				this.ShowResetTimes();
			}
		}

		private void OnChanllenge(object sender, EventArgs e)
		{
			// Energy is checked before attempts, so a player short of energy is sent to the
			// purchase window even when no attempts remain.
			int property = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_ENERGY);
			if (property < this.stageTemplate.CostEnergy)
			{
				WindowSimpleShop.OpenWindowBuyItem(1, null, null);
			}
			else
			{
				int remainTimes = this.remainTimes;
				if (remainTimes == 0)
				{
					this.ShowResetTimes();
				}
				else
				{
					// Caches player level data first, then hides this window and the stage list
					// and sends the battle request. The guide talk check for this stage runs last.
					WindowMainPlayerLevelUp.StartCacheData();
					WindowMission.CurRaidStageTemplate = RaidManager.Instance.GetRaidStageTemplate(this.raidStageInfoData.stageTempId);
					BattleResult.SetBattleTypeViaRaidId(this.stageTemplate.RaidId, this.raidStageInfoData.stageTempId);
					WindowManager.HideWindow(WindowType.WINDOW_MISSION, false, false);
					WindowManager.HideWindow(WindowType.WINDOW_SELECT_MISSION, false, false);
					BattleResult.RequestPveBattle(this.raidStageInfoData.stageTempId, 1);
					GuideManager.Singleton.CheckRaidTalkState(this.stageTemplate.Id);
				}
			}
		}

		private void ShowResetTimes()
		{
			// The number of resets already bought for this stage selects the price row. Example:
			// with 1 used, the template for purchase 2 supplies MainLineBuyCost.
			int normalResetTimes = RaidModelLocator.Instance.GetNormalResetTimes(this.stageTemplate.Id);
			RaidBuyTimesTemplate buyTimesTemplate = RaidManager.Instance.GetBuyTimesTemplate(normalResetTimes + 1);
			int mainLineBuyCost = buyTimesTemplate.MainLineBuyCost;
			// This property value is passed to GetVipLevelTemplate as the VIP level, and that
			// level's MainLineRaidResetLimit caps the resets per stage.
			int property = PlayerModelLocator.Singleton.GetProperty(418);
			VipLevelTemplate vipLevelTemplate = ActivitysManager.Singleton.GetVipLevelTemplate(property);
			int mainLineRaidResetLimit = vipLevelTemplate.MainLineRaidResetLimit;
			// Example: a limit of 3 with 1 used leaves 2, so the confirm dialog shows the cost and
			// 2. At 0 left the code instead offers the next VIP level or states the cap.
			int num = mainLineRaidResetLimit - normalResetTimes;
			if (num > 0)
			{
				TipManager.Instance.Alert(-1, string.Format(Lang.GetValue(MoudleName.raid, "resetDesc", new object[0]), mainLineBuyCost, num), true, delegate(bool isOk)
				{
					if (isOk)
					{
						// Only the request is sent here. Within this window, the counts and labels
						// change only through the notification handlers.
						RaidCGMessage.CG_RAID_RESET_NORMAL_TIMES(this.stageTemplate.Id);
					}
				}, Lang.GetValue(MoudleName.common, "confirm", new object[0]), Lang.GetValue(MoudleName.common, "cancel", new object[0]), Lang.GetValue(MoudleName.raid, "buyItem", new object[0]), string.Empty, false, false);
			}
			else
			{
				int id = ActivitysManager.Singleton.GetMaxVipTemplate(property).Id;
				// The next VIP level is offered only if it does not exceed the highest VIP
				// template id. Example: level 4 with a maximum of 10 shows level 5's reset limit
				// and a link to recharge.
				int num2 = property + 1;
				if (num2 <= id)
				{
					VipLevelTemplate vipLevelTemplate2 = ActivitysManager.Singleton.GetVipLevelTemplate(num2);
					int mainLineRaidResetLimit2 = vipLevelTemplate2.MainLineRaidResetLimit;
					TipManager.Instance.GameAlert(-1, string.Format(Lang.GetValue(MoudleName.raid, "resetVipToDesc", new object[0]), num2, mainLineRaidResetLimit2), ResourcePath.GetCharHalfBody("npc6"), true, delegate(bool isOk)
					{
						if (isOk)
						{
							WindowManager.ToggleView(WindowType.WINDOW_RECHARGE, 1);
						}
					}, Lang.GetValue(MoudleName.raid, "gotoVip", new object[0]), Lang.GetValue(MoudleName.raid, "thinkDesc", new object[0]), string.Empty);
				}
				else
				{
					// At the top VIP level there is only an informational message, with no
					// callback.
					TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.raid, "resetLimitDesc", new object[0]), ResourcePath.GetCharHalfBody("npc6"), true, null, null, null, string.Empty);
				}
			}
		}

		private void OnClose(object sender, EventArgs e)
		{
			// Hide marks the base info inactive, and Clear then empties it; the clearing happens
			// only through the close button.
			this.Hide();
			this.missionBaseInfo.Clear();
		}

		private void OnSetFormation(object sender, EventArgs e)
		{
			WindowManager.CurrentWindow = WindowType.WINDOW_SETFORMATION;
		}
	}
}

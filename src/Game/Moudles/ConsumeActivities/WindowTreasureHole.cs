/*
 * Runs a dice-board activity window: when shown it asks the server for the board state, then shows
 * score, rank, round, countdown and dice costs from the replies and animates each roll the server
 * reports. The one-roll and ten-roll buttons send a roll request and lock the controls. The
 * dice-result message then either plays one die, walks the hero model and resolves the landing
 * square, or plays ten dice at once and jumps the model to the final square before opening a
 * reward summary. The current square is held in TreasureHoleManager.Singleton and shared by the
 * walk, the landing logic and the placement code. Fields such as NextPosition, RewardInfos,
 * MultiInt and CycleUpdate carry data from the message handlers to the delayed animation
 * callbacks, and each notification subscribed during initialisation has a matching UnSubscribe
 * call in OnDestroy.
 */
using System;

using System.Collections.Generic;

using Assets.Scripts.Core.Manager;

using Assets.Scripts.Core.World;

using Assets.Scripts.Core.World.RenderUI;

using Assets.Scripts.Core.World.UI;

using Assets.Scripts.Game.Message.Data;

using Assets.Scripts.Game.Message.Message;

using Assets.Scripts.Game.Message.ModelLocator;

using Assets.Scripts.Game.Manager;

using Assets.Scripts.Game.Moudles.ConsumeActivities;

using Assets.Scripts.Game.Moudles.Reward;

using Assets.Scripts.Game.Moudles.Shop;

using Assets.Scripts.Game.Template;

using Assets.Scripts.Game.Template.Hero;

using Assets.Scripts.Game.Template.Richman;

using Assets.Scripts.Game.UI;

using Assets.Scripts.Game.Utils;

using static CSS;

using UnityEngine;

using Assets.Scripts.Game.Widget;



namespace Assets.Scripts.Game.Moudles.ConsumeActivities

{

	public class WindowTreasureHole : UIWindow

	{

		private UILabel titleLabel;



		private UILabel timerLabel;



		private UILabel goldLabel;



		private UILabel roundTitleLabel;



		private UILabel roundValueLabel;



		private SimpleButton btnOne;



		private SimpleButton btnTen;



		private DiceCostItem oneCostItem;



		private DiceCostItem tenCostItem;



		private UISprite rewardGetFlagSprite;



		private IconButton closeButton;



		/// <summary>
		/// One view per board square, added in square order from 1 to HoleCount.
		/// </summary>
		private List<HoleItem> holeList = new List<HoleItem>();



		private UILabel pointTitleLabel;



		private UILabel pointValueLabel;



		private UILabel rankTitleLabel;



		private UILabel rankValueLabel;



		private UILabel doubleTagLabel;



		private UIEffect uiEffect;



		private UIEffect roundEffect;



		private UISpriteAnimation boxAnimation;



		private TweenPosition tweenPosition;



		private UIEffect boxEffect;



		private GameObject hideObject;



		private UIGetHoleRewardItem getHoleRewardItem;



		private UISprite shopSprite;



		private IconButton luckyDice;



		private UILabel luckyDiceCountLabel;



		private GameObject diceAniObj;



		private UISpriteAnimation diceSpriteAnimation;



		private GameObject tenDiceAnisObj;



		private List<DiceAnimationItem> tenDiceAniList = new List<DiceAnimationItem>();



		/// <summary>
		/// Indexes of the ten dice whose animations have finished; the batch counts as done once it
		/// holds ten entries, and it is cleared before each ten-roll.
		/// </summary>
		private List<int> tenDiceAniFinishList = new List<int>();



		/// <summary>
		/// Key under which the countdown is registered with TimerManager, so the same key removes
		/// it on a phase change, on expiry or on destroy.
		/// </summary>
		private string TresureHoleTimer_ID = "TresureHoleTimer_ID";



		private TimerClock TresureHoleTimer;



		private UIRenderModel playerModelChar;



		private UITexture playerBodyTexture;



		private HeroMoveTravel playerPartolMove;



		private HeroTemplate heroTemplate;



		/// <summary>
		/// Square the walk is expected to end on, computed locally before the server's square is
		/// stored; OnHandleWithHoleEvent compares the two to detect an extra jump.
		/// </summary>
		private int NextPosition;



		/// <summary>
		/// Running roll total from the server; it is passed with DiceCount to both cost items, so a
		/// change to either recomputes both costs.
		/// </summary>
		private int TotalDiceTimes;



		private int DiceCount;



		/// <summary>
		/// Gold needed for one roll, as returned by the cost item; the button handler compares it
		/// with the player's gold before it requests a roll.
		/// </summary>
		private int OneTimeCost;



		private int TenTimesCost;



		/// <summary>
		/// Points, rewards and store count of the last ten-roll, handed to the summary window once
		/// the ten-dice sequence finishes.
		/// </summary>
		private object[] seekingRewarDatas;



		/// <summary>
		/// Multiplier from the server; zero hides the double tag, and a value above zero shows it
		/// and plays the transfer effect when a square is resolved.
		/// </summary>
		private int MultiInt;



		/// <summary>
		/// Set when a new round count arrives and cleared by loadCycleUpdateEffect, so the
		/// fireworks play once, at the end of the next move.
		/// </summary>
		private bool CycleUpdate;



		/// <summary>
		/// Rewards of the latest roll, kept so the prize tip opened after the walk or the box
		/// animation can show them.
		/// </summary>
		private List<DropInfoData> RewardInfos;



		/// <summary>
		/// Activity phase from the server: 1 shows the board and runs the countdown, 2 shows the
		/// reward panel, and any other value hides the window.
		/// </summary>
		private int activityState;



		/// <summary>
		/// Looks up each child widget once, builds the square and dice views, wires the click
		/// handlers and subscribes to the server notifications this window reacts to. This
		/// subscription list must stay in step with the one in OnDestroy.
		/// </summary>
		protected override void OnInitComponents()

		{

			base.OnInitComponents();

			IsDisableRenderUIByOnHide = false;

			IsRenderUIByOnShow = true;

			this.titleLabel = this.FindChildComponent<UILabel>("Label_HoleTitle");

			this.titleLabel.text = Lang.GetValue(MoudleName.treasureHole, "treasureHoleTitle");

			this.timerLabel = this.FindChildComponent<UILabel>("Label_TimerClock");

			this.goldLabel = this.FindChildComponent<UILabel>("Label_GoldValue");

			this.roundTitleLabel = this.FindChildComponent<UILabel>("Label_RoundTitle");

			this.roundTitleLabel.text = Lang.GetValue(MoudleName.treasureHole, "currentCycle");

			this.roundValueLabel = this.FindChildComponent<UILabel>("Label_RoundValue");

			this.btnOne = this.FindChildComponent<SimpleButton>("SimpleButton_One");

			this.btnOne.Label = Lang.GetValue(MoudleName.treasureHole, "btnsName", 1);

			this.btnTen = this.FindChildComponent<SimpleButton>("SimpleButton_Ten");

			this.btnTen.Label = Lang.GetValue(MoudleName.treasureHole, "btnsName", 10);

			this.oneCostItem = new DiceCostItem(this.FindChild("OneTip"), 1);

			this.tenCostItem = new DiceCostItem(this.FindChild("TenTip"), 10);

			this.pointTitleLabel = this.FindChildComponent<UILabel>("Label_PointTitle");

			this.pointTitleLabel.text = Lang.GetValue(MoudleName.treasureHole, "currentPoint");

			this.pointValueLabel = this.FindChildComponent<UILabel>("Label_PointValue");

			this.rankTitleLabel = this.FindChildComponent<UILabel>("Label_RankTitle");

			this.rankTitleLabel.text = Lang.GetValue(MoudleName.treasureHole, "currentRank");

			this.rankValueLabel = this.FindChildComponent<UILabel>("Label_RankValue");

			this.doubleTagLabel = this.FindChildComponent<UILabel>("DubleTag");

			this.doubleTagLabel.gameObject.SetActive(false);

			this.shopSprite = this.FindChildComponent<UISprite>("IconButton_MysteryShop");

			this.luckyDice = this.FindChildComponent<IconButton>("IconButton_LuckyDice");

			this.luckyDiceCountLabel = this.FindChildComponent<UILabel>("Label_LuckyDiceCount");

			this.playerBodyTexture = this.FindChildComponent<UITexture>("Body");

			this.playerPartolMove = this.FindChildComponent<HeroMoveTravel>("Model");

			// Squares are numbered from 1, so HolePosList and the grid template lookup need
			// entries for indexes 1 through HoleCount; the first square is drawn at double size.
			for (int i = 1; i <= TreasureHoleManager.Singleton.HoleCount; i++)

			{

				HoleItem holeItem = new HoleItem(this.FindChild("Center").transform);

				holeItem.SetPosition(TreasureHoleManager.Singleton.HolePosList[i]);

				holeItem.SetGridData(TreasureHoleManager.Singleton.GetRichmanGridTemplate(i));

				if (i == 1)

				{

					holeItem.ViewRoot.transform.localScale = new Vector3(2f, 2f, 1f);

				}

				this.holeList.Add(holeItem);

			}

			this.InitModel();

			this.hideObject = this.FindChild("HideObject");

			this.getHoleRewardItem = new UIGetHoleRewardItem(this.FindChildComponent<Transform>("GetRewardObject"));

			this.getHoleRewardItem.Hide();

			this.diceAniObj = this.FindChild("DiceAniObj");

			this.diceSpriteAnimation = this.FindChildComponent<UISpriteAnimation>("DiceAnimation");

			this.diceSpriteAnimation.Pause();

			this.diceAniObj.SetActive(false);

			this.tenDiceAnisObj = this.FindChild("TenDiceAniObj");

			// Ten dice views named DiceAniItem0 to DiceAniItem9; each gets its own index so its
			// finish callback can report which die ended.
			for (int j = 0; j < 10; j++)

			{

				DiceAnimationItem diceAnimationItem = new DiceAnimationItem(this.FindChild("DiceAniItem" + j), j, new Action<int>(this.TenDiceAniPlayFinishCallBack));

				this.tenDiceAniList.Add(diceAnimationItem);

			}

			this.tenDiceAnisObj.SetActive(false);

			this.uiEffect = new UIEffect(this.FindChild("UIEffect").transform);

			this.roundEffect = new UIEffect(this.FindChild("roundEffect").transform);

			// The box sprite animation and its drop tween sit on the same object, which stays
			// hidden and paused until a prop or random square is resolved.
			this.boxAnimation = this.FindChildComponent<UISpriteAnimation>("BoxAnimation");

			this.boxAnimation.Pause();

			this.boxAnimation.gameObject.SetActive(false);

			this.tweenPosition = this.FindChildComponent<TweenPosition>("BoxAnimation");

			this.boxEffect = new UIEffect(this.FindChild("boxEffect").transform);

			this.rewardGetFlagSprite = this.FindChildComponent<UISprite>("RewardGetFlag");

			this.rewardGetFlagSprite.gameObject.SetActive(false);

			this.closeButton = this.FindChildComponent<IconButton>("IconButton_Close");

			this.AddChildMouseClickEvent("IconButton_Close", new EventHandler<EventArgs>(this.OnClose));

			this.AddChildMouseClickEvent("IconButton_MysteryShop", new EventHandler<EventArgs>(this.OnShopOpen));

			this.AddChildMouseClickEvent("IconButton_LuckyDice", new EventHandler<EventArgs>(this.OnLuckyDice));

			this.AddChildMouseClickEvent("IconButton_RoundReward", new EventHandler<EventArgs>(this.OnRoundReward));

			this.AddChildMouseClickEvent("IconButton_Rank", new EventHandler<EventArgs>(this.OnRank));

			UIView.AddMouseClickEvent(this.btnOne.gameObject, new EventHandler<EventArgs>(this.OnBtnOneClick));

			UIView.AddMouseClickEvent(this.btnTen.gameObject, new EventHandler<EventArgs>(this.OnBtnTenClick));

			// Property-change notifications are keyed by the event name with the property number
			// appended; both gold properties refresh the same label.
			NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + 410, new NotificationManager.MsgCallback(this.UpdateGold));

			NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + 409, new NotificationManager.MsgCallback(this.UpdateGold));

			NotificationManager.Instance.Subscribe("GC_RICH_MAN", new NotificationManager.MsgCallback(this.GC_RICH_MAN));

			NotificationManager.Instance.Subscribe("GC_CONSUME_ACTIVITY_UPDATE_STATE", new NotificationManager.MsgCallback(this.ConsumeActivityStateChanged));

			NotificationManager.Instance.Subscribe("GC_RICH_UPDATE_TOTAL_CYCLE", new NotificationManager.MsgCallback(this.GC_RICH_UPDATE_TOTAL_CYCLE));

			NotificationManager.Instance.Subscribe("GC_RICH_UPDATE_SCORE", new NotificationManager.MsgCallback(this.GC_RICH_UPDATE_SCORE));

			NotificationManager.Instance.Subscribe("GC_RICH_DICE_RESULT", new NotificationManager.MsgCallback(this.GC_RICH_DICE_RESULT));

			NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + 474, new NotificationManager.MsgCallback(this.UpdateDiceCount));

			NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + 475, new NotificationManager.MsgCallback(this.UpdateLuckyDiceCount));

			NotificationManager.Instance.Subscribe("GC_RICH_UPDATE_MULTI", new NotificationManager.MsgCallback(this.GC_RICH_UPDATE_MULTI));

			NotificationManager.Instance.Subscribe("GC_RICH_UPDATE_TOTAL_DICE_TIMES", new NotificationManager.MsgCallback(this.GC_RICH_UPDATE_TOTAL_DICE_TIMES));

			NotificationManager.Instance.Subscribe("GC_RICHMAN_BTNS_GRAY", new NotificationManager.MsgCallback(this.GC_RICHMAN_BTNS_GRAY));

			NotificationManager.Instance.Subscribe("GC_RICH_RECIEVE_CYCLE_REWARD_SUCC", new NotificationManager.MsgCallback(this.OnReceiveRewardSuccHandler));

			NotificationManager.Instance.Subscribe("GC_CONSUME_ACTIVITY_RANK_UPDATE", new NotificationManager.MsgCallback(this.OnRefreshCurrentRank));

		}



		/// <summary>
		/// Only caches the hero template; the model itself is created later through
		/// LingDiManager.CreateModel whenever a stand or run pose is needed.
		/// </summary>
		private void InitModel()

		{

			this.heroTemplate = HeroManager.Singleton.GetHeroTemplate(PlayerModelLocator.Singleton.character.templateId);

		}



		/// <summary>
		/// Requests the full board state, whose reply GC_RICH_MAN handles, and fills the gold and
		/// lucky dice labels from local data in the meantime. DiceCount is read here so that the
		/// costs computed on that reply have it.
		/// </summary>
		protected override void OnShow()

		{

			base.OnShow();

			RichmanCGMessage.CG_RICH_MAN();

			this.goldLabel.text = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.TotalGold);

			this.DiceCount = PlayerModelLocator.Singleton.GetProperty(474);

			this.UpdateLuckyDiceCount(null);

		}



		/// <summary>
		/// Matches each subscription made in OnInitComponents with the same key and handler, and
		/// detaches and removes the countdown if one was created.
		/// </summary>
		protected override void OnDestroy()

		{

			base.OnDestroy();

			this.holeList.Clear();

			this.tenDiceAniList.Clear();

			this.tenDiceAniFinishList.Clear();

			if (this.TresureHoleTimer != null)

			{

				this.TresureHoleTimer.OnUpdate -= new Action<float>(this.OnTreasureHoleTimerUpdate);

				TimerManager.Instance.Remove(this.TresureHoleTimer_ID);

			}

			NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + 410, new NotificationManager.MsgCallback(this.UpdateGold));

			NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + 409, new NotificationManager.MsgCallback(this.UpdateGold));

			NotificationManager.Instance.UnSubscribe("GC_RICH_MAN", new NotificationManager.MsgCallback(this.GC_RICH_MAN));

			NotificationManager.Instance.UnSubscribe("GC_CONSUME_ACTIVITY_UPDATE_STATE", new NotificationManager.MsgCallback(this.ConsumeActivityStateChanged));

			NotificationManager.Instance.UnSubscribe("GC_RICH_UPDATE_TOTAL_CYCLE", new NotificationManager.MsgCallback(this.GC_RICH_UPDATE_TOTAL_CYCLE));

			NotificationManager.Instance.UnSubscribe("GC_RICH_UPDATE_SCORE", new NotificationManager.MsgCallback(this.GC_RICH_UPDATE_SCORE));

			NotificationManager.Instance.UnSubscribe("GC_RICH_DICE_RESULT", new NotificationManager.MsgCallback(this.GC_RICH_DICE_RESULT));

			NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + 474, new NotificationManager.MsgCallback(this.UpdateDiceCount));

			NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + 475, new NotificationManager.MsgCallback(this.UpdateLuckyDiceCount));

			NotificationManager.Instance.UnSubscribe("GC_RICH_UPDATE_MULTI", new NotificationManager.MsgCallback(this.GC_RICH_UPDATE_MULTI));

			NotificationManager.Instance.UnSubscribe("GC_RICH_UPDATE_TOTAL_DICE_TIMES", new NotificationManager.MsgCallback(this.GC_RICH_UPDATE_TOTAL_DICE_TIMES));

			NotificationManager.Instance.UnSubscribe("GC_RICHMAN_BTNS_GRAY", new NotificationManager.MsgCallback(this.GC_RICHMAN_BTNS_GRAY));

			NotificationManager.Instance.UnSubscribe("GC_RICH_RECIEVE_CYCLE_REWARD_SUCC", new NotificationManager.MsgCallback(this.OnReceiveRewardSuccHandler));

			NotificationManager.Instance.UnSubscribe("GC_CONSUME_ACTIVITY_RANK_UPDATE", new NotificationManager.MsgCallback(this.OnRefreshCurrentRank));

		}



		/// <summary>
		/// Starts or stops the countdown label. leftTime is in milliseconds and is handed to
		/// TimerManager in seconds; for example, 90000 becomes 90. Outside phase 1 the label is
		/// hidden and the timer removed. In phase 1 the old handler is detached first so that
		/// repeated calls do not attach it twice, and a zero or negative time only hides the label.
		/// </summary>
		private void SetTimerClock(long leftTime)

		{

			if (this.activityState != 1)

			{

				this.timerLabel.gameObject.SetActive(false);

				if (this.TresureHoleTimer != null)

				{

					this.TresureHoleTimer.OnUpdate -= new Action<float>(this.OnTreasureHoleTimerUpdate);

				}

				TimerManager.Instance.Remove(this.TresureHoleTimer_ID);

				return;

			}

			if (this.TresureHoleTimer != null)

			{

				this.TresureHoleTimer.OnUpdate -= new Action<float>(this.OnTreasureHoleTimerUpdate);

			}

			if (leftTime <= 0L)

			{

				this.timerLabel.gameObject.SetActive(false);

				return;

			}

			this.TresureHoleTimer = TimerManager.Instance.Add(this.TresureHoleTimer_ID, (double)((float)leftTime / 1000f), -1.0, 1, 1000);

			this.timerLabel.text = ((this.activityState == 1) ? (Lang.GetValue(MoudleName.treasureHole, "activityTimer") + DataTypeHelper.formatDay(this.TresureHoleTimer.LeftTime, false)) : (Lang.GetValue(MoudleName.treasureHole, "rewardTimer") + DataTypeHelper.formatDay(this.TresureHoleTimer.LeftTime, false)));

			this.TresureHoleTimer.OnUpdate += new Action<float>(this.OnTreasureHoleTimerUpdate);

		}



		/// <summary>
		/// Runs on each timer tick. Once the time left reaches zero it detaches itself and removes
		/// the timer, leaving the last text on the label; otherwise it rewrites the label with the
		/// formatted time left.
		/// </summary>
		private void OnTreasureHoleTimerUpdate(float t)

		{

			if (this.TresureHoleTimer.LeftTime <= 0L)

			{

				this.TresureHoleTimer.OnUpdate -= new Action<float>(this.OnTreasureHoleTimerUpdate);

				TimerManager.Instance.Remove(this.TresureHoleTimer_ID);

				return;

			}

			this.timerLabel.text = ((this.activityState == 1) ? (Lang.GetValue(MoudleName.treasureHole, "activityTimer") + DataTypeHelper.formatDay(this.TresureHoleTimer.LeftTime, false)) : (Lang.GetValue(MoudleName.treasureHole, "rewardTimer") + DataTypeHelper.formatDay(this.TresureHoleTimer.LeftTime, false)));

		}



		/// <summary>
		/// Runs when the single-roll walk ends. It hides the die, switches the model back to a
		/// stand pose facing the angle set for its new square, resolves the square one second later
		/// and plays the round effect if a new round arrived.
		/// </summary>
		private void OnMoveCallBack()

		{

			this.diceAniObj.SetActive(false);

			this.playerModelChar = LingDiManager.CreateModel(this.playerModelChar, this.heroTemplate.Model, this.playerBodyTexture, "stand", new Action<UIRenderModel>(delegate(UIRenderModel model)

			{

				int currentHoleIndex = TreasureHoleManager.Singleton.CurrentHoleIndex;

				int heroAngle = TreasureHoleManager.Singleton.HeroPosAngles[currentHoleIndex];

				model.model.obj.transform.localEulerAngles = new Vector3(0f, (float)heroAngle, 0f);

			}));

			GameUtils.DelayExcute(1f, delegate

			{

				this.OnHandleWithHoleEvent();

			});

			this.loadCycleUpdateEffect();

		}



		/// <summary>
		/// Clears the manager's record of received round rewards when the window closes, then
		/// returns to the activity list window.
		/// </summary>
		private void OnClose(object sender, EventArgs e)

		{

			this.Hide();

			TreasureHoleManager.Singleton.HasRecieveCycleRewardIds.Clear();

			WindowManager.ShowWindow(Constant.WindowType.WINDOW_CONSUMEACTIVITIES, null, null, 0);

		}



		private void OnShopOpen(object sender, EventArgs e)

		{

			WindowManager.ToggleView(Constant.WindowType.WINDOW_TREASUREHOLE_SHOP, null);

		}



		private void OnRoundReward(object sender, EventArgs e)

		{

			WindowManager.ToggleView(Constant.WindowType.WINDOW_ROUNDREWARD, null);

		}



		private void OnLuckyDice(object sender, EventArgs e)

		{

			WindowManager.ToggleView(Constant.WindowType.WINDOW_LUCKYDICE, null);

		}



		private void OnRank(object sender, EventArgs e)

		{

			WindowManager.ToggleView(Constant.WindowType.WINDOW_WISHINGTREERANK, 2);

		}



		/// <summary>
		/// Refuses the roll with a tip when the single-roll cost exceeds the player's gold. If a
		/// shop is pending, the player must first confirm skipping it, and OnOneSkipCallBack sends
		/// the roll instead. The controls stay locked until the result animation unlocks them.
		/// </summary>
		private void OnBtnOneClick(object sender, EventArgs e)

		{

			if (this.OneTimeCost > PlayerModelLocator.Singleton.TotalGold)

			{

				TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "tipNoGold"), null, Styles.STYLE_GREEN_TIP_Label, null, string.Empty);

				return;

			}

			if (TreasureHoleManager.Singleton.HasStore)

			{

				string text = Lang.GetValue(MoudleName.treasureHole, "shopSkipTip");

				TipManager.Instance.Alert(-1, text, true, new Action<bool>(this.OnOneSkipCallBack), Lang.GetValue(MoudleName.common, "confirm"), Lang.GetValue(MoudleName.common, "cancel"), Lang.GetValue(MoudleName.treasureHole, "shopSkipTitle"), string.Empty, false, false);

				return;

			}

			// The one-roll button sends 0 and the ten-roll button sends 1;
			// HandleWithRichDiceResult treats rollType 0 as a single roll and any other value as
			// ten.
			RichmanCGMessage.CG_RICH_ROLL_DICE(0);

			this.SetBtnsEnable(false);

		}



		/// <summary>
		/// Confirming sends the roll, hides the shop icon because the shop is skipped, and locks
		/// the controls; cancelling leaves everything as it was.
		/// </summary>
		private void OnOneSkipCallBack(bool ok)

		{

			if (ok)

			{

				RichmanCGMessage.CG_RICH_ROLL_DICE(0);

				this.shopSprite.gameObject.SetActive(false);

				this.SetBtnsEnable(false);

			}

		}



		private void OnTenSkipCallBack(bool ok)

		{

			if (ok)

			{

				RichmanCGMessage.CG_RICH_ROLL_DICE(1);

				this.shopSprite.gameObject.SetActive(false);

				this.SetBtnsEnable(false);

			}

		}



		/// <summary>
		/// Makes the same checks as the single roll, but against the ten-roll cost and with roll
		/// type 1.
		/// </summary>
		private void OnBtnTenClick(object sender, EventArgs e)

		{

			if (this.TenTimesCost > PlayerModelLocator.Singleton.TotalGold)

			{

				TipManager.Instance.Bubble(Lang.GetValue(MoudleName.faction, "tipNoGold"), null, Styles.STYLE_GREEN_TIP_Label, null, string.Empty);

				return;

			}

			if (TreasureHoleManager.Singleton.HasStore)

			{

				string text = Lang.GetValue(MoudleName.treasureHole, "shopSkipTip");

				TipManager.Instance.Alert(-1, text, true, new Action<bool>(this.OnTenSkipCallBack), Lang.GetValue(MoudleName.common, "confirm"), Lang.GetValue(MoudleName.common, "cancel"), Lang.GetValue(MoudleName.treasureHole, "shopSkipTitle"), string.Empty, false, false);

				return;

			}

			RichmanCGMessage.CG_RICH_ROLL_DICE(1);

			this.SetBtnsEnable(false);

		}



		private void UpdateGold(MessageObject eb = null)

		{

			this.goldLabel.text = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.TotalGold);

		}



		/// <summary>
		/// MsgValue carries the time left. The phase comes from the first activity of type 2 in the
		/// shared list and stays unchanged if there is none. The timer is reset before the view
		/// switches to the new phase.
		/// </summary>
		private void ConsumeActivityStateChanged(MessageObject eb)

		{

			int leftTime = (int)eb.MsgValue;

			foreach (ConsumeActivityInfoData consumeActivityInfoData in ActivityModelLocator.Instance.consumeActivityList)

			{

				if (consumeActivityInfoData.activityType == 2)

				{

					this.activityState = consumeActivityInfoData.state;

					break;

				}

			}

			this.SetTimerClock(leftTime);

			this.OnActivityStateChange();

		}



		/// <summary>
		/// Handles the reply to the board-state request: it updates the labels, shop icon and
		/// double tag, restarts the countdown and recomputes the dice costs. activityState must be
		/// set before UpDateUiInfos, which applies the phase.
		/// </summary>
		private void GC_RICH_MAN(MessageObject eb)

		{

			object[] values = (object[])eb.MsgValue;

			int holeIndex = (int)values[0];

			int score = (int)values[1];

			int rank = (int)values[2];

			int totalCycle = (int)values[3];

			bool hasStore = (bool)values[5];

			int leftTime = (int)values[6];

			this.activityState = (int)values[7];

			this.MultiInt = (int)values[8];

			this.TotalDiceTimes = (int)values[9];

			// The score and rank come from fixed slots in the server array; slot 4 is not
			// read here.
			this.UpDateUiInfos(score, rank, totalCycle, hasStore, this.MultiInt);

			this.SetTimerClock(leftTime);

			// Uses the DiceCount cached by OnShow or UpdateDiceCount, since this handler reads no
			// dice count from the message.
			this.UpdateDiceCostItem(this.DiceCount, this.TotalDiceTimes);

			// The model is placed through the CreateModel callback, so position and facing are
			// applied once the model exists.
			if (this.activityState == 1)

			{

				// Only while the activity is running is the model placed on the square from the
				// server, using the hole index captured from this message.
				this.playerModelChar = LingDiManager.CreateModel(this.playerModelChar, this.heroTemplate.Model, this.playerBodyTexture, "stand", new Action<UIRenderModel>(delegate(UIRenderModel model)

				{

					this.playerPartolMove.transform.localPosition = TreasureHoleManager.Singleton.HolePosList[holeIndex];

					int heroAngle = TreasureHoleManager.Singleton.HeroPosAngles[holeIndex];

					model.model.obj.transform.localEulerAngles = new Vector3(0f, (float)heroAngle, 0f);

				}));

			}

			// Re-evaluates the round-reward flag from the manager after the board state changes.
			this.OnReceiveRewardSuccHandler(null);

		}



		/// <summary>
		/// Besides updating the label, it marks a new round so the fireworks play when the current
		/// move ends, and it re-checks the round-reward flag.
		/// </summary>
		private void GC_RICH_UPDATE_TOTAL_CYCLE(MessageObject eb)

		{

			int totalCycle = (int)eb.MsgValue;

			this.roundValueLabel.text = totalCycle.ToString();

			this.CycleUpdate = true;

			this.OnReceiveRewardSuccHandler(null);

		}



		/// <summary>
		/// values[0] is the score and values[1] the rank; a rank of zero or less shows the
		/// not-ranked text instead of a number.
		/// </summary>
		private void GC_RICH_UPDATE_SCORE(MessageObject eb)

		{

			object[] values = (object[])eb.MsgValue;

			int score = (int)values[0];

			int rank = (int)values[1];

			this.pointValueLabel.text = score.ToString();

			this.rankValueLabel.text = ((rank > 0) ? Lang.GetValue(MoudleName.rank, "rankCount", rank) : Lang.GetValue(MoudleName.rank, "weiShangbang"));

		}



		/// <summary>
		/// Unpacks the roll result: roll type, rolled points, the server's final square, the
		/// rewards and the store count. RewardInfos goes into the field because the prize tip opens
		/// only after the animation.
		/// </summary>
		private void GC_RICH_DICE_RESULT(MessageObject eb)

		{

			object[] values = (object[])eb.MsgValue;

			int rollType = (int)values[0];

			List<int> points = (List<int>)values[1];

			int currentPoint = (int)values[2];

			this.RewardInfos = (List<DropInfoData>)values[3];

			int storeCount = (int)values[4];

			this.HandleWithRichDiceResult(rollType, points, currentPoint, this.RewardInfos, storeCount);

		}



		/// <summary>
		/// Re-reads the dice count from the player's properties and recomputes both costs with it.
		/// </summary>
		private void UpdateDiceCount(MessageObject eb = null)

		{

			this.DiceCount = PlayerModelLocator.Singleton.GetProperty(474);

			this.UpdateDiceCostItem(this.DiceCount, this.TotalDiceTimes);

		}



		/// <summary>
		/// Shows the count as, for example, "x3" for 3, and hides the button when the count is zero
		/// or negative.
		/// </summary>
		private void UpdateLuckyDiceCount(MessageObject eb = null)

		{

			int property = PlayerModelLocator.Singleton.GetProperty(475);

			this.luckyDiceCountLabel.text = string.Format("x{0}", property);

			this.luckyDice.gameObject.SetActive(property > 0);

		}



		/// <summary>
		/// Only stores the multiplier; the tag is refreshed the next time a square is resolved or
		/// the board state is reloaded.
		/// </summary>
		private void GC_RICH_UPDATE_MULTI(MessageObject eb)

		{

			this.MultiInt = (int)eb.MsgValue;

		}



		/// <summary>
		/// Stores the new roll total and recomputes both costs with the cached dice count.
		/// </summary>
		private void GC_RICH_UPDATE_TOTAL_DICE_TIMES(MessageObject eb)

		{

			this.TotalDiceTimes = (int)eb.MsgValue;

			this.UpdateDiceCostItem(this.DiceCount, this.TotalDiceTimes);

		}



		/// <summary>
		/// Shows the round-reward flag whenever the manager says it can be shown; it is called
		/// after board, round and reward-received updates.
		/// </summary>
		private void OnReceiveRewardSuccHandler(MessageObject eb = null)

		{

			bool active = TreasureHoleManager.Singleton.IsCanRoundRewardFlagShow();

			this.rewardGetFlagSprite.gameObject.SetActive(active);

		}



		/// <summary>
		/// Reads the rank held by the manager rather than the message, using the same not-ranked
		/// rule as the score update.
		/// </summary>
		private void OnRefreshCurrentRank(MessageObject eb = null)

		{

			int currentRank = TreasureHoleManager.Singleton.currentRank;

			this.rankValueLabel.text = ((currentRank > 0) ? Lang.GetValue(MoudleName.rank, "rankCount", currentRank) : Lang.GetValue(MoudleName.rank, "weiShangbang"));

		}



		/// <summary>
		/// Each cost item computes a cost from the dice owned and the running roll total and
		/// returns it; the returned values drive the gold checks in the button handlers.
		/// </summary>
		private void UpdateDiceCostItem(int diceCount, int totalDiceTimes)

		{

			this.OneTimeCost = this.oneCostItem.UpdateCostInfo(diceCount, totalDiceTimes);

			this.TenTimesCost = this.tenCostItem.UpdateCostInfo(diceCount, totalDiceTimes);

		}



		/// <summary>
		/// A multi of 2, for example, shows the double tag formatted with 2, while 0 hides it. The
		/// method ends by applying the current phase.
		/// </summary>
		private void UpDateUiInfos(int score, int rank, int totalCycle, bool hasStore, int multi)

		{

			this.roundValueLabel.text = totalCycle.ToString();

			this.pointValueLabel.text = score.ToString();

			this.rankValueLabel.text = ((rank > 0) ? Lang.GetValue(MoudleName.rank, "rankCount", rank) : Lang.GetValue(MoudleName.rank, "weiShangbang"));

			this.shopSprite.gameObject.SetActive(hasStore);

			this.doubleTagLabel.text = Lang.GetValue(MoudleName.treasureHole, "doubleTag", multi);

			this.doubleTagLabel.gameObject.SetActive(multi > 0);

			this.OnActivityStateChange();

		}



		/// <summary>
		/// Phase 1 shows the board and hides the reward panel, phase 2 hides the board and shows
		/// the reward panel under its own parent, and any other phase calls Hide. The hero model is
		/// visible only in phase 1, and only after it has been created.
		/// </summary>
		private void OnActivityStateChange()

		{

			if (this.activityState == 1)

			{

				this.hideObject.SetActive(true);

				this.getHoleRewardItem.Hide();

			}

			else if (this.activityState == 2)

			{

				this.hideObject.SetActive(false);

				this.getHoleRewardItem.Show(this.getHoleRewardItem.ViewRoot.transform.parent, 2);

			}

			else

			{

				this.Hide();

			}

			if (this.playerModelChar != null && this.playerModelChar.model != null)

			{

				this.playerModelChar.model.obj.SetActive(this.activityState == 1);

			}

		}



		/// <summary>
		/// A single roll keeps the old square in the manager until the walk begins, because the
		/// walk needs the starting square. A ten-roll has no walk, so the server's square is stored
		/// at once and the data for the summary window is bundled for later.
		/// </summary>
		private void HandleWithRichDiceResult(int rollType, List<int> point, int currentPoint, List<DropInfoData> rewardInfo, int storeCount)

		{

			if (rollType == 0)

			{

				this.OnDiceAnimationPlay(point[0], currentPoint);

			}

			else

			{

				TreasureHoleManager.Singleton.CurrentHoleIndex = currentPoint;

				this.OnTenDiceAnimationPlay(point);

				object[] array = new object[]

				{

					point,

					rewardInfo,

					storeCount

				};

				this.seekingRewarDatas = array;

			}

		}



		/// <summary>
		/// Shakes and animates the die for two seconds, then freezes it on the frame named after
		/// the point, for example "DiceAniUI_04" for 4, and starts the walk.
		/// </summary>
		private void OnDiceAnimationPlay(int point, int currentPoint)

		{

			this.diceAniObj.SetActive(true);

			this.diceSpriteAnimation.Play();

			iTween.ShakePosition(this.diceAniObj.gameObject, iTween.Hash(new object[]

			{

				"x",

				0.01f,

				"y",

				0.01f,

				"time",

				2f

			}));

			GameUtils.DelayExcute(2f, delegate

			{

				this.diceSpriteAnimation.Pause();

				UISprite diceSprite = this.diceSpriteAnimation.GetComponent<UISprite>();

				diceSprite.spriteName = "DiceAniUI_0" + point;

				this.OnRoleModleMove(point, currentPoint);

			});

		}



		/// <summary>
		/// Order matters here: the old square is read, and NextPosition is computed, while
		/// CurrentHoleIndex still holds the old square; only then is the server's square stored. If
		/// NextPosition comes out as 7 but the server reports 12, OnHandleWithHoleEvent later
		/// treats the landing as a jump. The run pose is set up and the walk is started from the
		/// old square with the rolled points, with OnMoveCallBack as its completion callback.
		/// </summary>
		private void OnRoleModleMove(int point, int currentPoint)

		{

			int currentIndex = TreasureHoleManager.Singleton.CurrentHoleIndex;

			this.NextPosition = TreasureHoleManager.Singleton.GetCurrentHoleIndexAddStep(point);

			TreasureHoleManager.Singleton.CurrentHoleIndex = currentPoint;

			this.playerModelChar = LingDiManager.CreateModel(this.playerModelChar, this.heroTemplate.Model, this.playerBodyTexture, "run", delegate(UIRenderModel model)

			{

				this.playerPartolMove.Move(model, currentIndex, point, 0.4f, new Action(this.OnMoveCallBack));

			});

		}



		/// <summary>
		/// points needs at least as many entries as there are dice views, which is ten, or the
		/// indexing throws; die i shows points[i].
		/// </summary>
		private void OnTenDiceAnimationPlay(List<int> points)

		{

			this.tenDiceAniFinishList.Clear();

			this.tenDiceAnisObj.SetActive(true);

			for (int i = 0; i < this.tenDiceAniList.Count; i++)

			{

				DiceAnimationItem diceAnimationItem = this.tenDiceAniList[i];

				diceAnimationItem.OnDiceAnimationItemPlay(points[i]);

			}

		}



		/// <summary>
		/// Counts finished dice. When the tenth arrives, the rest runs on timers: after 1 s the
		/// dice hide, the shop icon follows the manager, and the model jumps to the final square
		/// with a transfer effect; after 2 s the round effect plays if flagged; after 4 s the
		/// summary window opens and the controls unlock. The count is by entries, so a die
		/// reporting twice would count twice.
		/// </summary>
		private void TenDiceAniPlayFinishCallBack(int index)

		{

			this.tenDiceAniFinishList.Add(index);

			if (this.tenDiceAniFinishList.Count == 10)

			{

				GameUtils.DelayExcute(1f, delegate

				{

					this.tenDiceAnisObj.SetActive(false);

					this.shopSprite.gameObject.SetActive(TreasureHoleManager.Singleton.HasStore);

					this.loadEffectTransfer();

					int currentHoleIndex = TreasureHoleManager.Singleton.CurrentHoleIndex;

					this.playerPartolMove.transform.localPosition = TreasureHoleManager.Singleton.HolePosList[currentHoleIndex];

					int heroAngle = TreasureHoleManager.Singleton.HeroPosAngles[currentHoleIndex];

					this.playerModelChar.model.obj.transform.localEulerAngles = new Vector3(0f, (float)heroAngle, 0f);

				});

				GameUtils.DelayExcute(2f, delegate

				{

					this.loadCycleUpdateEffect();

				});

				GameUtils.DelayExcute(4f, delegate

				{

					WindowManager.ToggleView(Constant.WindowType.WINDOW_SEEKINGREWARD, this.seekingRewarDatas);

					this.SetBtnsEnable(true);

				});

			}

		}



		/// <summary>
		/// Resolves the square the player stands on after a single roll and unlocks the controls. A
		/// mismatch between NextPosition and the current square forces the jump branch, which
		/// teleports the model and calls this method again with the two equal. A jump square
		/// reached that way is not handled again, which ends the recursion. Type 0 opens the prize
		/// tip, types 1 and 2 the box, type 3 the shop; type 5 and other values do nothing.
		/// </summary>
		private void OnHandleWithHoleEvent()

		{

			this.SetBtnsEnable(true);

			int currentHoleIndex = TreasureHoleManager.Singleton.CurrentHoleIndex;

			RichmanGridTemplate richmanGridTemplate = TreasureHoleManager.Singleton.GetRichmanGridTemplate(currentHoleIndex);

			this.OnHandleWithHoleEvent_Double();

			if (TreasureHoleManager.Singleton.HasStore)

			{

				this.shopSprite.gameObject.SetActive(true);

			}

			else

			{

				this.shopSprite.gameObject.SetActive(false);

			}

			int gridType;

			if (this.NextPosition != currentHoleIndex)

			{

				gridType = 4;

			}

			else

			{

				// Landing exactly on a jump square, with no extra move from the server, needs no
				// action here.
				if (this.NextPosition == currentHoleIndex && richmanGridTemplate.GridType == 4)

				{

					return;

				}

				gridType = richmanGridTemplate.GridType;

			}

			switch (gridType)

			{

			case 0:

				this.OnHandleWithHoleEvent_Start();

				break;

			case 1:

				this.OnHandleWithHoleEvent_PropsItem();

				break;

			case 2:

				this.OnHandleWithHoleEvent_Random();

				break;

			case 3:

				this.OnHandleWithHoleEvent_Shop();

				break;

			case 4:

				this.OnHandleWithHoleEvent_Move();

				break;

			case 5:

				return;

			}

		}



		/// <summary>
		/// The start square shows the roll's rewards directly, without the box animation.
		/// </summary>
		private void OnHandleWithHoleEvent_Start()

		{

			WindowPrizeTip.OpenPrizeTip(this.RewardInfos, string.Empty, null);

		}



		private void OnHandleWithHoleEvent_PropsItem()

		{

			this.BoxAnimationPlay();

		}



		private void OnHandleWithHoleEvent_Random()

		{

			this.BoxAnimationPlay();

		}



		/// <summary>
		/// Places the model on the server's square with a transfer effect, then records that square
		/// as the expected position so the re-entry into OnHandleWithHoleEvent resolves the
		/// destination square instead of jumping again.
		/// </summary>
		private void OnHandleWithHoleEvent_Move()

		{

			this.loadEffectTransfer();

			int currentHoleIndex = TreasureHoleManager.Singleton.CurrentHoleIndex;

			this.playerPartolMove.transform.localPosition = TreasureHoleManager.Singleton.HolePosList[currentHoleIndex];

			this.NextPosition = currentHoleIndex;

			this.OnHandleWithHoleEvent();

		}



		private void OnHandleWithHoleEvent_Shop()

		{

			WindowManager.ToggleView(Constant.WindowType.WINDOW_TREASUREHOLE_SHOP, null);

		}



		/// <summary>
		/// Called for every resolved square, not only for doubling squares: it refreshes the tag
		/// from MultiInt and plays the transfer effect while a multiplier is active.
		/// </summary>
		private void OnHandleWithHoleEvent_Double()

		{

			this.doubleTagLabel.text = Lang.GetValue(MoudleName.treasureHole, "doubleTag", this.MultiInt);

			this.doubleTagLabel.gameObject.SetActive(this.MultiInt > 0);

			if (this.MultiInt > 0)

			{

				this.loadEffectTransfer();

			}

		}



		/// <summary>
		/// Server request to lock the controls; they unlock when a roll's animation completes.
		/// </summary>
		private void GC_RICHMAN_BTNS_GRAY(MessageObject eb)

		{

			this.SetBtnsEnable(false);

		}



		/// <summary>
		/// The close button is locked too, so the window cannot be left while an animation and its
		/// delayed callbacks are pending.
		/// </summary>
		private void SetBtnsEnable(bool enable)

		{

			this.btnOne.isEnabled = enable;

			this.btnTen.isEnabled = enable;

			this.luckyDice.isEnable = enable;

			this.closeButton.isEnable = enable;

		}



		/// <summary>
		/// Each call reloads the shared effect, shrinks it to 0.3 scale and schedules its removal
		/// after two seconds.
		/// </summary>
		private void loadEffectTransfer()

		{

			this.uiEffect.Load("eff_617_chuansong", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);

			this.uiEffect.SetEffectScale(0.3f);

			this.uiEffect.CustomDestroy(2f);

		}



		/// <summary>
		/// Consumes the CycleUpdate flag, so a round change plays the fireworks only once.
		/// </summary>
		private void loadCycleUpdateEffect()

		{

			if (this.CycleUpdate)

			{

				this.roundEffect.Load("eff_622_yanhua", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);

				this.roundEffect.CustomDestroy(5f);

				this.CycleUpdate = false;

			}

		}



		private void loadBoxEffect()

		{

			this.boxEffect.Load("eff_620_baoxiang", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);

		}



		/// <summary>
		/// Drops the box from 400 units above into place over half a second, with the sprite
		/// animation paused; OnFinish continues once the tween ends.
		/// </summary>
		private void BoxAnimationPlay()

		{

			this.boxAnimation.gameObject.SetActive(true);

			this.boxAnimation.Pause();

			this.tweenPosition.from = new Vector3(0f, 400f, 0f);

			this.tweenPosition.to = new Vector3(0f, 0f, 0f);

			this.tweenPosition.duration = 0.5f;

			this.tweenPosition.style = UITweener.Style.Once;

			this.tweenPosition.SetOnFinished(new EventDelegate.Callback(this.OnFinish));

			this.tweenPosition.PlayForward();

		}



		/// <summary>
		/// Opens the box and plays its effect. After one second it hides and resets both the
		/// animation and the tween so the next box drops from the top again, then shows the roll's
		/// rewards.
		/// </summary>
		private void OnFinish()

		{

			this.boxAnimation.Play();

			this.loadBoxEffect();

			GameUtils.DelayExcute(1f, delegate

			{

				this.boxAnimation.gameObject.SetActive(false);

				this.boxEffect.Clear();

				this.boxAnimation.ResetToBeginning();

				this.tweenPosition.ResetToBeginning();

				WindowPrizeTip.OpenPrizeTip(this.RewardInfos, string.Empty, null);

			});

		}

	}

}

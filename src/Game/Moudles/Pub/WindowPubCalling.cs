/*
 * Shows the result of a pub hero call one hero at a time. The list of hero template ids arrives
 * either as window data on show or through a lottery result notification, and ShowData resets the
 * cursor and starts ShowOneHeroInfo, which reschedules itself every 1.2 seconds until every hero
 * has been shown. currentListIndex and heroTempList are the shared state read by the close button,
 * the hero detail click and the continue button. Money labels, the next call cost and the star
 * countdown text depend on PubManager's current call type and are refreshed from gold, item and
 * lottery notifications.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Audio;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.Lottery;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Widget;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.Pub
{
	internal class WindowPubCalling : UIWindow
	{
		private SimpleButton continueBtn;

		private IconButton closeBtn;

		private UISprite countrySprite;

		private UILabel heroNameLabel;

		private UILabel zizhiLabel;

		private SimpleLabel moneyLabel1;

		private SimpleLabel moneyLabel2;

		private SimpleLabel nextCostLabel;

		private UILabel buyFinishTipLabel;

		private UILabel shenjiangTipLabel;

		private UILabel zhenyingTipLabel;

		private TextureModel body;

		private UIEffect uiEffect;

		private UIEffect effectBottom;

		private UISprite orangeTipSprite;

		/// <summary>
		/// Index of the next hero to show; after ShowOneHeroInfo runs it equals the number of
		/// heroes shown so far, so once the sequence ends it equals heroTempList.Count.
		/// </summary>
		private int currentListIndex;

		/// <summary>
		/// Template ids from the latest call result; ShowData replaces the whole list.
		/// </summary>
		private List<int> heroTempList;

		/// <summary>
		/// Total gold last read in UpdateGold, kept only for the label.
		/// </summary>
		private int gold;

		/// <summary>
		/// Call type cached by ShowNextCost when it builds the cost label.
		/// </summary>
		private PubManager.CallType callType;

		/// <summary>
		/// True when the current result holds more than one hero; a multi-hero result suppresses
		/// the hero voice lines.
		/// </summary>
		private bool tencall;

		public WindowPubCalling()
		{

		}

		protected override void OnInitComponents()
		{
			base.IsRenderUIByOnShow = true;
			base.IsDisableRenderUIByOnHide = true;
			base.OnInitComponents();
			this.moneyLabel1 = base.FindChildComponent<SimpleLabel>("SimpleLabel_Money1", null);
			this.moneyLabel2 = base.FindChildComponent<SimpleLabel>("SimpleLabel_Money2", null);
			this.continueBtn = base.FindChildComponent<SimpleButton>("SimpleButton_Continue", null);
			this.countrySprite = base.FindChildComponent<UISprite>("Sprite_Country", null);
			this.heroNameLabel = base.FindChildComponent<UILabel>("Label_HeroName", null);
			this.zizhiLabel = base.FindChildComponent<UILabel>("Label_Zizhi", null);
			this.shenjiangTipLabel = base.FindChildComponent<UILabel>("Label_ShenjiangTip", null);
			this.zhenyingTipLabel = base.FindChildComponent<UILabel>("Label_ZhenyingRate", null);
			this.buyFinishTipLabel = base.FindChildComponent<UILabel>("Label_BuyFinishTip", null);
			this.closeBtn = base.FindChildComponent<IconButton>("IconButton_Close", null);
			this.nextCostLabel = base.FindChildComponent<SimpleLabel>("Label_nextCost", null);
			this.orangeTipSprite = base.FindChildComponent<UISprite>("Sprite_OrangeTip", null);
			this.body = new TextureModel(base.FindChildComponent<UITexture>("Body", null));
			this.uiEffect = new UIEffect(base.FindChild("UIEffect", null).transform);
			this.effectBottom = new UIEffect(base.FindChild("UIEffectBottom", null).transform);
			this.continueBtn.Label = Lang.GetValue(MoudleName.pub, "againCallOnce", new object[0]);
			UIView.AddMouseClickEvent(this.closeBtn.gameObject, new EventHandler<EventArgs>(this.OnClose));
			base.AddChildMouseClickEvent("Sprite_Collider", new EventHandler<EventArgs>(this.OnOpenHeroInfo));
			base.AddChildMouseClickEvent("Extend", new EventHandler<EventArgs>(this.OnCharge));
			UIView.AddMouseClickEvent(this.continueBtn.gameObject, new EventHandler<EventArgs>(this.OnContinue));
			this.moneyLabel1.IconName = MoneyType.GetMoneySpriteName(2);
			// These subscriptions last for the window's whole lifetime and are released only in
			// OnDestroy, unlike the lottery result subscription, which follows show and hide.
			NotificationManager.Instance.Subscribe(NotificationType.GC_LOTTERY_UPDATE_5STAR_TIMES, new NotificationManager.MsgCallback(this.GC_LOTTERY_UPDATE_5STAR_TIMES));
			NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFCHARGE, new NotificationManager.MsgCallback(this.UpdateGold));
			NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFGIFT, new NotificationManager.MsgCallback(this.UpdateGold));
			NotificationManager.Instance.Subscribe("GC_ITEM_UPDATE", new NotificationManager.MsgCallback(this.UpdateItemOrder));
			NotificationManager.Instance.Subscribe("GC_REMOVE_ITEM", new NotificationManager.MsgCallback(this.RemoveItemOrder));
			// Registers the close button and its OnClose handler with the UI model locator under
			// the key "btn_callreturn".
			Assets.Scripts.Game.Message.ModelLocator.UIModelLocator.Singleton.AddUI("btn_callreturn", new UIPointObject(this.closeBtn.gameObject, new Action<object, EventArgs>(this.OnClose), 0f, false, null, false, false));
		}

		protected override void OnShow()
		{
			base.OnShow();
			// Without data the window keeps its previous list and shows the last hero again: with
			// 10 heroes the index is 10, it is clamped to 9, and ShowOneHeroInfo shows the tenth
			// hero and moves the index back to 10, so the close button stays active. Money labels
			// and the zhenying tip are not refreshed on this path.
			if (base.Data == null)
			{
				if (this.currentListIndex >= this.heroTempList.Count)
				{
					this.currentListIndex = this.heroTempList.Count - 1;
				}
				this.ShowOneHeroInfo();
				// Subscribing here and unsubscribing in OnHide means lottery results update the
				// window only while it is shown.
				NotificationManager.Instance.Subscribe(NotificationType.GC_LOTTERY_CHOOSE_RESULT, new NotificationManager.MsgCallback(this.GC_LOTTERY_CHOOSE_RESULT));
				return;
			}
			// The zhenyingTipLabel is visible only for the zhenying call type.
			this.zhenyingTipLabel.gameObject.SetActive(PubManager.Singleton.CurrenCallType == PubManager.CallType.zhenying);
			// Data is expected to be the list of hero template ids from the call just made.
			List<int> list = (List<int>)base.Data;
			this.ShowData(list);
			this.OnShowMoneyLabels();
			this.UpdateStarTimes(PubManager.Singleton.get5StarHeroRestTimes);
			NotificationManager.Instance.Subscribe(NotificationType.GC_LOTTERY_CHOOSE_RESULT, new NotificationManager.MsgCallback(this.GC_LOTTERY_CHOOSE_RESULT));
		}

		protected override void OnHide()
		{
			base.OnHide();
			// The shared UI 3D scene is cleared only when none of the four listed windows is
			// active, so those windows keep their scene content after this one hides.
			if (!WindowManager.IsActive(3701) && !WindowManager.IsActive(3702) && !WindowManager.IsActive(3703) && !WindowManager.IsActive(3706))
			{
				SceneManager.Instance.CurUI3DScene.Clear();
			}
			// Clearing both effects on hide means a later show starts without the previous hero's
			// effects.
			this.uiEffect.Clear();
			this.effectBottom.Clear();
			NotificationManager.Instance.UnSubscribe(NotificationType.GC_LOTTERY_CHOOSE_RESULT, new NotificationManager.MsgCallback(this.GC_LOTTERY_CHOOSE_RESULT));
		}

		private void OnShowMoneyLabels()
		{
			// Each call type sets which money labels are visible, where the second label sits and
			// which icon it uses, and fills the finish tip with that call's GiveSilver amount.
			// Zhanjiang shows only the item label, shenjiang shows both labels, and zhenying shows
			// only the gold label.
			switch (PubManager.Singleton.CurrenCallType)
			{
			case PubManager.CallType.zhanjiang:
				this.moneyLabel1.gameObject.SetActive(false);
				this.moneyLabel2.gameObject.SetActive(true);
				this.moneyLabel2.transform.localPosition = new Vector3(20f, -18f, 0f);
				this.moneyLabel2.IconName = MoneyType.GetMoneySpriteName(1003);
				this.buyFinishTipLabel.text = Lang.GetValue(MoudleName.pub, "buyFinishTip", new object[]
				{
					PubManager.Singleton.zhanjiangTemplate.GiveSilver
				});
				break;
			case PubManager.CallType.shenjiang:
				this.moneyLabel1.gameObject.SetActive(true);
				this.moneyLabel2.gameObject.SetActive(true);
				this.moneyLabel2.transform.localPosition = new Vector3(225f, -18f, 0f);
				this.moneyLabel2.IconName = MoneyType.GetMoneySpriteName(1004);
				this.buyFinishTipLabel.text = Lang.GetValue(MoudleName.pub, "buyFinishTip", new object[]
				{
					PubManager.Singleton.shenjiangTemplate.GiveSilver
				});
				break;
			case PubManager.CallType.zhenying:
			{
				this.moneyLabel1.gameObject.SetActive(true);
				this.moneyLabel2.gameObject.SetActive(false);
				// For zhenying, GiveSilver takes two lookups: the country template for
				// PubManager.zhenyingCountry gives a lottery id, and that lottery template holds
				// the amount.
				LotteryCountryTemplate lotteryCountryTemplate = PubManager.Singleton.GetLotteryCountryTemplate(PubManager.Singleton.zhenyingCountry);
				LotteryTemplate lotteryTemplate = PubManager.Singleton.GetLotteryTemplate(lotteryCountryTemplate.LotteryId);
				this.buyFinishTipLabel.text = Lang.GetValue(MoudleName.pub, "buyFinishTip", new object[]
				{
					lotteryTemplate.GiveSilver
				});
				break;
			}
			}
			// Both helpers are called with null so each takes its full refresh path for the
			// current call type.
			this.UpdateGold(null);
			this.UpdateItemOrder(null);
		}

		private void UpdateGold(MessageObject eb = null)
		{
			// moneyLabel1 is visible only for these two call types, so gold is not read for
			// zhanjiang.
			if (PubManager.Singleton.CurrenCallType == PubManager.CallType.shenjiang || PubManager.Singleton.CurrenCallType == PubManager.CallType.zhenying)
			{
				this.gold = PlayerModelLocator.Singleton.TotalGold;
				this.moneyLabel1.Content = DataTypeHelper.formatRound(this.gold);
			}
		}

		private void UpdateItemOrder(MessageObject eb = null)
		{
			// A null message means a direct refresh that recounts the cost item of the current
			// call type; zhenying has no item label, so nothing changes for it.
			if (eb == null)
			{
				if (PubManager.Singleton.CurrenCallType == PubManager.CallType.zhanjiang)
				{
					int itemCountByTemplateId = ItemManager.Singleton.GetItemCountByTemplateId(PubManager.Singleton.zhanjiangTemplate.CostItemId, ItemManager.ItemType.NormalItem);
					this.moneyLabel2.Content = DataTypeHelper.formatRound(itemCountByTemplateId);
				}
				else if (PubManager.Singleton.CurrenCallType == PubManager.CallType.shenjiang)
				{
					int itemCountByTemplateId2 = ItemManager.Singleton.GetItemCountByTemplateId(PubManager.Singleton.shenjiangTemplate.CostItemId, ItemManager.ItemType.NormalItem);
					this.moneyLabel2.Content = DataTypeHelper.formatRound(itemCountByTemplateId2);
				}
				return;
			}
			// The notification payload holds a change type byte at index 0 and the changed item at
			// index 1; only change type 1 triggers a recount.
			object[] payload = (object[])eb.MsgValue;
			byte changeType = (byte)payload[0];
			CommonItemData commonItemData = (CommonItemData)payload[1];
			if (changeType != 1)
			{
				return;
			}
			// Both branches recount the held amount from ItemManager instead of using the
			// payload's item, so the label shows the full count of the cost item.
			if (commonItemData.templateId == PubManager.Singleton.zhanjiangTemplate.CostItemId || PubManager.Singleton.CurrenCallType == PubManager.CallType.zhanjiang)
			{
				int itemCountByTemplateId3 = ItemManager.Singleton.GetItemCountByTemplateId(PubManager.Singleton.zhanjiangTemplate.CostItemId, ItemManager.ItemType.NormalItem);
				this.moneyLabel2.Content = DataTypeHelper.formatRound(itemCountByTemplateId3);
			}
			else if (commonItemData.templateId == PubManager.Singleton.shenjiangTemplate.CostItemId || PubManager.Singleton.CurrenCallType == PubManager.CallType.shenjiang)
			{
				int itemCountByTemplateId4 = ItemManager.Singleton.GetItemCountByTemplateId(PubManager.Singleton.shenjiangTemplate.CostItemId, ItemManager.ItemType.NormalItem);
				this.moneyLabel2.Content = DataTypeHelper.formatRound(itemCountByTemplateId4);
			}
		}

		private void RemoveItemOrder(MessageObject eb = null)
		{
			// The payload has the same layout as GC_ITEM_UPDATE, but only the change type is read;
			// the current call type alone decides which cost item is recounted.
			object[] payload = (object[])eb.MsgValue;
			byte changeType = (byte)payload[0];
			if (changeType != 1)
			{
				return;
			}
			if (PubManager.Singleton.CurrenCallType == PubManager.CallType.zhanjiang)
			{
				int itemCountByTemplateId = ItemManager.Singleton.GetItemCountByTemplateId(PubManager.Singleton.zhanjiangTemplate.CostItemId, ItemManager.ItemType.NormalItem);
				this.moneyLabel2.Content = DataTypeHelper.formatRound(itemCountByTemplateId);
			}
			else if (PubManager.Singleton.CurrenCallType == PubManager.CallType.shenjiang)
			{
				int itemCountByTemplateId2 = ItemManager.Singleton.GetItemCountByTemplateId(PubManager.Singleton.shenjiangTemplate.CostItemId, ItemManager.ItemType.NormalItem);
				this.moneyLabel2.Content = DataTypeHelper.formatRound(itemCountByTemplateId2);
			}
		}

		private void OnCharge(object sender, EventArgs e)
		{
			// Opens the recharge window and disables the main 3D scene.
			WindowManager.ToggleView(WindowType.WINDOW_RECHARGE, 1);
			SceneManager.Instance.CurMain3DScene.SetEnable(false);
		}

		private void GC_LOTTERY_UPDATE_5STAR_TIMES(MessageObject eb)
		{
			int restTimes = (int)eb.MsgValue;
			// The count is stored in PubManager, where OnShow reads it back to rebuild the tip
			// text.
			PubManager.Singleton.get5StarHeroRestTimes = restTimes;
			this.UpdateStarTimes(restTimes);
		}

		private void GC_LOTTERY_CHOOSE_RESULT(MessageObject eb)
		{
			object[] payload = (object[])eb.MsgValue;
			List<int> heroTempIds = (List<int>)payload[0];
			List<int> shadowCardTemplateIds = (List<int>)payload[1];
			int lotteryId = (int)payload[2];
			// Results for any lottery other than PubManager.CurrentlotteryId are ignored; only the
			// hero template ids at payload index 0 are shown.
			if (lotteryId != PubManager.Singleton.CurrentlotteryId)
			{
				return;
			}
			this.ShowData(heroTempIds);
		}

		private void ShowData(List<int> heroTempId)
		{
			this.currentListIndex = 0;
			this.heroTempList = heroTempId;
			// Example: a ten-hero result sets tencall, so no voice plays and the continue button
			// stays hidden; a one-hero result clears the flag.
			if (this.heroTempList.Count > 1)
			{
				this.tencall = true;
			}
			else
			{
				this.tencall = false;
			}
			this.ShowOneHeroInfo();
		}

		private void ShowOneHeroInfo()
		{
			// Reads the hero at the cursor; ShowData resets the cursor to zero, and the clamp in
			// OnShow pulls it back inside the list.
			int heroTempId = this.heroTempList[this.currentListIndex];
			HeroTemplate heroTemplate = HeroManager.Singleton.GetHeroTemplate(heroTempId);
			this.orangeTipSprite.gameObject.SetActive(heroTemplate.Star == 5);
			this.countrySprite.spriteName = HeroManager.Singleton.GetHeroCountrySpriteName(heroTemplate.Country);
			this.heroNameLabel.text = ColorType.GetColorByStar(heroTemplate.Star, heroTemplate.Name, false);
			this.zizhiLabel.text = heroTemplate.Quality.ToString();
			// The top effect plays at once and the model plays "show". The model switches to
			// "stand" 0.2 seconds later, and the bottom effect follows after 0.3 seconds.
			this.uiEffect.Load("eff_518_jgzhaomu", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
			this.body.Load(heroTemplate.Model.ToString(), 0f, 1.2f, 0f, 1f, null, false, TextureLevelEnum.DEFAULT);
			this.body.RenderModel.PlayAnim("show");
			DelayManager.Callback callback = delegate
			{
				this.body.RenderModel.PlayAnim("stand");
			};
			GameUtils.DelayExcute(0.2f, callback);
			DelayManager.Callback callback2 = delegate
			{
				this.effectBottom.Load("eff_614_jgzmdmgbo", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
			};
			GameUtils.DelayExcute(0.3f, callback2);
			// The voice plays only for single-hero results and only when the template names a
			// voice.
			if (!string.IsNullOrEmpty(heroTemplate.Voice) && !this.tencall)
			{
				AudioManager.Instance.PlayCustomSound(heroTemplate.Voice, CustomSoundAudioDefine.CustomSoundType.Npc, true);
			}
			this.currentListIndex++;
			bool hasMore = this.currentListIndex < this.heroTempList.Count;
			// Close becomes available only with the last hero. Continue appears only for
			// single-hero results, and with it come the next cost label and, for shenjiang, the
			// star countdown tip.
			this.closeBtn.IsActive = !hasMore;
			this.continueBtn.IsActive = (this.heroTempList.Count <= 1);
			if (this.continueBtn.IsActive)
			{
				this.nextCostLabel.IsActive = true;
				this.shenjiangTipLabel.gameObject.SetActive(PubManager.Singleton.CurrenCallType == PubManager.CallType.shenjiang);
				this.ShowNextCost();
			}
			else
			{
				this.nextCostLabel.IsActive = false;
				this.shenjiangTipLabel.gameObject.SetActive(false);
			}
			if (hasMore)
			{
				// Each step schedules the next one 1.2 seconds later, so a ten-hero list shows
				// heroes at about 0, 1.2 and so on up to 10.8 seconds; the last step schedules
				// nothing.
				GameUtils.DelayExcute(1.2f, new DelayManager.Callback(this.ShowOneHeroInfo));
			}
		}

		private void ShowNextCost()
		{
			// Only zhanjiang and shenjiang set the label; for other call types it keeps its
			// previous icon and text.
			this.callType = PubManager.Singleton.CurrenCallType;
			switch (this.callType)
			{
			case PubManager.CallType.zhanjiang:
				// A free call blanks the label; otherwise it shows the money sprite for type 1003
				// with x1.
				if (!PubManager.Singleton.isZhanjiangFree)
				{
					this.nextCostLabel.IconName = MoneyType.GetMoneySpriteName(1003);
					this.nextCostLabel.Content = "x" + 1.ToString();
				}
				else
				{
					this.nextCostLabel.IconName = string.Empty;
					this.nextCostLabel.Content = string.Empty;
				}
				break;
			case PubManager.CallType.shenjiang:
				if (!PubManager.Singleton.isShenjiangFree)
				{
					int itemCountByTemplateId = ItemManager.Singleton.GetItemCountByTemplateId(PubManager.Singleton.shenjiangTemplate.CostItemId, ItemManager.ItemType.NormalItem);
					// If at least one shenjiang cost item is held, the cost shows one item;
					// otherwise it shows the shenjiang template's CostGold with the money type 2
					// sprite that moneyLabel1 also uses.
					if (itemCountByTemplateId > 0)
					{
						this.nextCostLabel.IconName = MoneyType.GetMoneySpriteName(1004);
						this.nextCostLabel.Content = "x" + 1.ToString();
					}
					else
					{
						this.nextCostLabel.IconName = MoneyType.GetMoneySpriteName(2);
						this.nextCostLabel.Content = "x" + PubManager.Singleton.shenjiangTemplate.CostGold.ToString();
					}
				}
				else
				{
					this.nextCostLabel.IconName = string.Empty;
					this.nextCostLabel.Content = string.Empty;
				}
				break;
			}
		}

		private void UpdateStarTimes(int times)
		{
			// The tip depends on whether times is 10 or more and on times % 10: 20 gives
			// currentPurple, 13 gives timesAfterPurple with 3, 0 gives currentOrange, and 7 gives
			// timesAfterOrange with 7.
			if (times >= 10)
			{
				if (times % 10 == 0)
				{
					this.shenjiangTipLabel.text = Lang.GetValue(MoudleName.pub, "currentPurple", new object[0]);
				}
				else
				{
					this.shenjiangTipLabel.text = Lang.GetValue(MoudleName.pub, "timesAfterPurple", new object[]
					{
						times % 10
					});
				}
			}
			else if (times % 10 == 0)
			{
				this.shenjiangTipLabel.text = Lang.GetValue(MoudleName.pub, "currentOrange", new object[0]);
			}
			else
			{
				this.shenjiangTipLabel.text = Lang.GetValue(MoudleName.pub, "timesAfterOrange", new object[]
				{
					times % 10
				});
			}
		}

		private void OnContinue(object sender, EventArgs e)
		{
			// Requests one more call of the current type; the result comes back through
			// GC_LOTTERY_CHOOSE_RESULT, which restarts the display.
			PubManager.Singleton.SendCallMsg(PubManager.Singleton.CurrenCallType, 1, null);
		}

		private void OnOpenHeroInfo(object sender, EventArgs e)
		{
			// Hero detail opens only after the sequence has finished, when the index equals the
			// list count; index minus one is then the last hero shown.
			if (this.heroTempList == null || this.heroTempList.Count < 0 || this.currentListIndex != this.heroTempList.Count)
			{
				return;
			}
			HeroDetailManager.Singleton.OpenHeroDetail(null, this.heroTempList[this.currentListIndex - 1], 0, false, false, false);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Each removal passes a new delegate for the same method and instance, which C#
			// delegate equality treats as equal to the one subscribed.
			NotificationManager.Instance.UnSubscribe(NotificationType.GC_LOTTERY_UPDATE_5STAR_TIMES, new NotificationManager.MsgCallback(this.GC_LOTTERY_UPDATE_5STAR_TIMES));
			NotificationManager.Instance.UnSubscribe(NotificationType.GC_LOTTERY_CHOOSE_RESULT, new NotificationManager.MsgCallback(this.GC_LOTTERY_CHOOSE_RESULT));
			NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFCHARGE, new NotificationManager.MsgCallback(this.UpdateGold));
			NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + RoleProperties.CHARACTER_GOLDOFGIFT, new NotificationManager.MsgCallback(this.UpdateGold));
			NotificationManager.Instance.UnSubscribe("GC_ITEM_UPDATE", new NotificationManager.MsgCallback(this.UpdateItemOrder));
			NotificationManager.Instance.UnSubscribe("GC_REMOVE_ITEM", new NotificationManager.MsgCallback(this.RemoveItemOrder));
		}

		private void OnClose(object sender, EventArgs e)
		{
			// Closing switches the current window back to the pub window instead of hiding this
			// one directly.
			WindowManager.CurrentWindow = WindowType.WINDOW_PUB;
		}
	}
}

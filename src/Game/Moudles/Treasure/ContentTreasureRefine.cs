/*
 * Shows the refine tab for one treasure: its current and next refine level, up to two attribute
 * values at both levels, the item, duplicate-treasure and gold costs of the next level, and a
 * button that asks the server to refine. SetData fills every widget from the treasure data and
 * template. OnRefine sends the request. The server's success notification lands in
 * OnRefineSucceed, which reloads the treasure, plays tips and effects, publishes the new data to
 * TreasureDetailManager and calls SetData again. The notification subscription made in
 * OnInitComponents is removed in OnDestroy.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.Treasure
{
	internal class ContentTreasureRefine : UIWindow
	{
		private UILabel currentRefineLabel;
		private UILabel nextRefineLabel;
		private UILabel labelTargetTitle;
		private UILabel labelCurrentTitle;
		private UITreasureRefineItem attrItem1;
		private UITreasureRefineItem attrItem2;
		private List<UIHeroUpCostItem> costItemList;
		private UIHeroUpProductItem costGoldItem;
		private UIHeroUpProductItem haveGoldItem;
		private SimpleButton refineBtn;
		/// <summary>
		/// Treasure and template last passed to SetData, kept even when SetData returns early, and
		/// read by OnRefine and OnRefineSucceed.
		/// </summary>
		private CommonItemData m_Data;
		private TreasureItemTemplate m_Template;
		private UIEffect uiEffect1;
		private UIEffect uiEffect2;
		/// <summary>
		/// Master level recorded at the end of SetData; it is compared after a refine to decide
		/// whether to show the master-level change tip.
		/// </summary>
		private int lastMasterLevel;
		public ContentTreasureRefine()
		{
			base.Load("Treasure/Content_Refine", null);
		}
		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			this.currentRefineLabel = base.FindChildComponent<UILabel>("Label_CurrentLevel", null);
			this.nextRefineLabel = base.FindChildComponent<UILabel>("Label_TargetLevel", null);
			this.currentRefineLabel.text = string.Empty;
			this.nextRefineLabel.text = string.Empty;
			this.labelCurrentTitle = base.FindChildComponent<UILabel>("Label_CurrentTitle", null);
			this.labelTargetTitle = base.FindChildComponent<UILabel>("Label_TargetTitle", null);
			this.attrItem1 = new UITreasureRefineItem(base.FindChild("AttrItem0_Skill", null));
			this.attrItem2 = new UITreasureRefineItem(base.FindChild("AttrItem1_Skill", null));
			this.costItemList = new List<UIHeroUpCostItem>();
			// Builds the two cost slots from the children CostItem1 and CostItem2. In SetData,
			// slot 0 shows the refine item cost and slot 1 the duplicate-treasure cost.
			for (int i = 1; i <= 2; i++)
			{
				UIHeroUpCostItem costItem = new UIHeroUpCostItem(base.FindChild("CostItem" + i, null));
				this.costItemList.Add(costItem);
			}
			this.costGoldItem = new UIHeroUpProductItem(base.FindChild("Cost_Gold", null));
			this.haveGoldItem = new UIHeroUpProductItem(base.FindChild("Have_Gold", null));
			this.refineBtn = base.FindChildComponent<SimpleButton>("SimpleButton_Refine", null);
			this.refineBtn.Label = Lang.GetValue(MoudleName.equipWindow, "btnRefine");
			this.uiEffect1 = new UIEffect(base.FindChild("UIEffect1", null).transform);
			this.uiEffect2 = new UIEffect(base.FindChild("UIEffect2", null).transform);
			UIView.AddMouseClickEvent(this.refineBtn.gameObject, new EventHandler<EventArgs>(this.OnRefine));
			// Refine results arrive through this notification rather than as a direct reply to
			// OnRefine; OnDestroy unsubscribes the same handler.
			NotificationManager.Instance.Subscribe(NotificationType.GC_WASH_TREASURE_SUCC, new NotificationManager.MsgCallback(this.OnRefineSucceed));
		}
		protected override void OnDestroy()
		{
			base.OnDestroy();
			NotificationManager.Instance.UnSubscribe(NotificationType.GC_WASH_TREASURE_SUCC, new NotificationManager.MsgCallback(this.OnRefineSucceed));
		}
		public void SetData(CommonItemData data, TreasureItemTemplate template)
		{
			// The fields are stored before the null check, so a null argument still replaces the
			// previous data while leaving the widgets as they were.
			this.m_Template = template;
			this.m_Data = data;
			if (template == null || data == null)
			{
				return;
			}
			int firstAttrKey = 0;
			int secondAttrKey = 0;
			double firstCurrentValue = 0.0;
			double firstTargetValue = 0.0;
			double secondCurrentValue = 0.0;
			double secondTargetValue = 0.0;
			int washLevel = data.washLevel;
			// At the top level the next level is the current one, so the target column repeats the
			// current values and the cost is read from that level's config. Example: with MaxJlLvl
			// 10, washLevel 9 gives richLv 10, and washLevel 10 gives richLv 10 with isMaxLevel
			// true.
			bool isMaxLevel = washLevel == template.MaxJlLvl;
			int richLv = (!isMaxLevel) ? (washLevel + 1) : washLevel;
			this.labelCurrentTitle.text = string.Format(Lang.GetValue(MoudleName.equipWindow, "textRefineLevel"), washLevel);
			this.labelTargetTitle.text = string.Format(Lang.GetValue(MoudleName.equipWindow, "textRefineLevel"), richLv);
			int attrIndex = 0;
			Dictionary<int, double> treasureRefineAttrs = TreasureManager.Singleton.GetTreasureRefineAttrs(washLevel, template);
			// Takes at most the first two entries of the current-level attributes in the
			// dictionary's enumeration order. A missing entry leaves its key at 0, which later
			// hides that row.
			using (Dictionary<int, double>.Enumerator enumerator = treasureRefineAttrs.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, double> current = enumerator.Current;
					if (attrIndex == 0)
					{
						firstAttrKey = current.Key;
						firstCurrentValue = current.Value;
					}
					else
					{
						if (attrIndex == 1)
						{
							secondAttrKey = current.Key;
							secondCurrentValue = current.Value;
							break;
						}
					}
					attrIndex++;
				}
			}
			treasureRefineAttrs = TreasureManager.Singleton.GetTreasureRefineAttrs(richLv, template);
			// Target values are looked up by the same keys at the next level, and a key absent
			// there shows as 0.
			firstTargetValue = ((!treasureRefineAttrs.ContainsKey(firstAttrKey)) ? 0.0 : treasureRefineAttrs[firstAttrKey]);
			secondTargetValue = ((!treasureRefineAttrs.ContainsKey(secondAttrKey)) ? 0.0 : treasureRefineAttrs[secondAttrKey]);
			this.attrItem1.IsActive = (firstAttrKey != 0);
			this.attrItem2.IsActive = (secondAttrKey != 0);
			// Passing !isMaxLevel hides the target part of each row once the treasure cannot be
			// refined further.
			this.attrItem1.SetData(PropertiesType.GetNameByKey(firstAttrKey), PropertiesType.GetAttrValue(firstAttrKey, firstCurrentValue, false), PropertiesType.GetAttrValue(firstAttrKey, firstTargetValue, false), !isMaxLevel);
			this.attrItem2.SetData(PropertiesType.GetNameByKey(secondAttrKey), PropertiesType.GetAttrValue(secondAttrKey, secondCurrentValue, false), PropertiesType.GetAttrValue(secondAttrKey, secondTargetValue, false), !isMaxLevel);
			// The costs come from the config of the level being refined to, not the current one,
			// so the indexer needs an entry for richLv.
			TreasureJLConf treasureJLConf = template.TreasureJLConfs[richLv];
			int count = this.costItemList.Count;
			for (int i = 0; i < count; i++)
			{
				UIHeroUpCostItem costItem = this.costItemList[i];
				// Slot 0 shows the required item together with the player's owned count of that
				// item.
				if (i == 0 && treasureJLConf.NeedItemCount != 0)
				{
					CostTemp costTemp = new CostTemp();
					costTemp.CostCount = treasureJLConf.NeedItemCount;
					costTemp.CostItemId = treasureJLConf.NeedItemId;
					costItem.IsActive = true;
					ItemManager.ItemType itemTypeByTemplateId = ItemManager.Singleton.GetItemTypeByTemplateId(costTemp.CostItemId);
					int itemCountByTemplateId = ItemManager.Singleton.GetItemCountByTemplateId(costTemp.CostItemId, itemTypeByTemplateId);
					costItem.SetData(costTemp, itemCountByTemplateId, RewardConstent.RewardType.Item);
				}
				else
				{
					// Slot 1 asks for copies of the same treasure and counts how many spares the
					// player has. A slot whose cost is zero is hidden.
					if (i == 1 && treasureJLConf.NeedSameItemCount != 0)
					{
						CostTemp costTemp2 = new CostTemp();
						costTemp2.CostCount = treasureJLConf.NeedSameItemCount;
						costTemp2.CostItemId = template.Id;
						costItem.IsActive = true;
						int sameItemCount = 0;
						foreach (CommonItemData treasureData in TreasureManager.Singleton.AllTreasureList)
						{
							// A spare must share the template, be a different treasure and not sit
							// in a wear slot from 0 to 6.
							if (treasureData.templateId != this.m_Data.templateId || treasureData.uuid == this.m_Data.uuid || (treasureData.wearIndex >= 0 && treasureData.wearIndex <= 6))
							{
								continue;
							}
							EquipManager.Singleton.GetHeroWearEquip(treasureData);
							// Only untouched copies count: level 1, no experience and no refine.
							// Example: three other unworn copies, one of them at level 2, give
							// sameItemCount 2.
							if (treasureData.level == 1 && treasureData.curExp == 0 && treasureData.washLevel == 0 && treasureData.uuid != this.m_Data.uuid)
							{
								sameItemCount++;
							}
						}
						costItem.SetData(costTemp2, sameItemCount, RewardConstent.RewardType.Item);
					}
					else
					{
						costItem.IsActive = false;
					}
				}
			}
			this.costGoldItem.SetData(treasureJLConf.NeedMoneyType, false, treasureJLConf.NeedMoney, false);
			// Refreshes the owned-silver display directly; the message argument is not used.
			this.ON_CHARACTER_SILVER_CHANGED(null);
			this.lastMasterLevel = StrengthMasterManager.Singleton.GetMasterLevelByEquip(4, this.m_Data);
		}
		private void ON_CHARACTER_SILVER_CHANGED(MessageObject eb)
		{
			this.haveGoldItem.SetData(3, true, PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_SILVER), false);
		}
		private void OnRefine(object sender, EventArgs e)
		{
			// At the top refine level only a tip is shown and no request is sent. Costs are not
			// checked here.
			if (this.m_Data.washLevel == this.m_Template.MaxJlLvl)
			{
				TipManager.Instance.Bubble(Lang.GetValue(MoudleName.treasureWindow, "maxRefineTip"), null, CSS.Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
				return;
			}
			// The request carries only the treasure's index; the result comes back through
			// OnRefineSucceed.
			ItemCGMessage.CG_START_WASH_TREASURE(this.m_Data.index);
		}
		private void OnRefineSucceed(MessageObject eb)
		{
			object[] msgValues = (object[])eb.MsgValue;
			// The notification carries the refined treasure's index first, and results for other
			// treasures are ignored.
			short index = (short)msgValues[0];
			if (index == this.m_Data.index)
			{
				CommonItemData treasureDataByIndex = ItemManager.Singleton.GetTreasureDataByIndex(this.m_Data.index);
				// Keeps the old data if the lookup by index finds nothing.
				if (treasureDataByIndex != null)
				{
					this.m_Data = treasureDataByIndex;
				}
				string attrName = string.Empty;
				int tipIndex = 0;
				// Shows one green tip per fixed refine bonus of the template, each 0.1 higher than
				// the last, followed by the success tip with the template name and the new refine
				// level.
				using (Dictionary<int, HeroAttrPair>.Enumerator enumerator = this.m_Template.JlFixAttrs.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						KeyValuePair<int, HeroAttrPair> current = enumerator.Current;
						attrName = PropertiesType.GetNameByKey(current.Key);
						TipManager.Instance.Bubble(attrName + PropertiesType.GetAttrValue(current.Key, current.Value.Val, true), new Vector3(0f, 0.1f * tipIndex, 0f), CSS.Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
						tipIndex++;
					}
				}
				TipManager.Instance.Bubble(Lang.GetValue(MoudleName.treasureWindow, "refineSuccTip", new object[]
				{
					this.m_Template.Name,
					this.m_Data.washLevel
				}), new Vector3(0f, 0.1f * tipIndex, 0f), CSS.Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
				// Plays an effect that flies from a fixed position to the left. The second effect
				// flies only when the duplicate-treasure cost slot was shown, and that slot still
				// reflects the level just paid for because SetData has not run yet.
				this.uiEffect1.Load("eff_515_bwjinglian_gq", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
				this.uiEffect1.SetShaderRenderQueue(4800, false);
				this.uiEffect1.Transform.localPosition = new Vector3(57f, -113f);
				this.uiEffect1.IsActive = true;
				TweenPosition tween = TweenPosition.Begin(this.uiEffect1.Transform.gameObject, 0.5f, new Vector3(-325f, -50f));
				this.uiEffect2.IsActive = this.costItemList[1].IsActive;
				if (this.costItemList[1].IsActive)
				{
					this.uiEffect2.Load("eff_515_bwjinglian_gq", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
					this.uiEffect2.SetShaderRenderQueue(4800, false);
					this.uiEffect2.Transform.localPosition = new Vector3(200f, -113f);
					TweenPosition.Begin(this.uiEffect2.Transform.gameObject, 0.5f, new Vector3(-325f, -50f));
				}
				// When the first flight ends, the second effect is hidden, and the first is
				// swapped for a finishing effect that is hidden one second later.
				tween.AddOnFinished(delegate
				{
					this.uiEffect2.IsActive = false;
					this.uiEffect1.Load("eff_515_bwjinglian_fsg", UIEffect.EffectLayerType.TransparentFX, false, 0.44f);
					this.uiEffect1.SetShaderRenderQueue(4800, false);
					GameUtils.DelayExcute(1f, delegate
					{
						this.uiEffect1.IsActive = false;
					});
				});
				int masterLevelByEquip = StrengthMasterManager.Singleton.GetMasterLevelByEquip(4, this.m_Data);
				// A master-level increase caused by this refine gets its own tip, placed below the
				// others, and becomes the new baseline.
				if (masterLevelByEquip > this.lastMasterLevel)
				{
					this.lastMasterLevel = masterLevelByEquip;
					string changeTip = StrengthMasterManager.Singleton.GetChangeTip(4, masterLevelByEquip);
					TipManager.Instance.Bubble(changeTip, new Vector3(0f, -0.1f, 0f), CSS.Styles.STYLE_GREEN_TIP_Label, null, string.Empty);
				}
				// Publishes the refreshed treasure so that ContentTreasureUpgrade.OnChange reads
				// the new data, then redraws this tab for the next level.
				TreasureDetailManager.Singleton.currentTreasureData = this.m_Data;
				TreasureDetailManager.Singleton.currentItemTemplate = this.m_Template;
				this.SetData(this.m_Data, this.m_Template);
			}
		}
	}
}

/*
 * Shows the enhance panel for one piece of equipment and sends enhance requests for it. SetData
 * stores the item and its template, then Refresh fills the level row and the first attribute row,
 * and UpdateSilver fills the money rows. They must run in that order because UpdateSilver reads
 * the isMax and currentLevel that Refresh sets. The one-level and five-level buttons both go
 * through LevelUp, which either opens the shop, reports the cap or sends the request. The success
 * notification writes the new level into the item, builds tips from values cached before the
 * change, and then calls Refresh and UpdateSilver again.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Common.Widget;
using Assets.Scripts.Core.Audio;
using static Assets.Scripts.Core.Audio.EffectAudioDefine;
using Assets.Scripts.Core.Load;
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
using Assets.Scripts.Game.Moudles.Shop;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.itemconf;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using static RewardConstent;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Equipment
{
	internal class ContentEquipLevelUp : UIWindow
	{
		private UILabel currentLevelLabel;

		private UILabel nextLeveLabel;

		private UIEquipLevelItem levelItem;

		private UIEquipLevelItem attrItem;

		private UIHeroUpProductItem haveItem;

		private UIHeroUpProductItem costItem;

		private SimpleButton fiveBtn;

		private SimpleButton levelBtn;

		private UIEffect uiEffect;

		private CommonItemData itemData;

		private EquipItemTemplate itemTemplate;

		private bool isMax;

		private int currentLevel;

		/// <summary>
		/// First attribute key and value at the current level, cached so the success handler can
		/// show how much it rose before Refresh overwrites it.
		/// </summary>
		private KeyValuePair<int, double> currentPair;

		/// <summary>
		/// Player property 412 and the cost of the next level, both cached by UpdateSilver and read
		/// by LevelUp to decide whether to open the shop instead of sending a request.
		/// </summary>
		private int currentMoney;

		private int needMoney;

		/// <summary>
		/// Set by whichever button was pressed last; the success handler reads it to pick the
		/// one-level or the five-level tip text.
		/// </summary>
		private bool fiveUp;

		/// <summary>
		/// Master level from StrengthMasterManager with argument 1, taken when the panel was
		/// filled; a success that raises it above this shows a change tip once and stores the new
		/// value.
		/// </summary>
		private int lastMasterLevel;

		public ContentEquipLevelUp()
		{
			Load("Equipment/Content_LevelUp", null);
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			currentLevelLabel = FindChildComponent<UILabel>("Label_CurrentLevel");
			nextLeveLabel = FindChildComponent<UILabel>("Label_TargetLevel");
			levelItem = new UIEquipLevelItem(FindChild("AttrItem0_Level"));
			attrItem = new UIEquipLevelItem(FindChild("AttrItem1_Skill"));
			haveItem = new UIHeroUpProductItem(FindChild("Have_Gold"));
			costItem = new UIHeroUpProductItem(FindChild("Cost_Gold"));
			fiveBtn = FindChildComponent<SimpleButton>("SimpleButton_FiveLevelUp");
			levelBtn = FindChildComponent<SimpleButton>("SimpleButton_LevelUp");
			fiveBtn.Label = Lang.GetValue(MoudleName.equipWindow, "btnFive");
			levelBtn.Label = Lang.GetValue(MoudleName.equipWindow, "btnLevelUp");
			uiEffect = new UIEffect(FindChild("UIEffect").transform);
			AddMouseClickEvent(fiveBtn.gameObject, OnFiveLevel);
			AddMouseClickEvent(levelBtn.gameObject, OnOneLevel);
			// Both subscriptions are removed in OnDestroy with the same keys; the property key is
			// the notification name with 412 appended.
			NotificationManager.Instance.Subscribe("GC_ENHANCE_EQUIP_SUCC", GC_ENHANCE_EQUIP_SUCC);
			NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + 412, UpdateSilver);
			// Registers the single-level button with UIModelLocator under btn_equiplevelup, bound
			// to the same OnOneLevel handler as a click.
			UIPointObject pointObject = new UIPointObject(levelBtn.gameObject, OnOneLevel, 0.2f, false, null, false, false);
			UIModelLocator.Singleton.AddUI("btn_equiplevelup", pointObject);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			NotificationManager.Instance.UnSubscribe("GC_ENHANCE_EQUIP_SUCC", GC_ENHANCE_EQUIP_SUCC);
			NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + 412, UpdateSilver);
		}

		internal void SetData(CommonItemData itemData, EquipItemTemplate itemTemplate)
		{
			this.itemData = itemData;
			this.itemTemplate = itemTemplate;
			// Hides any enhance effect still showing from a previous item.
			uiEffect.IsActive = false;
			Refresh();
			UpdateSilver();
			lastMasterLevel = StrengthMasterManager.Singleton.GetMasterLevelByEquip(1, itemData);
		}

		private void Refresh()
		{
			currentLevel = itemData.level;
			int nextLevel = currentLevel + 1;
			currentLevelLabel.text = currentLevel.ToString();
			nextLeveLabel.text = nextLevel.ToString();
			int playerLevel = PlayerModelLocator.Singleton.GetProperty(RoleProperties.CHARACTER_LEVEL);
			// The level cap is twice the player's level: at player level 30 the cap is 60, so an
			// item at level 60 is at max and its target reads 61/60 in red.
			int levelCap = playerLevel * 2;
			isMax = currentLevel >= levelCap;
			levelItem.SetData(Lang.GetValue(MoudleName.equipWindow, "upTitle"), $"{currentLevel}/{levelCap}", $"{nextLevel}/{levelCap}");
			levelItem.TargetColor = ((!isMax) ? CSS.Styles.STYLE_GREEN_Label : CSS.Styles.STYLE_RED_Label);
			// Both pairs start as the default (key 0, value 0), which is what the row shows when a
			// level table yields no entries.
			currentPair = default(KeyValuePair<int, double>);
			KeyValuePair<int, double> nextPair = default(KeyValuePair<int, double>);
			Dictionary<int, double> equipLevelAttrs = EquipManager.Singleton.GetEquipLevelAttrs(currentLevel, itemTemplate);
			using (Dictionary<int, double>.Enumerator enumerator = equipLevelAttrs.GetEnumerator())
			{
				// Only the first entry the enumerator yields is used, and the next level's pair is
				// read the same way, so the row compares the first entry of each table.
				if (enumerator.MoveNext())
				{
					currentPair = enumerator.Current;
				}
			}
			equipLevelAttrs = EquipManager.Singleton.GetEquipLevelAttrs(nextLevel, itemTemplate);
			using (Dictionary<int, double>.Enumerator nextEnumerator = equipLevelAttrs.GetEnumerator())
			{
				if (nextEnumerator.MoveNext())
				{
					nextPair = nextEnumerator.Current;
				}
			}
			attrItem.SetData(PropertiesType.GetNameByKey(currentPair.Key), PropertiesType.GetAttrValue(currentPair.Key, currentPair.Value), PropertiesType.GetAttrValue(nextPair.Key, nextPair.Value));
			attrItem.TargetColor = CSS.Styles.STYLE_GREEN_Label;
		}

		private void UpdateSilver(MessageObject eb = null)
		{
			// The property notification can arrive before SetData has supplied a template, so it
			// returns early then.
			if (itemTemplate == null)
			{
				return;
			}
			EquipEnhanceConfTemplate equipEnhanceConfTemplate = ItemManager.Singleton.GetEquipEnhanceConfTemplate(itemTemplate.Quality, itemTemplate.SubType);
			List<int> costMoneys = equipEnhanceConfTemplate.CostMoneys;
			// The cost for going up from level N is entry N-1 of CostMoneys: at level 5 it is
			// entry 4. At max the cost row shows 0 instead.
			costItem.SetData(3, isHave: false, isMax ? 0 : costMoneys[currentLevel - 1], isRed: false);
			currentMoney = PlayerModelLocator.Singleton.GetProperty(412);
			needMoney = costMoneys[currentLevel - 1];
			// The held amount turns red only when it is below the cost and the item is not at max:
			// holding 800 against a cost of 1000 turns it red.
			if (currentMoney < needMoney && !isMax)
			{
				haveItem.SetData(3, isHave: true, PlayerModelLocator.Singleton.GetProperty(412), isRed: true);
			}
			else
			{
				haveItem.SetData(3, isHave: true, PlayerModelLocator.Singleton.GetProperty(412));
			}
		}

		private void GC_ENHANCE_EQUIP_SUCC(MessageObject eb)
		{
			// The message carries four shorts in order: item index, new level, crit count and
			// enhance times.
			object[] values = (object[])eb.MsgValue;
			short itemIndex = (short)values[0];
			short enhanceLevel = (short)values[1];
			short critCount = (short)values[2];
			short enhanceTimes = (short)values[3];
			// Results for any other item are ignored.
			if (itemData != null && itemData.index == itemIndex)
			{
				TipManager.Instance.ReleaseBubble();
				itemData.level = enhanceLevel;
				if (critCount > 0)
				{
					AssetsManager.Instance.LoadUiAtlas("Equip/EquipAtlas", delegate(UIAtlas atlas)
					{
						TipManager.Instance.Bubble(string.Empty, new Vector3(0f, 0.3f), CSS.Styles.STYLE_GREEN_Label, atlas, "text_bj");
					});
				}
				if (!fiveUp)
				{
					// Levels gained are counted against currentLevel, which Refresh has not
					// updated yet: going from 10 to 15 shows 5.
					TipManager.Instance.Bubble(Lang.GetValue(MoudleName.equipWindow, "levelSuccTip", new object[] { enhanceLevel - currentLevel }), new Vector3(0f, 0.1f), CSS.Styles.STYLE_GREEN_TIP_Label);
				}
				else
				{
					TipManager.Instance.Bubble(Lang.GetValue(MoudleName.equipWindow, "levelSuccTip2", new object[]
					{
						enhanceTimes,
						critCount,
						enhanceLevel - currentLevel
					}), new Vector3(0f, 0.1f), CSS.Styles.STYLE_GREEN_TIP_Label);
				}
				Dictionary<int, double> equipLevelAttrs = EquipManager.Singleton.GetEquipLevelAttrs(enhanceLevel, itemTemplate);
				// The gain uses the key and value cached in currentPair, with 0 when the new
				// level's table lacks that key, so this must run before Refresh overwrites
				// currentPair.
				double newValue = (equipLevelAttrs.ContainsKey(currentPair.Key) ? equipLevelAttrs[currentPair.Key] : 0.0);
				TipManager.Instance.Bubble(PropertiesType.GetNameByKey(currentPair.Key) + PropertiesType.GetAttrValue(currentPair.Key, newValue - currentPair.Value, isSymbol: true), new Vector3(0f, 0f), CSS.Styles.STYLE_GREEN_TIP_Label);
				Refresh();
				UpdateSilver();
				uiEffect.IsActive = true;
				uiEffect.Load("eff_513_zbqianghua", UIEffect.EffectLayerType.TransparentFX);
				uiEffect.SetShaderRenderQueue(4800);
				AudioManager.Instance.PlayEffectSound(AudioEffectSoundType.OnDuanzao);
				int masterLevelByEquip = StrengthMasterManager.Singleton.GetMasterLevelByEquip(1, itemData);
				if (masterLevelByEquip > lastMasterLevel)
				{
					lastMasterLevel = masterLevelByEquip;
					TipManager.Instance.Bubble(StrengthMasterManager.Singleton.GetChangeTip(1, masterLevelByEquip), new Vector3(0f, -0.1f), CSS.Styles.STYLE_GREEN_TIP_Label);
				}
			}
		}

		private void OnFiveLevel(object sender, EventArgs e)
		{
			fiveUp = true;
			LevelUp(5);
		}

		private void OnOneLevel(object sender, EventArgs e)
		{
			fiveUp = false;
			LevelUp(1);
		}

		private void LevelUp(short times)
		{
			TipManager.Instance.ReleaseBubble();
			// The cached money check applies only below the cap; at the cap the max tip shows;
			// otherwise the request goes out with the count asked for, and the level actually
			// reached arrives in GC_ENHANCE_EQUIP_SUCC.
			if (currentMoney < needMoney && !isMax)
			{
				haveItem.SetData(3, isHave: true, PlayerModelLocator.Singleton.GetProperty(412), isRed: true);
				WindowSimpleShop.OpenWindowBuyItem(6);
			}
			else if (isMax)
			{
				TipManager.Instance.Bubble(Lang.GetValue(MoudleName.equipWindow, "levelMaxTip"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
			}
			else
			{
				ItemCGMessage.CG_ENHANCE_EQUIP(itemData.index, times);
			}
		}
	}
}

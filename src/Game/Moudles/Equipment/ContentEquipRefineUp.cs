/*
 * Shows the refine panel for one piece of equipment: its refine level, up to two refine attributes
 * with their next-level values, an experience bar and up to four refine-material slots. SetData
 * stores the item and its template and calls Refrsh, which caches the attribute keys and their
 * current values. Pressing a slot sends the refine request from that slot's UIEquipRefineRock. The
 * result notification writes the new level and experience into the item and shows gain tips from
 * the cached values when the level rose. It then calls Refrsh again.
 */
using System.Collections.Generic;
using Assets.Scripts.Common.Widget;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.itemconf;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Equipment
{
	internal class ContentEquipRefineUp : UIWindow
	{
		private UILabel currentRefineLabel;

		private UILabel nextRefineLabel;

		private UIEquipLevelItem attr1Item;

		private UIEquipLevelItem attr2Item;

		private SimpleLabel refineLevel;

		private UINormalProgressBar normalProgress;

		private List<UIEquipRefineRock> rockList;

		private UIEffect uiEffect1;

		private UIEffect uiEffect2;

		private CommonItemData itemData;

		private EquipItemTemplate itemTemplate;

		private bool isMax;

		private int currentLevel;

		/// <summary>
		/// Keys of the first two refine attributes at the current level; the result handler reads
		/// them with currentValue1 and currentValue2 to compute gains.
		/// </summary>
		private int key1;

		private int key2;

		private double currentValue1;

		private double currentValue2;

		private int lastMasterLevel;

		public ContentEquipRefineUp()
		{
			Load("Equipment/Content_Refine", null);
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			currentRefineLabel = FindChildComponent<UILabel>("Label_CurrentLevel");
			nextRefineLabel = FindChildComponent<UILabel>("Label_TargetLevel");
			attr1Item = new UIEquipLevelItem(FindChild("AttrItem0_Skill"));
			attr2Item = new UIEquipLevelItem(FindChild("AttrItem1_Skill"));
			refineLevel = FindChildComponent<SimpleLabel>("SimpleLabel_RefineLevel");
			normalProgress = FindChildComponent<UINormalProgressBar>("NormalProgressBar");
			refineLevel.Title = Lang.GetValue(MoudleName.equipWindow, "refineLevelTitle");
			rockList = new List<UIEquipRefineRock>();
			for (int i = 0; i < 4; i++)
			{
				UIEquipRefineRock rock = new UIEquipRefineRock(FindChild("RefineRock" + i));
				rock.SetIndex(i);
				rockList.Add(rock);
			}
			uiEffect1 = new UIEffect(FindChild("UIEffect1").transform);
			uiEffect2 = new UIEffect(FindChild("UIEffect2").transform);
			NotificationManager.Instance.Subscribe(NotificationType.GC_EQUIP_REFINE_RESULT, GC_EQUIP_REFINE_RESULT);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			NotificationManager.Instance.UnSubscribe(NotificationType.GC_EQUIP_REFINE_RESULT, GC_EQUIP_REFINE_RESULT);
		}

		internal void SetData(CommonItemData itemData, EquipItemTemplate itemTemplate)
		{
			this.itemData = itemData;
			this.itemTemplate = itemTemplate;
			uiEffect1.IsActive = false;
			uiEffect2.IsActive = false;
			Refrsh();
			lastMasterLevel = StrengthMasterManager.Singleton.GetMasterLevelByEquip(2, itemData);
		}

		private void Refrsh()
		{
			currentLevel = itemData.refineLevel;
			ItemConfigTemplate itemConfigTemplate = ItemManager.Singleton.GetItemConfigTemplate;
			int equipRefineMaxLevel = itemConfigTemplate.EquipRefineMaxLevel;
			// Max is reached only on an exact match with EquipRefineMaxLevel; at max nextLevel
			// stays equal to currentLevel, so both labels show the same level and the rows hide
			// their target parts.
			isMax = currentLevel == equipRefineMaxLevel;
			int nextLevel = ((!isMax) ? (currentLevel + 1) : currentLevel);
			currentRefineLabel.text = Lang.GetValue(MoudleName.equipWindow, "refineLevelCount", currentLevel);
			nextRefineLabel.text = Lang.GetValue(MoudleName.equipWindow, "refineLevelCount", nextLevel);
			// key1 and key2 are cleared first, so they stay 0 when the table holds fewer than two
			// entries; key 0 marks an attribute as absent and hides its row.
			key1 = 0;
			key2 = 0;
			currentValue1 = 0.0;
			currentValue2 = 0.0;
			double nextValue1 = 0.0;
			double nextValue2 = 0.0;
			Dictionary<int, double> equipRefineAttrs = EquipManager.Singleton.GetEquipRefineAttrs(currentLevel, itemTemplate);
			int index = 0;
			// Takes the first two entries the enumerator yields and stops.
			foreach (KeyValuePair<int, double> attr in equipRefineAttrs)
			{
				if (index == 0)
				{
					key1 = attr.Key;
					currentValue1 = attr.Value;
				}
				if (index == 1)
				{
					key2 = attr.Key;
					currentValue2 = attr.Value;
					break;
				}
				index++;
			}
			equipRefineAttrs = EquipManager.Singleton.GetEquipRefineAttrs(nextLevel, itemTemplate);
			// Next-level values are looked up by the current keys, giving 0 when the next table
			// lacks a key.
			nextValue1 = ((!equipRefineAttrs.ContainsKey(key1)) ? 0.0 : equipRefineAttrs[key1]);
			nextValue2 = ((!equipRefineAttrs.ContainsKey(key2)) ? 0.0 : equipRefineAttrs[key2]);
			attr1Item.IsActive = key1 != 0;
			attr2Item.IsActive = key2 != 0;
			attr1Item.SetData(PropertiesType.GetNameByKey(key1), PropertiesType.GetAttrValue(key1, currentValue1), PropertiesType.GetAttrValue(key1, nextValue1), !isMax);
			attr1Item.TargetColor = CSS.Styles.STYLE_GREEN_Label;
			attr2Item.SetData(PropertiesType.GetNameByKey(key2), PropertiesType.GetAttrValue(key2, currentValue2), PropertiesType.GetAttrValue(key2, nextValue2), !isMax);
			attr2Item.TargetColor = CSS.Styles.STYLE_GREEN_Label;
			refineLevel.Content = currentLevel.ToString();
			EquipRefineTemplate equipRefineTemplate = ItemManager.Singleton.GetEquipRefineTemplate(nextLevel);
			normalProgress.CurrentValue = itemData.refineExp;
			// The bar maximum comes from the next level's NeedExps, indexed by the item's star
			// minus one: a 3-star item uses NeedExps[2].
			normalProgress.MaxValue = equipRefineTemplate.NeedExps[itemTemplate.Star - 1];
			List<RefineItemTemplate> refineItemTemplateList = ItemManager.Singleton.GetRefineItemTemplateList;
			int count = rockList.Count;
			index = 0;
			// Fills one slot per refine-material template, up to the four slots built in
			// OnInitComponents; extra templates are skipped, and with two templates the loop below
			// hides slots 2 and 3.
			foreach (RefineItemTemplate refineItem in refineItemTemplateList)
			{
				if (index < count)
				{
					rockList[index].IsActive = true;
					// The callback plays the rock effect at the slot's position and tweens it to a
					// fixed point over 0.5 seconds, hiding it when the tween finishes.
					rockList[index].SetData(refineItem, itemData.index, delegate(Vector3 effectPos)
					{
						uiEffect1.Transform.localPosition = effectPos;
						uiEffect1.IsActive = true;
						uiEffect1.Load("eff_512_wjtianming", UIEffect.EffectLayerType.TransparentFX);
						uiEffect1.SetShaderRenderQueue(4800);
						TweenPosition tweenPosition = TweenPosition.Begin(uiEffect1.Transform.gameObject, 0.5f, new Vector3(260f, -130f));
						tweenPosition.AddOnFinished(delegate
						{
							uiEffect1.IsActive = false;
						});
					});
				}
				index++;
			}
			for (; index < count; index++)
			{
				rockList[index].IsActive = false;
			}
		}

		private void GC_EQUIP_REFINE_RESULT(MessageObject eb)
		{
			object[] values = (object[])eb.MsgValue;
			// The message carries item index, new refine level and new experience as ints.
			int itemIndex = (int)values[0];
			int newLevel = (int)values[1];
			int newExp = (int)values[2];
			if (itemData.index != itemIndex)
			{
				return;
			}
			// Level and experience are written even when the level did not change, so the bar
			// moves on every result.
			itemData.refineLevel = (short)newLevel;
			itemData.refineExp = newExp;
			// Gain tips compare against keys and values cached by the last Refrsh, so they must be
			// built before Refrsh runs at the end.
			if (currentLevel < newLevel)
			{
				TipManager.Instance.ReleaseBubble();
				Dictionary<int, double> equipRefineAttrs = EquipManager.Singleton.GetEquipRefineAttrs(newLevel, itemTemplate);
				double newValue1 = ((!equipRefineAttrs.ContainsKey(key1)) ? 0.0 : equipRefineAttrs[key1]);
				double newValue2 = ((!equipRefineAttrs.ContainsKey(key2)) ? 0.0 : equipRefineAttrs[key2]);
				int tipCount = 0;
				if (key1 != 0)
				{
					TipManager.Instance.Bubble(PropertiesType.GetNameByKey(key1) + PropertiesType.GetAttrValue(key1, newValue1 - currentValue1, isSymbol: true), new Vector3(0f, 0f), CSS.Styles.STYLE_GREEN_TIP_Label);
					tipCount++;
				}
				if (key2 != 0)
				{
					TipManager.Instance.Bubble(PropertiesType.GetNameByKey(key2) + PropertiesType.GetAttrValue(key2, newValue2 - currentValue2, isSymbol: true), new Vector3(0f, 0.1f), CSS.Styles.STYLE_GREEN_TIP_Label);
					tipCount++;
				}
				// The success tip sits above the attribute tips: with both keys set it is raised
				// by 0.2.
				TipManager.Instance.Bubble(Lang.GetValue(MoudleName.equipWindow, "refineSuccTip", itemTemplate.Name, newLevel), new Vector3(0f, 0.1f * (float)tipCount), CSS.Styles.STYLE_GREEN_TIP_Label);
				uiEffect2.IsActive = true;
				uiEffect2.Load("eff_554_zbjlshengji", UIEffect.EffectLayerType.TransparentFX);
				uiEffect2.SetShaderRenderQueue(4800);
				// The level-up effect is hidden again after two seconds.
				GameUtils.DelayExcute(2f, delegate
				{
					uiEffect2.IsActive = false;
				});
				int masterLevelByEquip = StrengthMasterManager.Singleton.GetMasterLevelByEquip(2, itemData);
				if (masterLevelByEquip > lastMasterLevel)
				{
					lastMasterLevel = masterLevelByEquip;
					TipManager.Instance.Bubble(StrengthMasterManager.Singleton.GetChangeTip(2, masterLevelByEquip), new Vector3(0f, -0.1f), CSS.Styles.STYLE_GREEN_TIP_Label);
				}
			}
			// Runs for every result for this item, so the bar and labels update even when only the
			// experience changed.
			Refrsh();
		}
	}
}

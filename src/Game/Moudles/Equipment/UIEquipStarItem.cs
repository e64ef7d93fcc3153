/*
 * Fills one list row for an equipment star-up level. OnInitComponents looks up the star widget and
 * the two labels once and sets their fixed titles. OnData runs each time the list assigns an
 * EquipStarUpTemplate: it draws stars for the level, writes an attribute bonus line from
 * EquipManager and, when a skill template exists, writes the skill text.
 */
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Template.Skill;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Equipment
{
	internal class UIEquipStarItem : ListItem
	{
		private HeroStar heroStar;

		private SimpleLabel attrAddLabel;

		private SimpleLabel skillLabel;

		private EquipStarUpTemplate equipStarUpTemplate;

		public UIEquipStarItem()
		{
			Load("Equipment/UIEquipStarItem", null);
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			heroStar = this.FindChildComponent<HeroStar>("HeroStar", null);
			attrAddLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_AttrAdd", null);
			skillLabel = this.FindChildComponent<SimpleLabel>("SimpleLabel_Skill", null);
			attrAddLabel.Title = Lang.GetValue(MoudleName.equipWindow, "starUpAttrAdd", new object[0]);
			skillLabel.Title = Lang.GetValue(MoudleName.equipWindow, "godSkillTitle", new object[0]);
		}

		protected override void OnData()
		{
			base.OnData();
			// Data must be an EquipStarUpTemplate; any other value leaves the field null, and the
			// next line reads it without a check.
			equipStarUpTemplate = (base.Data as EquipStarUpTemplate);
			int starLevel = equipStarUpTemplate.Level;
			heroStar.ItemWidth = 50;
			// The maximum and current counts both equal the level, so level 3 shows exactly three
			// stars.
			heroStar.MaxCount = (heroStar.Count = starLevel);
			attrAddLabel.Content = "  " + PropertiesType.GetNameByKey(equipStarUpTemplate.PropKeyClient) + "+" + EquipManager.Singleton.GetEquipPropValue(equipStarUpTemplate.EquipId, starLevel, 0);
			SkillTemplate skillTemplate = SkillManager.Singleton.GetSkillTemplate(equipStarUpTemplate.SkillId);
			// Without a matching skill template, the label's content is left untouched.
			if (skillTemplate != null)
			{
				skillLabel.Content = " " + skillTemplate.Desc;
			}
		}
	}
}

/*
 * Builds one bond row in the formation screen: a name, a description and a table of head icons,
 * one for each nonzero parameter in a HeroFettersTemplate. Head items are created only when more
 * are needed, then reused and hidden across SetData calls, and each is paired with a
 * BtnColorGrayControl in heroColorPairs. SetHeadItemData reads FettersType to choose whether the
 * parameter is a hero, equipment or treasure template, and asks the matching manager whether the
 * player owns one. UIFetterHeadItem keeps that type and id, so a click on its icon opens the
 * acquisition-route window for that hero or item.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Message.ModelLocator;

namespace Assets.Scripts.Game.Moudles.Formation {
	public class UIForamtionFatterItem : UIView {
		private UILabel nameLabel;
		private UILabel addLabel;
		private UIPlus plus;
		private UITable fetterTable;
		private UISprite spriteLine;
		/// <summary>
		/// Keyed by head item; SetData lists the keys and indexes them by position to decide which
		/// existing items to reuse or hide.
		/// </summary>
		private readonly Dictionary<UIFetterHeadItem, BtnColorGrayControl> heroColorPairs = new Dictionary<UIFetterHeadItem, BtnColorGrayControl>();

		public UIForamtionFatterItem(UnityEngine.Transform parent) {
			Load("Formation/UIFormationFatterItem", o => {
				GameUtils.MoveToParent(parent, o.transform);
			});
		}

		protected override void OnInitComponents() {
			base.OnInitComponents();
			nameLabel = this.FindChildComponent<UILabel>("Label_CombineName");
			addLabel = this.FindChildComponent<UILabel>("Label_AddAttr");
			// Read from the same child object as addLabel; SetData skips the colour change when
			// this is null.
			plus = this.FindChildComponent<UIPlus>("Label_AddAttr");
			fetterTable = this.FindChildComponent<UITable>("FatterTable");
			spriteLine = this.FindChildComponent<UISprite>("Sprite_line");
		}

		public void SetData(HeroFettersTemplate fetterTemplate, bool isShow, bool isLast)
		{
			nameLabel.text = fetterTemplate.Name;
			addLabel.text = fetterTemplate.Desc;
			spriteLine.gameObject.SetActive(isLast);
			if (plus != null) {
				// isShow picks the green tip style, otherwise the red style.
				plus.Color = isShow ? CSS.Styles.STYLE_GREEN_TIP_Label : CSS.Styles.STYLE_RED_Label;
			}
			// Copied to a list and counted before the loop, because the loop adds new items to
			// heroColorPairs.
			List<UIFetterHeadItem> colorHeads = heroColorPairs.Keys.Select(key => key).ToList();

			List<int> fattersParams = fetterTemplate.FettersParams;
			List<int> temp = null;
			if (fattersParams != null)
			{
				// Zero parameters are dropped, so [101, 0, 205] gives two heads. A null list gives
				// none, and every existing head is hidden.
				temp = fattersParams.Where(o => o != 0).ToList();
			}
            int temCount = temp == null ? 0 : temp.Count;
			int headCount = heroColorPairs.Count;
			for (int i = 0; i < temCount; i++)
			{
				int fetterParam = temp[i];
				UIFetterHeadItem headItem;
				// With 3 existing heads and 5 parameters, heads 0–2 are reused and 3–4 are
				// created. With 2 parameters, heads 0–1 are reused and head 2 is hidden below.
				if (i < headCount)
				{
					headItem = colorHeads[i];
					headItem.SetActive(true);
				}
				else
				{
					headItem = new UIFetterHeadItem(fetterTable.transform);
					headItem.ViewRoot.name = "HeadItem" + i;
					BtnColorGrayControl btnControl = headItem.ViewRoot.AddComponent<BtnColorGrayControl>();
					btnControl.DisableCollider = false;
					heroColorPairs.Add(headItem, btnControl);
				}
				SetHeadItemData(headItem, fetterTemplate.FettersType, fetterParam);
			}
			// hide
			if (headCount > temCount)
			{
				for (int i = temCount; i < headCount; i ++)
				{
					UIFetterHeadItem headItem = colorHeads[i];
					headItem.SetActive(false);
				}
			}
			fetterTable.Reposition();
		}

		/// <summary>
		/// Maps the bond type to 1, 2 or 3, the code that UIFetterHeadItem's click handler switches
		/// on. If no template is found, or the type is something else, the item keeps whatever it
		/// showed before.
		/// </summary>
		private void SetHeadItemData(UIFetterHeadItem headItem, int fetter, int fetterParam)
		{
			FetterType fetterType = (FetterType)fetter;
			switch (fetterType)
			{
				case FetterType.HeroFetter:
					int tempId = fetterParam;
					Template.Hero.HeroTemplate heroTemp = HeroManager.Singleton.GetHeroTemplate(tempId);
					if (heroTemp != null)
					{
						headItem.SetData(1, tempId, heroTemp.Name, ResourcePath.GetCharHead(heroTemp.Icon.ToString()), 
						                 HeroManager.Singleton.GetHeroCountrySpriteName(heroTemp.Country), heroTemp.Star, 
						                 HeroManager.Singleton.HasSomeTempIdHero(tempId));
						// The same ownership test drives both the coloured name inside SetData and
						// the enabled state of the paired control.
						heroColorPairs[headItem].IsEnabled = HeroManager.Singleton.HasSomeTempIdHero(tempId);
					}
					break;
				case FetterType.EquipFetter:
					int equipTempId = fetterParam;
					Template.item.EquipItemTemplate equipTemplate = ItemManager.Singleton.GetEquipItemTemplateById(equipTempId);
					if (equipTemplate != null)
					{
						headItem.SetData(2, equipTempId, equipTemplate.Name, ResourcePath.GetItemImage(equipTemplate.IconId.ToString()), 
						                 string.Empty, equipTemplate.Star, 
						                 ItemManager.Singleton.GetItemCountByTemplateId(equipTempId,ItemManager.ItemType.Equipment) > 0);
						heroColorPairs[headItem].IsEnabled = ItemManager.Singleton.GetItemCountByTemplateId(equipTempId,ItemManager.ItemType.Equipment) > 0;
					}
					break;
				case FetterType.TreatureFetter:
					int treauteTempId = fetterParam;
					Template.item.TreasureItemTemplate tresureTemp = ItemManager.Singleton.GetTreasureTemplateById(treauteTempId);
					if (tresureTemp != null)
					{
						headItem.SetData(3, treauteTempId, tresureTemp.Name, ResourcePath.GetItemImage(tresureTemp.IconId.ToString()), 
						                 string.Empty, tresureTemp.Star, 
						                 ItemManager.Singleton.GetItemCountByTemplateId(treauteTempId,ItemManager.ItemType.Treasure) > 0);
						heroColorPairs[headItem].IsEnabled = ItemManager.Singleton.GetItemCountByTemplateId(treauteTempId, ItemManager.ItemType.Treasure) > 0;
					}
					break;
			}
		}
	}

	/// <summary>
	/// One clickable icon with a star-based frame and name. It remembers the type code and template
	/// id from its latest SetData for the click handler.
	/// </summary>
	class UIFetterHeadItem : UIView {
		UILabel nameLbl;
		Image iconImage;
		UISprite frameSprite;
		int currentType;
		int tempId;

		public UIFetterHeadItem(UnityEngine.Transform parent)
		{
			Load("Formation/UIFetterHeadItem", o => {
				GameUtils.MoveToParent(parent, o.transform);
			});
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			nameLbl = this.FindChildComponent<UILabel>("Name");
			iconImage = this.FindChildComponent<Image>("Icon");
			frameSprite = this.FindChildComponent<UISprite>("Frame");
			AddMouseClickEvent(iconImage.gameObject, onClickHandler);
		}

		/// <summary>
		/// Type 1 opens the hero route and types 2 and 3 open the item route. Before any SetData,
		/// currentType is 0 and a click does nothing.
		/// </summary>
		private void onClickHandler(object sender, System.EventArgs e)
		{
			switch (currentType)
			{
				case 1:
					Hero.WindowFromWay.ShowFromWay(RewardConstent.RewardType.Hero, tempId, 0);
					break;
				case 2:
				case 3:
					Hero.WindowFromWay.ShowFromWay(RewardConstent.RewardType.Item, tempId, 0);
					break;
			}
		}

		public void SetActive(bool enable)
		{
            ViewRoot.SetActive(enable);
		}

		public void SetData(int type, int templeId, string nameStr, string icon, 
		                    string countryStr = "", int star = 1, bool isLight = false) {
			currentType = type;
			tempId = templeId;
			iconImage.Source = icon;
			// The name is coloured by star only when isLight is set; otherwise the plain text is
			// shown.
			nameLbl.text = isLight ? ColorType.GetColorByStar(star, nameStr) : nameStr;
			frameSprite.spriteName = ColorType.GetFrameByStar(star);
		}
	}
}

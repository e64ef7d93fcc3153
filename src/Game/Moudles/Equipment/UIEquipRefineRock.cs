/*
 * Drives one refine-material slot. SetData shows the material's experience, held count and icon,
 * and greys the slot when none is held. A click or long press on the rock sends a refine request
 * for one unit. The panel that owns the slot passes the equipment index and a callback that plays
 * an effect at the slot's position before the request goes out.
 */
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Hero;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Equipment
{
	internal class UIEquipRefineRock : UIView
	{
		private UISprite rockSprite;

		private UILabel rockCountLabel;

		private UILabel expLabel;

		private Image rockImage;

		private int equipIndex;

		private int itemIndex;

		private int costItemId;

		private Action<Vector3> useAction;

		public UIEquipRefineRock(GameObject obj)
		{
			ViewRoot = obj;
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			rockSprite = FindChildComponent<UISprite>("Sprite_Rock");
			rockCountLabel = FindChildComponent<UILabel>("Label_RockCount");
			expLabel = FindChildComponent<UILabel>("Label_RockExp");
			rockImage = FindChildComponent<Image>("Image_Rock");
			AddMouseClickEvent(rockSprite.gameObject, OnUseRock);
			AddMouseLongPressEvent(rockSprite.gameObject, OnUseRock);
		}

		public void SetData(RefineItemTemplate refineItemTemplate, int equipIndex, Action<Vector3> useAction)
		{
			this.useAction = useAction;
			expLabel.text = $"+{refineItemTemplate.AddExp}";
			CommonItemData itemDataByTemplateId = ItemManager.Singleton.GetItemDataByTemplateId(refineItemTemplate.Id);
			CommonItemTemplate commonItemTemplateById = ItemManager.Singleton.GetCommonItemTemplateById(refineItemTemplate.Id);
			costItemId = refineItemTemplate.Id;
			int heldCount = ((itemDataByTemplateId != null) ? itemDataByTemplateId.count : 0);
			rockCountLabel.text = heldCount.ToString();
			rockImage.Source = ResourcePath.GetItemImage(commonItemTemplateById.IconId.ToString());
			// With no material held the stored item index is 0; the click handler checks the live
			// count before sending anything.
			this.itemIndex = ((heldCount == 0) ? 0 : itemDataByTemplateId.index);
			this.equipIndex = equipIndex;
			StyleManager.Singleton.SetObjectGray(rockSprite.gameObject, heldCount == 0);
			StyleManager.Singleton.SetObjectGray(rockImage.gameObject, heldCount == 0);
		}

		private void OnUseRock(object sender, EventArgs e)
		{
			// The count is read from ItemManager at press time, not taken from the label set in
			// SetData.
			if (ItemManager.Singleton.GetItemCountByTemplateId(costItemId, ItemManager.ItemType.NormalItem) <= 0)
			{
				TipManager.Instance.ReleaseBubble();
				RemoveMouseLongPressEvent(rockSprite.gameObject, OnUseRock);
				AddMouseLongPressEvent(rockSprite.gameObject, OnUseRock);
				TipManager.Instance.Bubble(Lang.GetValue(MoudleName.equipWindow, "refineRockShort"), null, CSS.Styles.STYLE_GREEN_TIP_Label);
				// With none held, a tip is shown and WindowFromWay opens for the material's id.
				WindowFromWay.ShowFromWay(RewardConstent.RewardType.Item, costItemId);
			}
			else
			{
				if (useAction != null)
				{
					useAction(LocalPostion);
				}
				// Each press sends one unit; the refine panel listens for the result notification
				// and refreshes from it.
				ItemCGMessage.CG_EQUIP_REFINE(itemIndex, 1, equipIndex);
			}
		}

		public void SetIndex(int i)
		{
			// Registers the rock under btn_equiprefine plus the slot number, bound to the same
			// handler as a click; the refine panel calls this for slots 0 to 3.
			UIModelLocator.Singleton.AddUI("btn_equiprefine" + i, new UIPointObject(rockSprite.gameObject, OnUseRock, 0f, false, null, false, false));
		}
	}
}

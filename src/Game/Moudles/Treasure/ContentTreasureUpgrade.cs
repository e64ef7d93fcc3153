/*
 * Hosts the level-up, refine and cast tabs of the treasure detail view on an existing GameObject
 * and switches between them through a ToggleGroup. SetData decides which tabs are enabled and
 * selects one. Each selection change runs OnChange, which reads the current treasure from
 * TreasureDetailManager and fills only the chosen tab. The info panel passed into SetData is shown
 * beside the level-up and refine tabs and is hidden for cast.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Treasure;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Template.item;
using Assets.Scripts.Game.Widget;
using System;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.Treasure
{
	internal class ContentTreasureUpgrade : UIWindow
	{
		private ToggleGroup menuGroup;
		private ContentDetailTreasureInfo treasureInfoContent;
		private ContentTreasureLevelUp levelUpContent;
		private ContentTreasureRefine refineContent;
		private ContentTreasureCast castContent;
		private CommonItemData itemData;
		private TreasureItemTemplate itemTemplate;
		public ContentTreasureUpgrade(GameObject obj)
		{
			this.ViewRoot = obj;
		}
		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			this.menuGroup = base.FindChildComponent<ToggleGroup>("MenuGroup", null);
			this.menuGroup.OnChange += new Action(this.OnChange);
			// The buttons are labelled by their order among the group's children: level up,
			// refine, cast.
			SimpleButton[] componentsInChildren = this.menuGroup.GetComponentsInChildren<SimpleButton>();
			componentsInChildren[0].Label = Lang.GetValue(MoudleName.equipWindow, "btnLevelUp");
			componentsInChildren[1].Label = Lang.GetValue(MoudleName.equipWindow, "btnRefine");
			componentsInChildren[2].Label = Lang.GetValue(MoudleName.treasureWindow, "btnCast");
			// Clicks on the backgrounds go through SwitchMenu, so a disabled tab explains itself
			// instead of being selected.
			base.AddChildMouseClickEvent("Background1", delegate(object o, EventArgs e)
			{
				this.SwitchMenu(0);
			});
			base.AddChildMouseClickEvent("Background2", delegate(object o, EventArgs e)
			{
				this.SwitchMenu(1);
			});
			base.AddChildMouseClickEvent("Background3", delegate(object o, EventArgs e)
			{
				this.SwitchMenu(2);
			});
			// The cast button is hidden when the service closes that function, and the grid is
			// re-laid out to close the gap.
			componentsInChildren[2].gameObject.SetActive(!FuncOpenManager.Instance.IsCloseFuncByService(FuncType.TreasureCast));
			UIGrid component = this.menuGroup.GetComponent<UIGrid>();
			if (component)
			{
				component.repositionNow = true;
			}
			// The three tab windows are created once and parented under this view; OnDestroy
			// destroys them along with it.
			this.levelUpContent = new ContentTreasureLevelUp();
			this.refineContent = new ContentTreasureRefine();
			this.castContent = new ContentTreasureCast();
			this.levelUpContent.Show(this.ViewRoot.transform, null, null, null);
			this.refineContent.Show(this.ViewRoot.transform, null, null, null);
			this.castContent.Show(this.ViewRoot.transform, null, null, null);
		}
		protected override void OnDestroy()
		{
			base.OnDestroy();
			this.levelUpContent.Destroy();
			this.refineContent.Destroy();
			this.castContent.Destroy();
		}
		private void SwitchMenu(int index)
		{
			ToggleButton toggleButton = this.menuGroup.AllItems[index];
			// A disabled tab is never selected. Refine shows the function-open check, cast does
			// the same for 5-star treasures and otherwise explains that the treasure can't be
			// cast, and level up does nothing. This reads itemTemplate, so SetData must have run
			// first.
			if (!toggleButton.isEnabled)
			{
				switch (index)
				{
				case 0:
					break;
				case 1:
				{
					FuncOpenManager.Instance.CheckFun(FuncType.TreasureRefine);
					break;
				}
				case 2:
				{
					if (this.itemTemplate.Star == 5)
					{
						FuncOpenManager.Instance.CheckFun(FuncType.TreasureCast);
					}
					else
					{
						BubbleManager.Instance.ShowBubble(Lang.GetValue(MoudleName.treasureWindow, "canntCast"));
					}
					break;
				}
				}
				return;
			}
			this.menuGroup.SelectIndex = index;
		}
		public void SetData(CommonItemData itemData, TreasureItemTemplate itemTemplate, int index, ContentDetailTreasureInfo treasureInfoContent)
		{
			this.itemData = itemData;
			this.itemTemplate = itemTemplate;
			this.treasureInfoContent = treasureInfoContent;
			ToggleButton toggleButton = this.menuGroup.AllItems[1];
			toggleButton.isEnabled = FuncOpenManager.Instance.IsFuncOpen(FuncType.TreasureRefine);
			if (index == 2 && !toggleButton.isEnabled)
			{
				index = 1;
			}
			toggleButton = this.menuGroup.AllItems[2];
			toggleButton.isEnabled = (itemTemplate.Star == 5 && FuncOpenManager.Instance.IsFuncOpen(FuncType.TreasureCast));
			if (index == 3 && !toggleButton.isEnabled)
			{
				index = 1;
			}
			int selectIndex = index - 1;
			// If the tab is already selected, OnChange is called directly so the new data is still
			// shown.
			if (this.menuGroup.SelectIndex == selectIndex)
			{
				this.OnChange();
			}
			else
			{
				this.menuGroup.SelectIndex = selectIndex;
			}
		}
		private void OnChange()
		{
			this.levelUpContent.IsActive = false;
			this.refineContent.IsActive = false;
			this.castContent.IsActive = false;
			this.treasureInfoContent.IsActive = true;
			// The tab data comes from TreasureDetailManager and replaces what SetData stored, so
			// the caller must set it there first.
			this.itemData = TreasureDetailManager.Singleton.currentTreasureData;
			this.itemTemplate = TreasureDetailManager.Singleton.currentItemTemplate;
			this.treasureInfoContent.SetData(this.itemData, this.itemTemplate);
			switch (this.menuGroup.SelectIndex + 1)
			{
			case 1:
				this.levelUpContent.IsActive = true;
				this.levelUpContent.SetData(this.itemData, this.itemTemplate);
				break;
			case 2:
				this.refineContent.IsActive = true;
				this.refineContent.SetData(this.itemData, this.itemTemplate);
				break;
			case 3:
				this.castContent.IsActive = true;
				this.treasureInfoContent.IsActive = false;
				this.castContent.SetData(this.itemData, this.itemTemplate);
				break;
			}
		}
	}
}

/*
 * Lists the heroes a pub call can yield, filtered by country through a four-button toggle group.
 * OnShow picks the display drop id and the starting country. OnChange, fired by the toggle group
 * or called directly, loads that drop's cards for the selected country into the hero list.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Template.Lottery;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
namespace Assets.Scripts.Game.Moudles.Pub
{
	internal class WindowPubHeroList : UIWindow
	{
		private ToggleGroup menuGroup;

		private SimpleButton[] btns;

		private UIList heroList;

		private int displayerId;

		public WindowPubHeroList()
		{

		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			this.menuGroup = base.FindChildComponent<ToggleGroup>("MenuGroup", null);
			this.menuGroup.OnChange += new Action(this.OnChange);
			this.btns = this.menuGroup.GetComponentsInChildren<SimpleButton>();
			// Button i is labeled with country i + 1, which matches the country OnChange passes.
			this.btns[0].Label = CountryType.GetCountryName(1);
			this.btns[1].Label = CountryType.GetCountryName(2);
			this.btns[2].Label = CountryType.GetCountryName(3);
			this.btns[3].Label = CountryType.GetCountryName(4);
			this.heroList = base.FindChildComponent<UIList>("HeroList", null);
			this.heroList.Initialize<UIPubHeroItem>(30);
			base.AddChildMouseClickEvent("IconButton_Close", new EventHandler<EventArgs>(this.OnClose));
		}

		protected override void OnShow()
		{
			base.OnShow();
			int btnCount = this.btns.Length;
			if (base.Data != null)
			{
				// Window data is a 1-based country: data 2 gives index 1, which enables only the
				// second button and grays the rest. The cards then come from the zhenying
				// country's lottery display.
				int selectedIndex = (int)base.Data - 1;
				for (int i = 0; i < btnCount; i++)
				{
					bool enabled = i == selectedIndex;
					this.btns[i].isEnabled = enabled;
					StyleManager.Singleton.SetObjectGray(this.btns[i].gameObject, !enabled);
				}
				LotteryCountryTemplate lotteryCountryTemplate = PubManager.Singleton.GetLotteryCountryTemplate(PubManager.Singleton.zhenyingCountry);
				LotteryTemplate lotteryTemplate = PubManager.Singleton.GetLotteryTemplate(lotteryCountryTemplate.LotteryId);
				this.displayerId = lotteryTemplate.DisplayDropId;
				// If the index is already selected, OnChange is called directly so the list is
				// still reloaded.
				if (this.menuGroup.SelectIndex == selectedIndex)
				{
					this.OnChange();
				}
				else
				{
					this.menuGroup.SelectIndex = selectedIndex;
				}
			}
			else
			{
				// Without data all countries are selectable and the first is chosen. The drop
				// comes from the zhanjiang template, or from the shenjiang template for any other
				// call type.
				if (PubManager.Singleton.CurrenCallType == PubManager.CallType.zhanjiang)
				{
					this.displayerId = PubManager.Singleton.zhanjiangTemplate.DisplayDropId;
				}
				else
				{
					this.displayerId = PubManager.Singleton.shenjiangTemplate.DisplayDropId;
				}
				for (int j = 0; j < btnCount; j++)
				{
					bool isEnabled = true;
					this.btns[j].isEnabled = isEnabled;
					StyleManager.Singleton.SetObjectGray(this.btns[j].gameObject, !isEnabled);
				}
				if (this.menuGroup.SelectIndex == 0)
				{
					this.OnChange();
				}
				else
				{
					this.menuGroup.SelectIndex = 0;
				}
			}
		}

		private void OnChange()
		{
			DisplayTemplate displayTemplate = PubManager.Singleton.GetDisplayTemplate(this.displayerId);
			List<HeroTemplate> herosByCountry = PubManager.Singleton.GetHerosByCountry(displayTemplate.DisplayCards, this.menuGroup.SelectIndex + 1);
			this.heroList.SetDataProvider<HeroTemplate>(herosByCountry, true, true);
		}

		private void OnClose(object sender, EventArgs e)
		{
			base.Hide();
		}
	}
}

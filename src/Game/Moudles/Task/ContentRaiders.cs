/*
 * Builds the raiders panel. ContentRaiders creates one UIRaidersItem per GuideTemplate at init,
 * and each item shows the template's icon and question. Clicking an item toggles a section that
 * fills pooled UIChildRaidersItem rows from the template's AnswerList and scales a tween object
 * open or shut on Y. Each child row shows an answer's icon, name and detail, and its Go button
 * jumps to the answer's FuncId and Ui. ContentRaiders.Show collapses every item and then re-lays
 * out the table and scroll view.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.task;
using UnityEngine;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Widget;
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.reward;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Task
{
	
	class ContentRaiders : UIWindow
	{
		private UIScrollView scrollView;
		private UITable raiderTable;
		private List<UIRaidersItem> raiderList;

		public ContentRaiders()
		{
			Load("Task/Content_Raiders");
		}
			
		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			scrollView = FindChildComponent<UIScrollView>("ScrollView");
			raiderTable = FindChildComponent<UITable>("Table");
			raiderList = new List<UIRaidersItem>();

			// Items are created once, at init, from TaskManager.Singleton.GuideTemplates; Show
			// only resets them.
			foreach (GuideTemplate guideTemp in TaskManager.Singleton.GuideTemplates) 
			{
				UIRaidersItem item = new UIRaidersItem();
				item.Show(raiderTable.transform);
				item.SetData(guideTemp);
				raiderList.Add(item);
			}
		}

		public void Show()
		{
            foreach (UIRaidersItem item in raiderList) 
			{
				item.Reset();
			}
            // Reposition runs after every item collapses so the table lays out collapsed heights,
            // then the scroll view returns to its start.
            raiderTable.Reposition();
            scrollView.ResetPosition();
		}
	}

    class UIRaidersItem : UIView
    {
        private Image itemImage;
        private UILabel descLabel;
        private UISprite arrowSprite;
        private TweenScale tweenScale;
		/// <summary>
		/// True while the item's answer section is expanded; OnPlay flips it on each click.
		/// </summary>
		private bool forward;
		private GuideTemplate guideTemplate;
		private GameObject tweenObj;
		private UIGrid childGrid;
		private UISprite childItemListBg;
		private List<UIChildRaidersItem> childList;


		public UIRaidersItem()
        {
			Load("Task/UIRaidersItem");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
			itemImage = FindChildComponent<Image>("Image_Item");
			descLabel = FindChildComponent<UILabel>("Label_Desc");
			arrowSprite = FindChildComponent<UISprite>("Sprite_Arrow");
			tweenObj = FindChild("Tween");
			tweenScale = tweenObj.GetComponent<TweenScale>();
			childGrid = FindChildComponent<UIGrid>("Grid");
			childItemListBg = FindChildComponent<UISprite>("childItemBg");
			childList = new List<UIChildRaidersItem>();
			AddChildMouseClickEvent("Sprite_ItemBg", OnPlay);
        }


		public void SetData(GuideTemplate guideTemplate)
		{
			this.guideTemplate = guideTemplate;
			forward = false;
			tweenObj.SetActive(false);
            itemImage.Source = ResourcePath.GetTaskIcon(guideTemplate.Icon.ToString());
			descLabel.text = guideTemplate.Question;
		}

		void OnPlay(object sender, System.EventArgs e)
		{
			// An item with no answers ignores clicks, so it never expands and its arrow never
			// changes.
			if (guideTemplate.AnswerList == null || guideTemplate.AnswerList.Count == 0)
			{
				return;
			}
			forward = !forward;
			if (forward)
			{
				PlayForward();
			}
			else 
			{
				PlayReverse();
			}
		}

		void PlayForward()
		{
			RefreshChild(guideTemplate.AnswerList);
			tweenObj.SetActive(true);
			// The tween object is moved under this item's root and placed 60 units below it before
			// scaling.
			tweenObj.transform.parent = this.ViewRoot.transform;
			tweenObj.transform.localPosition = new Vector3(0, -60f);
			tweenScale.ResetToBeginning();
			// Clearing onFinished stops the handler added by PlayReverse from running on this
			// opening tween.
			tweenScale.onFinished.Clear();
			// Only Y scales from 0 to 1, so the section unfolds vertically while keeping its
			// width.
			tweenScale.from = new Vector3(1, 0, 1);
			tweenScale.to = new Vector3(1, 1, 1);
			tweenScale.PlayForward();
			SetArrow();
		}

		void PlayReverse()
		{
			tweenScale.ResetToBeginning();
			tweenScale.from = new Vector3(1, 1, 1);
			tweenScale.to = new Vector3(1, 0, 1);
			tweenScale.PlayForward();
			SetArrow();
			tweenObj.SetActive(false);
			// The handler clears onFinished when the closing tween ends, so it runs once.
			tweenScale.AddOnFinished(() => 
			                         {
				tweenScale.onFinished.Clear();
			});
		}

		/// <summary>
		/// Collapses without any animation; used when the panel is shown again.
		/// </summary>
		public void Reset() 
		{
			forward = false;
			tweenObj.SetActive(false);
			SetArrow();
		}

		void SetArrow()
		{
			// A collapsed item shows "btn_down" and an expanded one shows "btn_up".
			arrowSprite.spriteName = !forward ? "btn_down" : "btn_up";
		}

		/// <summary>
		/// Child rows are pooled and reused. For example, 3 answers with 5 pooled rows reuse rows 0
		/// to 2 and hide rows 3 and 4, while 3 answers with 2 pooled rows create one new row.
		/// </summary>
		void RefreshChild(List<MiniGuide> answers)
		{
			int i = 0;
			foreach (MiniGuide answer in answers)
			{
				UIChildRaidersItem item;
				if (i < childList.Count)
				{
					item = childList[i];
					item.IsActive = true;
				}
				else 
				{
					item = new UIChildRaidersItem();
					item.Show(childGrid.transform);
					childList.Add(item);
				}
				item.SetData(answer);
				i++;
			}

			for (; i < childList.Count; i++)
			{
				childList[i].IsActive = false;
			}

			// j counts the rows left active, which sets the background height below.
			int j = 0;
			foreach (UIChildRaidersItem item in childList) 
			{
				if (item.IsActive) 
				{
					j++;
				}
			}
			childGrid.Reposition();
			childGrid.repositionNow = true;
			childGrid.transform.localPosition = new Vector3(0, -55);
			// Example: with a cellHeight of 80 and 3 active rows, the background height becomes 80
			// * 3 + 28 = 268.
			childItemListBg.height = (int)childGrid.cellHeight * j + 28;
		}
    }

	class UIChildRaidersItem : UIView
	{
		private Image itemImage;
		private UILabel nameLabel;
		private UILabel descLabel;
		private SimpleButton goBtn;
		private MiniGuide answer;
		
		public UIChildRaidersItem()
		{
			Load("Task/UIChildRaidersItem");
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			itemImage = FindChildComponent<Image>("Image_Item");
			nameLabel = FindChildComponent<UILabel>("Label_ItemName");
			descLabel = FindChildComponent<UILabel>("Label_Desc");
			goBtn = FindChildComponent<SimpleButton>("SimpleButton_Go");
			goBtn.Label = Lang.GetValue(MoudleName.task, "btnGo");
			AddMouseClickEvent(goBtn.gameObject, OnClickGO);
		}

		public void SetData(MiniGuide answer)
		{
			this.answer = answer;
			// The icon comes from the answer's FuncId through LevelUpManager rather than from a
			// task icon path.
			itemImage.Source = LevelUpManager.Instance.GetFuncIcon(answer.FuncId);
			nameLabel.text = answer.Answer;
			descLabel.text = answer.Detail;
		}

		void OnClickGO(object sender, EventArgs e)
		{
			JumpUIManager.Singleton.Jump(answer.FuncId, answer.Ui);
		}
	}
}

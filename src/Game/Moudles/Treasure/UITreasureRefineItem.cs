/*
 * One attribute row of the refine tab, showing the attribute's current value and its value after
 * the next refine.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.Treasure
{
	internal class UITreasureRefineItem : UIView
	{
		private UILabel titlelLabel;
		private UILabel currentLabel;
		private UILabel targetLabel;
		private UIPlus targetPlus;
		private GameObject targetObj;
		public UITreasureRefineItem(GameObject obj)
		{
			this.ViewRoot = obj;
		}
		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			this.titlelLabel = base.FindChildComponent<UILabel>("Label_Title", null);
			this.currentLabel = base.FindChildComponent<UILabel>("Label_CurrentValue", null);
			this.targetLabel = base.FindChildComponent<UILabel>("Label_TargetValue", null);
			this.targetPlus = this.targetLabel.GetComponent<UIPlus>();
			this.targetObj = base.FindChild("Target", null);
		}
		/// <summary>
		/// When isTarget is false, the whole Target child is hidden; ContentTreasureRefine does
		/// this at the top refine level.
		/// </summary>
		public void SetData(string title, string currentValue, string targetValue, bool isTarget = true)
		{
			this.titlelLabel.text = title;
			this.currentLabel.text = currentValue;
			this.targetLabel.text = targetValue;
			this.targetObj.SetActive(isTarget);
		}
		/// <summary>
		/// Colours the target value through the UIPlus on the same object as the target label.
		/// </summary>
		public CSS.Styles TargetColor
		{
			set
			{
				this.targetPlus.Color = value;
			}
		}
	}
}

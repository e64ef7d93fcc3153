/*
 * Fills one row of the equipment panels with a title, a current value and a target value, and lets
 * callers recolour the target value and hide the target part.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Equipment
{
	internal class UIEquipLevelItem : UIView
	{
		private UILabel titlelLabel;

		private UILabel currentLabel;

		private UILabel targetLabel;

		private UIPlus targetPlus;

		private GameObject targetObj;

		public CSS.Styles TargetColor
		{
			set
			{
				targetPlus.Color = value;
			}
		}

		public UIEquipLevelItem(GameObject obj)
		{
			ViewRoot = obj;
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents();
			titlelLabel = FindChildComponent<UILabel>("Label_Title");
			currentLabel = FindChildComponent<UILabel>("Label_CurrentValue");
			targetLabel = FindChildComponent<UILabel>("Label_TargetValue");
			targetPlus = targetLabel.GetComponent<UIPlus>();
			targetObj = FindChild("Target");
		}

		/// <summary>
		/// With isTarget false the Target child is hidden; the refine panel passes false at max
		/// level.
		/// </summary>
		public void SetData(string title, string currentValue, string targetValue, bool isTarget = true)
		{
			titlelLabel.text = title;
			currentLabel.text = currentValue;
			targetLabel.text = targetValue;
			targetObj.SetActive(isTarget);
		}
	}
}

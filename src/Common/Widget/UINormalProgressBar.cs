/*
 * Drives a slider and a "current/max" label from three serialized integers, and runs in edit mode
 * too. Each property setter reruns UpdateLabelState, so the slider and the text follow every
 * change. Awake finds the slider and the child named LabelState, then draws them once.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Common.Widget
{
	[ExecuteInEditMode]
	public class UINormalProgressBar : MonoBehaviour
	{
		[HideInInspector]
		[SerializeField]
		private int mCurrentValue = 50;

		[HideInInspector]
		[SerializeField]
		private int mMinValue = 0;

		[HideInInspector]
		[SerializeField]
		private int mMaxValue = 100;

		private UISlider mSlider;

		private UILabel mLabelState;

		private void Awake()
		{
			mSlider = base.gameObject.GetComponent<UISlider>();
			this.mLabelState = base.transform.FindChild("LabelState").GetComponent<UILabel>();
			UpdateLabelState();
		}

		public int MinValue
		{
			get
			{
				return mMinValue;
			}
			set
			{
				mMinValue = value;
				UpdateLabelState();
			}
		}

		public int CurrentValue
		{
			get
			{
				return mCurrentValue;
			}
			set
			{
				mCurrentValue = value;
				UpdateLabelState();
			}
		}

		public int MaxValue
		{
			get
			{
				return mMaxValue;
			}
			set
			{
				mMaxValue = value;
				UpdateLabelState();
			}
		}

		private void UpdateLabelState()
		{
			// The fill is (current - min) / (max - min), capped at 1 but not floored at 0. For
			// example, min 0, max 100 and current 50 give 0.5, and current 150 gives 1. The label
			// shows the raw current and max values, without subtracting min.
			float progress = Convert.ToSingle(mCurrentValue - mMinValue);
			float range = Convert.ToSingle(mMaxValue - mMinValue);
			if (mSlider != null)
			{
				mSlider.value = Math.Min(progress / range, 1f);
			}
			if (this.mLabelState != null)
			{
				this.mLabelState.text = mCurrentValue.ToString() + "/" + mMaxValue.ToString();
			}
		}
	}
}

/*
 * Pops a floating number or text over a fighter in battle: the label is placed above a world
 * position, colored from one row of three gradient tables, faded, raised and then hidden. Callers
 * must call InitShowBubble first, which stores the position, type index and text, and then
 * ShowBubble, which reads them and starts the tweens. IsLife stays true from InitShowBubble until
 * Hide. The callback passed to ShowBubble runs once, when the fade-out begins, and is then
 * dropped.
 */
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Moudles.Battle.BattleAction;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Core.Manager;
using UnityEngine;
using System;

namespace Assets.Scripts.Game.Moudles.Battle.Face
{
	public class FaceBattleBubble : UIView
	{
		private int mBubbleType = 0;
		private int mColorType = 0;

		/// <summary>
		/// mColorType picks the row in the top, bottom and effect arrays, so all three must keep
		/// the same length, currently four rows.
		/// </summary>
		private static Color[] bubbleColorTop =
		{
			new Color (254f / 255, 184f / 255, 0f / 255, 1.0f),
			new Color (160f  / 255, 250f / 255, 2f / 255, 1.0f),
			new Color (253f / 255, 254f / 255, 255f / 255, 1.0f),
            new Color(255f / 255, 251f / 255, 175f / 255, 1.0f)
		};

		private static Color[] bubbleColorBottom =
		{
			new Color (255f / 255, 9f / 255, 0f / 255, 1.0f),
			new Color (7f / 255, 180f / 255, 2f / 255, 1.0f),
			new Color (180f / 255, 201f / 255, 206f / 255, 1.0f),
            new Color(255f / 255, 178f / 255, 12f / 255, 1.0f)
		};

		private static Color[] bubbleColorEffect =
		{
			new Color (0f / 255, 0f / 255, 0f / 255, 1.0f),
			new Color (0f / 255, 0f / 255, 0f / 255, 1.0f),
			new Color (0f / 255, 0f / 255, 0f / 255, 1.0f),
            new Color(0f / 255, 0f / 255, 0f / 255, 1.0f)
		};

        /// <summary>
        /// Indexed by the integer value of the bubble type; for types 2, 3, 5, 7 and 8 ShowBubble
        /// uses localized text instead, which still receives the value as {0}.
        /// </summary>
        private static string[] bubbleString = 
		{
			"-{0}", "+{0}", "暴击-{0}", "闪避", "+{0}", "怒气{0}",
            "X{0}", "伤害提升", "财运提升", "{0}"
		};

		private Vector3 mPos = Vector3.zero;
		private string mBubbleNum;
		private UILabel labelBubble;

		/// <summary>
		/// With these values the label fades in over 0.1 s and starts fading out at 0.45 s (0.1 +
		/// 0.7 / 2). It rises 80 UI units over 0.8 s and then hides.
		/// </summary>
		private float mPopTime = 0.1f;
		private float mShowTime = 0.7f;
		private float mPopYOffset = 80f;
		private float mToAlpha = 0.1f;

		private bool isLife = false;
		private bool isEnd = false;

		public bool IsLife {
			get { return isLife; }
		}

		public Action<FaceBattleBubble> CompleteCallBack;

		public  FaceBattleBubble ()
		{
			Load ("Battle/Face_Bubble_Battle");
		}

		protected override void OnInitComponents()
		{
			base.OnInitComponents ();

			labelBubble = FindChildComponent<UILabel> ("ContentLabel");

			// The bubble is parented under the battle face's root and stays inactive until
			// ShowBubble.
			FaceBattle face = (FaceBattle)FaceUIManager.Instance.GetUIElement (FaceUIType.BATTLE_FACE);
			Show (face.ViewRoot.transform);
			IsActive = false;
		}

		public void InitShowBubble(Vector3 pos, BubbleType buType, float num,string customStr="")
		{
            if (isLife)
            {
                Debug.Log("-------------------------------");
            }
			isLife = true;

			Vector3 startPos;
			// FIGHT_PAN_JUN bubbles start at the given point; every other type is first lifted 2.4
			// world units on y.
			if (buType == BubbleType.FIGHT_PAN_JUN) {
				startPos = new Vector3 (pos.x, pos.y, pos.z);
			}else{
				startPos = new Vector3 (pos.x, pos.y+2.4f, pos.z);
			}
			
			// The world point goes through the main camera to screen space, then through the UI
			// camera back into UI world space, with z set to 0.
			Vector3 uiPos = Camera.main.WorldToScreenPoint (startPos);
			mPos = UICamera.currentCamera.ScreenToWorldPoint (uiPos);
			mPos.z = 0f;



			mBubbleType = (int)buType;

			// Types not listed here keep the color row left from this bubble's previous use, or 0
			// for a new bubble.
			switch (buType) {
			case BubbleType.FIGHT_BAO_JI:
				mColorType = 3;
				break;
			case BubbleType.FIGHT_BIG_HUI_FU:
				mColorType = 1;
				break;
			case BubbleType.FIGHT_HUI_FU:
				mColorType = 1;
				break;
			case BubbleType.FIGHT_NU_QI:
				// A positive anger change uses row 1; zero or a loss uses row 0.
				mColorType = num > 0?1:0;
				break;
			case BubbleType.FIGHT_PAN_JUN:
				mColorType = 3;
				break;
			case BubbleType.FIGHT_SHANG_HAI:
				mColorType = 0;
				break;
			case  BubbleType.FIGHT_SHAN_BI:
				mColorType = 2;
				break;
            case BubbleType.FIGHT_WORLD_BOSS_HIT:
            case BubbleType.FIGHT_WORLD_BOSS_LUCKY:
                mColorType = 1;
                break;
            case BubbleType.FIGHT_CUSTOM:
                if ((int)num == 1)
                {
                    mColorType = 1;
                    break;
                }
                mColorType = 0;
                break;
			default:
				break;
			}

			if (!string.IsNullOrEmpty (customStr)) {
				mBubbleNum = customStr;
			} else {
				// Only anger keeps its sign; every other value is shown as an absolute value, so
				// -35 becomes "35" before it is formatted.
				mBubbleNum = buType == BubbleType.FIGHT_NU_QI? num.ToString():Math.Abs(num).ToString();
			}
			
		}

		public void ShowBubble(Action<FaceBattleBubble> callBack)
		{
			CompleteCallBack = callBack;
			
			// Without a label the bubble hides at once. The callback is stored, but no End timer
			// starts, so it is not invoked.
			if(labelBubble == null)
			{
				Hide();
				return;
			}
            isEnd = false;
			IsActive = true;
			ViewRoot.transform.position = mPos;
			
			string str = string.Empty;
            if (mBubbleType == 2)
            {
                str = Lang.GetValue(MoudleName.battle, "baojiRate");
            }
            else if (mBubbleType == 3)
            {
                str = Lang.GetValue(MoudleName.battle, "dodgeRate");
            }
            else if (mBubbleType == 5)
            {
                str = Lang.GetValue(MoudleName.battle, "anger");
            }
            else if (mBubbleType == 8)
            {
                str = Lang.GetValue(MoudleName.battle, "luckInpire");
            }
            else if (mBubbleType == 7)
            {
                str = Lang.GetValue(MoudleName.battle, "hitInspire");
            }
            else
            {
                str = bubbleString[mBubbleType];
            }
			labelBubble.text = string.Format (str, mBubbleNum);
			labelBubble.gradientBottom = bubbleColorBottom [mColorType];
			labelBubble.gradientTop = bubbleColorTop [mColorType];
			labelBubble.effectColor = bubbleColorEffect [mColorType];
			labelBubble.alpha = 1.0f;

			TweenAlpha alpha = TweenAlpha.Begin (labelBubble.gameObject,mPopTime,1.0f);
			alpha.delay = 0.0f;
			alpha.from = mToAlpha;
			alpha.method = UITweener.Method.EaseOut;

			alpha = TweenAlpha.Begin (labelBubble.gameObject,mShowTime/2,mToAlpha);
			alpha.delay = mPopTime+mShowTime/2;
			alpha.from = 1.0f;
			alpha.method = UITweener.Method.EaseOut;

			// End fires when the fade-out begins (0.45 s with the default values), so the callback
			// runs before the bubble finishes rising and hides.
			BattleUtils.CreateDelayTimer (mPopTime + mShowTime / 2,End);

			Vector3 pos = new Vector3 (ViewRoot.transform.localPosition.x, ViewRoot.transform.localPosition.y + mPopYOffset, ViewRoot.transform.localPosition.z); 
			TweenPosition position = TweenPosition.Begin (ViewRoot, mPopTime + mShowTime, pos);
			position.delay = 0.0f;
			position.method = UITweener.Method.EaseOut;
			// Old finish handlers are cleared and Hide is added as one-shot, so reusing the bubble
			// does not stack Hide calls.
			position.onFinished.Clear ();
            
            EventDelegate.Add(position.onFinished, Hide, true);
		}

		public override void Hide ()
		{
			base.Hide ();
			// Clearing isLife marks the bubble as free for the next InitShowBubble.
			isLife = false;
            if (!isEnd)
            {
                Debug.Log("isEnd");                
            }
		}

		private void End()
		{
            isEnd = true;            

            if (CompleteCallBack != null)
            {
                CompleteCallBack(this);
                CompleteCallBack = null;
            }
		}
	}
}

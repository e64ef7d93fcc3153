/*
 * Experience bar for result screens: RefreshBar shows the old level and progress, then a coroutine
 * fills the bar across any level-ups the gain reaches. For each level crossed, the bar fills to
 * full over a share of rollUpTime matching the experience used, Level goes up, the bar empties and
 * the next requirement is read from LevelUpManager. The remainder is then tweened in and written
 * to the progress label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Assets.Scripts.Core.World.RenderUI;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Template.Level;
using Assets.Scripts.Game.Widget;
using Assets.Scripts.Game.Message.Handler;
using Assets.Scripts.Core.Utils;


namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
	public class UIExpItem : UIView
	{
		UIProgressBar expBar;
		UILabel lvlLbl;
		UILabel expLbl;
		UILabel processLbl;
		
		int lvlUpNeedExp;
		
		int level;
		int Level
		{
			get
			{
				return level;
			}
			set
			{
				lvlLbl.text = value.ToString ();
				level = value;
			}
		}
		
		int OldExp;
		int expAdd;
		int ExpToAdd
		{
			get
			{
				return expAdd;
			}
			set
			{
				TweenLabelIntValue.Begin (expLbl.gameObject, rollUpTime, 0, value);
				expAdd = value;
			}
		}
		
		float rollUpTime;

        float offset;
		
		/// <summary>
		/// offset is stored before Load because OnInitComponents reads it to shift BarContent
		/// horizontally.
		/// </summary>
		public UIExpItem (Transform parent , float offset = 0)
		{
            this.offset = offset;
			Load ("Battle/Result/UIExpItem", (o) =>
			          {
				GameUtils.MoveToParent (parent, o.transform);
			});
		}
		
		protected override void OnInitComponents ()
		{
			base.OnInitComponents ();
			expBar = this.FindChildComponent<UIProgressBar> ("ExpBar");
			expLbl = this.FindChildComponent<UILabel> ("ExpValue");
			lvlLbl = this.FindChildComponent<UILabel> ("LvlValue");
			processLbl = this.FindChildComponent<UILabel> ("ProcessValue");
		    var expContent = this.FindChild("BarContent");
            expContent.transform.localPosition = new Vector3(offset, 0f, 0f);
		}
		
		public void RefreshBar (int expToAdd, float rollTime, int oldLevel, int oldExp)
		{
			ExpToAdd = expToAdd; 
			OldExp = oldExp;
			int targetExp = OldExp + expToAdd;
			rollUpTime = rollTime;
			Level = oldLevel;
			
			var oldTemplate = LevelUpManager.Instance.GetLevelUpTemplate (oldLevel);

		    // A level with no template gives a requirement of 0.
		    lvlUpNeedExp = (oldTemplate != null ? oldTemplate.LevelUpNeedExp : 0);
			
			expBar.value = (float)oldExp / (float)lvlUpNeedExp;
			processLbl.text = oldExp + "/" + lvlUpNeedExp;
			
			StartCoroutine (ExcuteRollUp (targetExp));
		}
		
		IEnumerator ExcuteRollUp (int totalExp)
		{
			// finalExp starts as the total, so a gain that crosses no level goes straight to the
			// closing tween.
			int finalExp = totalExp;
			
			int tempExp = OldExp;
			
			float time;
			// totalExp is reduced by each requirement, so a gain that spans two levels is compared
			// against the new requirement with only the remainder.
			while (totalExp >= lvlUpNeedExp)
			{                
                // The fill time is the share of the gain spent reaching this level. With oldExp
                // 80, requirement 100, gain 50 and rollUpTime 2, it is (100 - 80) / 50 * 2 = 0.8
                // s; later levels start from tempExp 0.
                time = (float)(lvlUpNeedExp - tempExp) / (float)expAdd * rollUpTime;
				TweenBarValue.Begin (expBar.gameObject, time, 1.0f);
				yield return new WaitForSeconds (time);
				Level++;
				expBar.value = 0f;
				finalExp = totalExp - lvlUpNeedExp;
				totalExp = finalExp;
				tempExp = 0;
				lvlUpNeedExp = LevelUpManager.Instance.GetLevelUpTemplate (Level).LevelUpNeedExp;
			}
			        
			// Continuing the example, 30 remains against a next requirement of 120, so the bar
			// tweens for min(30 / 50, 1) * 2 = 1.2 s to 0.25. The cap keeps this step within
			// rollUpTime.
			time = Mathf.Min ((float)finalExp / (float)expAdd, 1.0f) * rollUpTime;
            TweenBarValue.Begin(expBar.gameObject, time, (float)finalExp / (float)lvlUpNeedExp);
			
			processLbl.text = finalExp + "/" + lvlUpNeedExp;
			
			yield return new WaitForSeconds (time);
		}
	}
}

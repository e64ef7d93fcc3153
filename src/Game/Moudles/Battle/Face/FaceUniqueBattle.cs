/*
 * Shows a stage's pass condition and live progress toward it. On activation it looks up the raid
 * stage by BattleResult.RaidStageTemplateId and takes the condition type and parameter. It fills
 * the condition text from the matching pass condition template. The type then decides which
 * notifications update the result label. UpdateFaceStatus(false) unsubscribes and clears both
 * labels.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Core.Manager;
using UnityEngine;
using System;

namespace Assets.Scripts.Game.Moudles.Battle.Face
{
	public class FaceUniqueBattle:UIWindow
	{
		private UILabel conditionValueLbl;
		private UILabel resultValueLbl;

		private int type;
		public FaceUniqueBattle(GameObject obj)
		{
			ViewRoot = obj;
		}
		
		protected override void OnInitComponents()
		{
			IsActive = false;
			base.OnInitComponents();
			
			conditionValueLbl = FindChildComponent<UILabel>("ConditionValueLbl");
			resultValueLbl = FindChildComponent<UILabel>("ResultValueLbl");
		}

		public void UpdateFaceStatus(bool isActive,object data)
		{
			IsActive = isActive;
			if(isActive)
            {
			    NotificationManager.Instance.Subscribe("BATTLE_ACTION_CHANGE", BattleActionChangeHandler);
			    NotificationManager.Instance.Subscribe("BATTLE_UNIQUE_CHANGE", BattleUniqueChangeHandler);

				// Type 0 is used when the stage has no condition. If no pass condition template
				// exists for the type, the window hides itself and its subscriptions stay in
				// place.
				type = 0;
				int passRestrictionValue = 0;
				
				RaidStageTemplate template = RaidManager.Instance.GetRaidStageTemplate(BattleResult.RaidStageTemplateId);
				if(template != null && template.ConditionAndParam != null && template.ConditionAndParam.Count > 0)
				{
					// Only the first condition is read; an empty list is skipped.
					PassConditionAndParam condition = template.ConditionAndParam[0];
					if(condition != null)
					{
						type = condition.Type;
						passRestrictionValue = condition.Param;
					}
				}
				
				PassConditionTemplate passConditionTemplate = RaidManager.Instance.GetPassConditionTemplate(type);
				
				if(passConditionTemplate != null)
				{
					resultValueLbl.text = string.Empty;
					// The template description receives the condition parameter as {0}.
					conditionValueLbl.text = string.Format(passConditionTemplate.Desc, passRestrictionValue);
				}
				else
				{
					IsActive = false;
				}
			}
			else
			{
			    NotificationManager.Instance.UnSubscribe("BATTLE_ACTION_CHANGE", BattleActionChangeHandler);
			    NotificationManager.Instance.UnSubscribe("BATTLE_UNIQUE_CHANGE", BattleUniqueChangeHandler);

				conditionValueLbl.text = string.Empty;
				resultValueLbl.text = string.Empty;
			}
		}

        private void BattleActionChangeHandler(MessageObject eb) 
        {
            object[] obj = (object[])eb.MsgValue;
            // Only type 2 reports the action count.
            if(type == 2)
            {
                int curActionCount = (int)obj[0];
                resultValueLbl.text = string.Format( Lang.GetValue(MoudleName.battle, "curAction"), curActionCount);            
            }
        }

        private void BattleUniqueChangeHandler(MessageObject eb)
        {
            // The payload is boxed float, float, int in that order; unboxing to any other type
            // throws.
            object[] obj = (object[])eb.MsgValue;
            float hp =(float)obj[0];
            float maxHp =(float)obj[1];
            int deadCount =(int)obj[2];
            
            if(type == 3)
            {
                resultValueLbl.text = string.Format( Lang.GetValue(MoudleName.battle, "curDead"), deadCount);           
            }
            else if(type == 4)
            {
                // Gives a percentage with one decimal; 450 of 600 shows 75.0.
                string hpPercent = (hp / maxHp * 100).ToString("0.0");
                resultValueLbl.text = string.Format(Lang.GetValue(MoudleName.battle, "curhp"), hpPercent);
            }
        }
    }
}

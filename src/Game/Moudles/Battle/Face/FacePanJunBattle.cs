/*
 * Shows total damage and a Gong value derived from it, updated from BATTLE_DEFENSE_CHANGE_HP while
 * active. UpdateFaceStatus(true) subscribes and zeroes the display; UpdateFaceStatus(false)
 * unsubscribes.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Core.Manager;
using UnityEngine;
using System;

namespace Assets.Scripts.Game.Moudles.Battle.Face
{
	public class FacePanJunBattle:UIWindow
	{
		private UILabel totalDamageLbl;
		private UILabel gongValueLbl;

		public FacePanJunBattle(GameObject obj)
		{
			ViewRoot = obj;
		}

		private int TotalDamage
		{
			set
			{
				totalDamageLbl.text = value.ToString();
				Gong = value;
			}
		}

		private int Gong
		{
			set
			{
				
				// This is integer division by 1000: 2500 damage shows 2, and anything below 1000
				// shows 0.
				gongValueLbl.text = (value / 1000).ToString();
				
			}
		}

		
		protected override void OnInitComponents()
		{
			IsActive = false;

			base.OnInitComponents();
			
			totalDamageLbl = FindChildComponent<UILabel>("DamageValueLbl");
			gongValueLbl = FindChildComponent<UILabel>("GongValueLbl");
		}

		public void UpdateFaceStatus(bool isActive,object data)
		{
			
			IsActive = isActive;
			if (isActive)
            {
			    NotificationManager.Instance.Subscribe("BATTLE_DEFENSE_CHANGE_HP", BattleDefenseChangeHpHandler);

				
				TotalDamage = 0;
				
			}
			else
			{
			    NotificationManager.Instance.UnSubscribe("BATTLE_DEFENSE_CHANGE_HP", BattleDefenseChangeHpHandler);
				
			}
			
		}

		private void BattleDefenseChangeHpHandler(MessageObject eb)
		{
		    // The payload must be a boxed int running total.
		    TotalDamage = (int)eb.MsgValue;
		}
	}
}

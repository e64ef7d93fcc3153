/*
 * Shows the running damage, the reward earned from it and the round count for a damage-based raid
 * activity. UpdateFaceStatus(true) subscribes to battle notifications and reads the activity
 * template from the data. UpdateFaceStatus(false) unsubscribes, so the two calls must be paired.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Raid;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Core.Manager;

using UnityEngine;
using System;

namespace Assets.Scripts.Game.Moudles.Battle.Face
{
    public class FaceDamageDailyBattle:UIWindow
    {
		private UILabel totalDamageLbl;
		private UILabel sliverTileLbl;
		private UILabel restRoundLbl;
        private RaidActivityTemplate raidActivityTemplate;

        private string rewardName = string.Empty;


		public FaceDamageDailyBattle(GameObject obj)
		{
			ViewRoot = obj;
		}

		private int TotalDamage
		{
			set
			{
				totalDamageLbl.text = value.ToString();
			    // Every damage update recalculates the reward total from the activity template
			    // through RaidManager.
			    Sliver = RaidManager.Instance.CalTotalRewardFromDamage(value, raidActivityTemplate);
			}
		}

		private int Sliver
		{
			set
			{
				sliverTileLbl.text = rewardName + ": " + value.ToString();
			}
		}

		private Vector2 RestRound
		{
			set
			{
				// The Vector2 components are printed as numbers, so round 3 of 20 shows as 3/20.
				restRoundLbl.text = value.x + "/" + value.y;
			}
		}
			
		protected override void OnInitComponents()
		{
			IsActive = false;

			base.OnInitComponents();
			
			totalDamageLbl = FindChildComponent<UILabel>("DamageValueLbl");
			sliverTileLbl = FindChildComponent<UILabel>("SliverTitleLbl");
			restRoundLbl = FindChildComponent<UILabel>("RoundValueLbl");
		}

		public void UpdateFaceStatus(bool isActive,object data)
		{
			IsActive = isActive;
			if (isActive)
            {
                // The subscriptions are made before the data check, so they stay active even when
                // data is not a RaidActivityData.
                NotificationManager.Instance.Subscribe("BATTLE_ACTION_CHANGE", BattleActionChangeHandler);
				NotificationManager.Instance.Subscribe("BATTLE_DEFENSE_CHANGE_HP", BattleDefenseChangeHpHandler);

                RaidActivityData roundDailyBattleData = data as RaidActivityData;
                if (roundDailyBattleData == null)
                {                   
                    return;
                }
                raidActivityTemplate = roundDailyBattleData.RaidActivityTemplate;
				
				// This setter writes the reward label with the old rewardName; the label is
				// rewritten below once the new name is known.
				TotalDamage = 0;
				RewardData rewardData = new RewardData((RewardConstent.RewardType)raidActivityTemplate.DropItemType, raidActivityTemplate.DropItemTemplateId, 0);
				rewardName = rewardData.Name;
				sliverTileLbl.text = rewardName + ": 0";
			}
			else
			{
                NotificationManager.Instance.UnSubscribe("BATTLE_ACTION_CHANGE", BattleActionChangeHandler);
				NotificationManager.Instance.UnSubscribe("BATTLE_DEFENSE_CHANGE_HP", BattleDefenseChangeHpHandler);
			}
		}

        private void BattleActionChangeHandler(MessageObject eb) 
        {
            // The payload is an object array whose first element is a boxed int action count.
            object[] obj = (object[])eb.MsgValue;
            int curActionCount = (int)obj[0];
            if (raidActivityTemplate == null)
            {
                return;
            }
            RestRound = new Vector2(curActionCount, raidActivityTemplate.MaxRound);
        }

        private void BattleDefenseChangeHpHandler(MessageObject eb)
        {
            // The value is shown as the total, so senders must send the running total as a boxed
            // int.
            TotalDamage = (int)eb.MsgValue;
        }
    }
}

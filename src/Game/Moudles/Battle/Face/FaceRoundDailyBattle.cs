/*
 * Shows the round count and the reward earned so far in a round-based raid activity, driven by
 * BATTLE_ACTION_CHANGE. UpdateFaceStatus(true) subscribes and reads the activity template from the
 * data; UpdateFaceStatus(false) unsubscribes.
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
	public class FaceRoundDailyBattle:UIWindow
	{
		private UILabel sliverTitleLbl;
		private UILabel restRoundLbl;
        private RaidActivityTemplate raidActivityTemplate;

        private string rewardName = string.Empty;


		public FaceRoundDailyBattle(GameObject obj)
		{
			ViewRoot = obj;
		}

		
		private int Sliver
		{
			set
			{
				sliverTitleLbl.text = rewardName + ": " + value.ToString();
			}
		}

		private Vector2 RestRound
		{
			set
			{
				restRoundLbl.text = value.x + "/" + value.y;
				// The reward is computed from the current round only once a template is known;
				// before that, only the round text changes.
				if(raidActivityTemplate != null)
				{
					Sliver = RaidManager.Instance.CalTotalRewardFromRound((int)value.x,raidActivityTemplate);
				}
			}
		}
		protected override void OnInitComponents()
		{
			IsActive = false;

			base.OnInitComponents();
			
			sliverTitleLbl = FindChildComponent<UILabel>("SliverTitleLbl");
			restRoundLbl = FindChildComponent<UILabel>("RoundValueLbl");
		}

		public void UpdateFaceStatus(bool isActive,object data)
		{
			IsActive = isActive;
			if (isActive)
            {
                // The handler is subscribed before the data check, so a wrong data object still
                // leaves it active. It then returns early while no template has been set.
                NotificationManager.Instance.Subscribe("BATTLE_ACTION_CHANGE", BattleActionChangeHandler);
				
                RaidActivityData roundDailyBattleData = data as RaidActivityData;
                if (roundDailyBattleData == null)
                {                   
                    return;
                }
                raidActivityTemplate = roundDailyBattleData.RaidActivityTemplate;
                RewardData rewardData = new RewardData((RewardConstent.RewardType)raidActivityTemplate.DropItemType, raidActivityTemplate.DropItemTemplateId, 0);
				rewardName = rewardData.Name;
				// Resets the reward line to zero for the new activity.
				sliverTitleLbl.text = rewardName + ": 0";
			}
			else
			{
                NotificationManager.Instance.UnSubscribe("BATTLE_ACTION_CHANGE", BattleActionChangeHandler);
				
			}
		}

        private void BattleActionChangeHandler(MessageObject eb)
        {
            object[] obj = (object[])eb.MsgValue;
            // The first element of the payload is a boxed int round count; 4 with MaxRound 10
            // shows as 4/10.
            int curActionCount = (int)obj[0];
            if (raidActivityTemplate == null)
            {
                return;
            }
            RestRound = new Vector2(curActionCount,raidActivityTemplate.MaxRound);
        }

    }
}

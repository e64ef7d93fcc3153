/*
 * Shows a running damage total from BATTLE_DEFENSE_CHANGE_HP while active. UpdateFaceStatus(true)
 * subscribes and zeroes the label; UpdateFaceStatus(false) unsubscribes.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Battle.Face
{
    public class FaceWorldBossBattle:UIWindow
    {
        private UILabel totalDamageLbl;

        public FaceWorldBossBattle(GameObject obj)
        {
            ViewRoot = obj;
        }

        private int TotalDamage
        {
            set
            {
                totalDamageLbl.text = value.ToString();
            }
        }

        protected override void OnInitComponents()
        {
            // The window starts inactive until UpdateFaceStatus(true).
            IsActive = false;

            base.OnInitComponents();

            totalDamageLbl = FindChildComponent<UILabel>("DamageValueLbl");
        }   

        public void UpdateFaceStatus(bool isActive, object data)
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
            // The message value is shown as the total, so it must be a boxed int running total.
            TotalDamage = (int)eb.MsgValue;
        }

    }
}

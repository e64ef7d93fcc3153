/*
 * Shows the player's feat, damage and zhangong values, with ranks for the first two. It listens
 * for the GC_PANJUN notification and for changes to the CHARACTER_FEAT property from component
 * init until destroy. A GC_PANJUN message refreshes all three labels, while a property change
 * refreshes only the zhangong label.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.PanJun
{
    public class UIPlayerGongXunInfo : UIView
    {
        private UILabel featLbl;
        private UILabel damageLbl;
        private UILabel zhanGongLbl;
        public UIPlayerGongXunInfo(GameObject root)
        {
            ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            featLbl = this.FindChildComponent<UILabel>("FeatValue");
            damageLbl = this.FindChildComponent<UILabel>("DamageValue");
            zhanGongLbl =this.FindChildComponent<UILabel>("ZhanGongValue");
            NotificationManager.Instance.Subscribe(NotificationType.GC_PANJUN, OnGCPanJunHander);
            // The event key is built by appending the property constant to a fixed prefix, so the
            // string passed to UnSubscribe in OnDestroy must be built the same way.
            NotificationManager.Instance.Subscribe("GC_CHARACTER_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_FEAT, UpdateFeat);
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            NotificationManager.Instance.UnSubscribe(NotificationType.GC_PANJUN, OnGCPanJunHander);
            NotificationManager.Instance.UnSubscribe("GC_CHARACTER_PROPERTY_CHANGED" + Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_FEAT, UpdateFeat);
        }

        private void OnGCPanJunHander(MessageObject eb)
        {
            // The message value is an object array: index 0 is feat, 1 its rank, 2 damage and 3
            // its rank. A rank of -1 shows the notInRank text instead of rankTip.
            object[] o = (object[])eb.MsgValue;
            int feat = (int)o[0];
            int featRank = (int)o[1];
            int damage = (int) o[2];
            int rank = (int)o[3];
            string rankTip = featRank == -1 ? Lang.GetValue(MoudleName.panjun, "notInRank") : Lang.GetValue(MoudleName.panjun, "rankTip", featRank);
            featLbl.text = feat + rankTip;
            rankTip = rank == -1 ? Lang.GetValue(MoudleName.panjun, "notInRank") : Lang.GetValue(MoudleName.panjun, "rankTip", rank);
            damageLbl.text = damage + rankTip;
            UpdateFeat(null);
        }

        private void UpdateFeat(MessageObject eb)
        {
            // Nothing is read from the message, so the GC_PANJUN handler can call this with null.
            zhanGongLbl.text = DataTypeHelper.formatRound(PlayerModelLocator.Singleton.GetProperty(Assets.Scripts.Game.Constant.RoleProperties.CHARACTER_FEAT));
        }
    }
}

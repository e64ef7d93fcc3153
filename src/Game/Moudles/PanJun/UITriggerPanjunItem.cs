/*
 * Prompt view placed under the given parent once its prefab loads. Clicking its GoToLbl child
 * sends the player to the normal raid mission scene, and WindowPanJun shows it when the panjun
 * list is empty.
 */
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.UI;
using UnityEngine;


namespace Assets.Scripts.Game.Moudles.PanJun
{
    public class UITriggerPanjunItem : UIView
    {
        public UITriggerPanjunItem(Transform parent)
        {
            Load("PanJun/UITriggerPanJunItem", (o) => { GameUtils.MoveToParent(parent, o.transform); });
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            AddChildMouseClickEvent("GoToLbl", OnGoto);
        }


        private void OnGoto(object sender, EventArgs e)
        {
           RaidManager.Instance.EnterMissionScene(RaidConstent.SelMapType.NormalRaid);
        }
    }
}

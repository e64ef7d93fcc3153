/*
 * Shows a building upgrade record. The title is the building name looked up from the numeric
 * building type in the first parameter, and the content is a localized phrase filled with the
 * second parameter.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class ContentLevelUp : UIWindow
    {
        private SimpleLabel labelDesc;

        public ContentLevelUp(GameObject parent)
        {
            ViewRoot = parent;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            labelDesc = FindChildComponent<SimpleLabel>("SimpleLabel_desc");
        }

        public void SetData(List<string> recordParams)
        {
            if (recordParams != null && recordParams.Count > 0)
            {
                labelDesc.Title = FactionBuildingType.ReturnBuildingName(int.Parse(recordParams[0]));
                // The second parameter is passed as the argument of the localized upgrade phrase.
                labelDesc.Content = Lang.GetValue(MoudleName.faction, "itemLevelUp", recordParams[1]);
            }
        }
    }
}

/*
 * One city tile on the faction war map. SetData stores a GuildBattleCityData and shows its
 * resource output and power, and clicking the tile opens the defensive window with that same
 * object as data.
 */
using System;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Widget;
using UnityEngine;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Utils;

namespace  Assets.Scripts.Game.Moudles.Faction.FactionWar
{
    public class ItemCityWar : UIView
    {
        UILabel cityGet;
        UILabel cityZhanLi;

        GameObject cityDescObj;

        GuildBattleCityData currentCityData;

        public ItemCityWar(GameObject rootObj)
        {
            this.ViewRoot = rootObj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            this.cityGet = this.FindChildComponent<UILabel>("Label_cityGet");
            this.cityZhanLi = this.FindChildComponent<UILabel>("Label_ZhanLi");

            cityDescObj = this.FindChild("city_descObj");

            // The whole tile root is the click target, not a child button.
            AddMouseClickEvent(ViewRoot, OnClickCityItem); 
        }

        public void SetStateShow(bool isShow)
        {
            cityDescObj.SetActive(isShow);
        }

        /// <summary>
        /// 设置产出和战力
        /// </summary>
        public void SetData(GuildBattleCityData cityData)
        {
            // The field is assigned before the null check. A null call clears the stored city but
            // leaves the labels' old text, and a later click then opens the defensive window with
            // null data, which its OnShow ignores.
            currentCityData = cityData;

            if (currentCityData == null)
            {
                return;
            }

            this.cityGet.text = Lang.GetValue(MoudleName.factionWar,"cityRes",currentCityData.getRes);
            this.cityZhanLi.text = Lang.GetValue(MoudleName.factionWar, "cityPower") + DataTypeHelper.formatRound(currentCityData.power);
        }

        private void OnClickCityItem(object sender, EventArgs e)
        {
            WindowManager.ToggleView(Constant.WindowType.WINDOW_FACTIONWAR_DEFENSIVE, currentCityData);
        }
    }
}

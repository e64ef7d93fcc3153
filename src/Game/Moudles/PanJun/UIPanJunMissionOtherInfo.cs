/*
 * Detail panel for one panjun entry, bound to an existing object. OnInitComponents localizes the
 * titles, caches the value labels, creates the escape countdown and fills the fuli list once from
 * the base template. SetData writes the name, level, hp and the player's current and maximum
 * zhengtaoling counts. OnShow then starts the countdown from the stored entry and sets the large
 * attack cost, so SetData must run before the panel is shown. The Extend button opens a shop
 * purchase whose success callback raises the shown count.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Shop;
using Assets.Scripts.Game.Template.Panjun;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;
using System;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.PanJun
{
    public class UIPanJunMissionOtherInfo : UIWindow
    {
        UIPlus monsterLbl;
        UILabel monsterLvlLbl;
        UILabel zhengtaolingValue;
        UILabel escapeTimeLbl;

        UISlider hpBar;
        UILabel hpLbl;

        TimeOutItem escapeTimeOutItem;

        UIList fuliList;

        PanjunInfoData panjunData;
        int curZhengtaoling;
        int maxZhengtaoling;
        UILabel largeCostLabel;


        UILabel escapeTitle;
        UILabel levelTitle;
        UILabel normalTitle;
        UILabel largeTitle;
        UILabel zhengtaolingTitle;
        UILabel bloodTitle;


        public UIPanJunMissionOtherInfo(GameObject root)
        {
            ViewRoot = root;
        }

        public void SetData(PanjunInfoData panjunInfoData)
        {
            // A null entry keeps the previous entry and labels.
            if (panjunInfoData == null)
            {
                return;
            }

            panjunData = panjunInfoData;
            monsterLbl.Text = panjunInfoData.name;
            // Same star color rule as the panjun card: difficulty plus one.
            monsterLbl.Color = ColorType.GetColorByStar(panjunInfoData.difficulty + 1);
            monsterLvlLbl.text = panjunInfoData.level.ToString();

            long currentHp = PanjunManager.Instance.GetCurrentHp(panjunInfoData.extraInfo);
            long maxHp = PanjunManager.Instance.GetMaxHp(panjunInfoData.extraInfo);

            // For example, 300 of 1000 hp sets the bar to 0.3 and the label to "300/1000".
            hpBar.value = (float)currentHp / maxHp;
            hpLbl.text = currentHp + "/" + maxHp;

            curZhengtaoling = PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_ATTACK_FLAG);
            maxZhengtaoling = PlayerModelLocator.Singleton.GetProperty(Constant.RoleProperties.CHARACTER_ATTACK_FLAG_MAX);
            zhengtaolingValue.text = curZhengtaoling +"/"+ maxZhengtaoling;
        }



        protected override void OnShow()
        {
            base.OnShow();
            // restTime is divided by 1000 to whole seconds, truncating, so 90500 becomes a 90
            // second countdown.
            escapeTimeOutItem.StartTimeOut(new TimeSpan(0, 0, panjunData.restTime /1000));
            // The large cost label reads 1 while PanjunManager reports half cost, otherwise 2.
            largeCostLabel.text = PanjunManager.Instance.IsCostHalf ? "1" : "2";
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            escapeTitle = FindChildComponent<UILabel>("EscapeTitle");
            escapeTitle.text = Lang.GetValue(MoudleName.panjun, "escapeTitle");
            levelTitle = FindChildComponent<UILabel>("LevelTitle");
            levelTitle.text = Lang.GetValue(MoudleName.panjun, "levelTitle");
            normalTitle = FindChildComponent<UILabel>("NormalTitle");
            normalTitle.text = Lang.GetValue(MoudleName.panjun, "normalTitle");
            largeTitle = FindChildComponent<UILabel>("LargeTitle");
            largeTitle.text = Lang.GetValue(MoudleName.panjun, "largeTitle");
            zhengtaolingTitle = FindChildComponent<UILabel>("zhengtaolingTitle");
            zhengtaolingTitle.text = Lang.GetValue(MoudleName.panjun, "zhengtaolingTitle");
            bloodTitle = FindChildComponent<UILabel>("bloodTitle");
            bloodTitle.text = Lang.GetValue(MoudleName.panjun, "bloodTitle");
            

            monsterLbl = FindChildComponent<UIPlus>("MonsterName");
            escapeTimeLbl = FindChildComponent<UILabel>("EscapeTimeValue");
            monsterLvlLbl = FindChildComponent<UILabel>("MonsterLvlValue");
            zhengtaolingValue = FindChildComponent<UILabel>("ZhengtaolingValue");
            hpLbl = FindChildComponent<UILabel>("HpLbl");
            hpBar = FindChildComponent<UISlider>("HpBar");

            AddChildMouseClickEvent("Extend", OnExtend);

            escapeTimeOutItem = new TimeOutItem(escapeTimeLbl, false);

            fuliList = FindChildComponent<UIList>("FuliList");
            // Filled once here, not per entry, because the fuli data comes from the shared base
            // template.
            fuliList.Initialize<UIPanjunFuliItem>(4);
            PanjunBaseTemplate panJunBaseTemplate = PanjunManager.Instance.GetPanJunBaseTemplate();
            fuliList.SetDataProvider(panJunBaseTemplate.Fuli);

            largeCostLabel = FindChildComponent<UILabel>("LargeCostValue");
        }

        void OnExtend(object sender, EventArgs e)
        {
            OpenBuyItem();
        }

        public void OpenBuyItem()
        {
            // After a successful purchase the shown count rises by one locally without rereading
            // the player property; the maximum stays the value read by the last SetData.
            WindowSimpleShop.OpenWindowBuyItem(3, null, delegate()
            {
                curZhengtaoling++;
                zhengtaolingValue.text = curZhengtaoling + "/" + maxZhengtaoling;
            });
        }
    }
}

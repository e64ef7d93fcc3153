/*
 * Shows one city's defender lineup and starts a challenge against it. OnShow reads the
 * GuildBattleCityData passed as window data, fills the name and power labels, and lays the
 * defending heroes into six fixed slots built once in OnInitComponents. If FactionWarAttackTimes
 * is above zero, the challenge button hides the faction windows and requests a guild-battle PvP
 * fight against the city's charId. Otherwise it leads the player through buying an extra attack,
 * checking the remaining purchases and gold before sending the buy message.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Battle;
using Assets.Scripts.Game.Moudles.SevenDay;
using Assets.Scripts.Game.Template.Hero;
using Assets.Scripts.Game.Widget;
using MessageID = Assets.Scripts.Game.Message.Message.MessageID;
using UnityEngine;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.Utils;

namespace  Assets.Scripts.Game.Moudles.Faction.FactionWar
{
    public class WindowFactionWarDefensive : UIWindow
    {
        UILabel titleLabel;
        UILabel playerNameLabel;
        UILabel zhanliLabel;
        SimpleButton challengeButton;//挑战

        GuildBattleCityData cityData;

        List<DefenderHeroItem> defenderList = new List<DefenderHeroItem>();
        /// <summary>
        /// The number of slot objects looked up as HeroItem0 through HeroItem5; the loop in OnShow
        /// uses the same count, so the child objects must exist for each index.
        /// </summary>
        int DefenderFormationCount = 6;

        public WindowFactionWarDefensive()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            this.titleLabel = this.FindChildComponent<UILabel>("Label_Title");
            this.titleLabel.text = Lang.GetValue(MoudleName.factionWar, "defencerFormation");

            this.challengeButton = this.FindChildComponent<SimpleButton>("SimpleButton_Challenge");
            this.challengeButton.Label = Lang.GetValue(MoudleName.raid, "btnChallenge");
            this.playerNameLabel = this.FindChildComponent<UILabel>("Label_PlayerName");
            this.zhanliLabel = this.FindChildComponent<UILabel>("Label_FightNum");
            DefenderHeroItem heroItem;
            for (int i = 0; i < DefenderFormationCount; i++)
            {
                heroItem = new DefenderHeroItem(this.FindChild("HeroItem" + i));
                this.defenderList.Add(heroItem);
            }

            this.AddChildMouseClickEvent("IconButton_Close", OnClose);
            AddMouseClickEvent(challengeButton.gameObject, OnClickChallenge);
        }

        protected override void OnShow()
        {
            base.OnShow();
          
            // Data that is missing or of another type, such as the null sent by an ItemCityWar
            // with no city, ends OnShow before any label changes.
            this.cityData = this.Data as GuildBattleCityData;

            if (this.cityData == null)
            {
                return;
            }

            this.playerNameLabel.text = this.cityData.name;
            this.zhanliLabel.text = Lang.GetValue(MoudleName.arena, "arenaPower") + this.cityData.power;

            // With no defendHero list, the slots keep their state from the previous showing.
            if (this.cityData.defendHero == null)
            {
                return;
            }

            int defenderHp = this.cityData.defendHero.Count;

            // Only the first six defenders are shown. For example, with 4 defenders slots 0 to 3
            // get data and slots 4 and 5 are hidden, while with 8 defenders the last two are not
            // displayed.
            for (int i = 0; i < DefenderFormationCount; i++)
            {
                DefenderHeroItem item = this.defenderList[i];
                if (i < defenderHp)
                {
                    item.SetActive(true);
                    item.SetData(this.cityData.defendHero[i]);
                }
                else
                {
                    item.SetActive(false);
                }
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void OnClickChallenge(object sender, EventArgs e)
        {
            // The attack count is read from the model at click time rather than when the window
            // opened.
            int leftTimes = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.FactionWarAttackTimes;
            if (leftTimes > 0)
            {
                // The map, this window and the main faction war window are hidden before the fight
                // request, and the battle type is set before the request is sent.
                WindowManager.HideWindow(Constant.WindowType.WINDOW_FACTIONSCENE, false, false);
                WindowManager.HideWindow(Constant.WindowType.WINDOW_FACTIONWAR_DEFENSIVE, false, false);
                WindowManager.HideWindow(Constant.WindowType.WINDOW_FACTIONWAR, false, false);
                BattleResult.SetBattleTypeViaPvPType((int)RaidConstent.PvpBattleType.GuildBattle);
                BattleResult.RequestPvpBattle(this.cityData.charId, (int)RaidConstent.PvpBattleType.GuildBattle);
            }
            else
            {
                //弹购买界面
                OnBuyChallengeTimes();
            }
        }

        private void OnBuyChallengeTimes()
        {
            int leftBuyTimes = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.FactionWarLeftBuyTimes;
            // cost is captured once here, and the confirm callback checks TotalGold against it;
            // for example, with cost 50 and 30 gold, the player gets the shortage dialog instead
            // of the buy request.
            int cost = Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.FactionWarBuyCost;
            if (leftBuyTimes > 0)
            {
                TipManager.Instance.Alert(-1, Lang.GetValue(MoudleName.raid, "activityTip4",Assets.Scripts.Game.Message.ModelLocator.GuildModelLocator.Singleton.FactionWarBuyCost), true,
                    (bool isSure) =>
                    {
                        if (isSure)
                        {
                            if (Assets.Scripts.Game.Message.ModelLocator.PlayerModelLocator.Singleton.TotalGold < cost)
                            {
                                TipManager.Instance.GameAlert(-1, Lang.GetValue(MoudleName.shop, "smYuanbaoShort"), ResourcePath.GetCharHalfBody("npc6"), true, (bool isOk) =>
                                {
                                    if (isOk)
                                    {
                                        WindowManager.ToggleView(Constant.WindowType.WINDOW_RECHARGE, 1);
                                    }
                                });
                                // Returning here skips CG_GUILD_BATTLE_BUY_ATTACKTIMES, so no buy
                                // request is sent when gold is short.
                                return;
                            }

                            GuildbattleCGMessage.CG_GUILD_BATTLE_BUY_ATTACKTIMES();

                        }
                    }, null, null, Lang.GetValue(MoudleName.raid, "activityTip5"), string.Empty, false, false);




            }
            else
            {
                // With no purchases left, only a bubble tip is shown; no dialog or message is
                // sent.
                TipManager.Instance.Bubble(Lang.GetValue(MoudleName.factionWar, "buyTimesLimit"), 
                    style: CSS.Styles.STYLE_GREEN_TIP_Label,atlas:null);
            }

        }
    }

    /// <summary>
    /// One defender slot, showing the level text, the head icon, and a frame chosen by the hero
    /// template's star count.
    /// </summary>
    public class DefenderHeroItem : UIView
    {
        UISprite frameSprite;
        Image heroImage;
        UILabel levelLabel;

        public DefenderHeroItem(GameObject rootObj)
        {
            this.ViewRoot = rootObj;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            this.frameSprite = this.FindChildComponent<UISprite>("Sprite_ItemBg");
            this.heroImage = this.FindChildComponent<Image>("Image_Item");
            this.levelLabel = this.FindChildComponent<UILabel>("Label_Level");
        }

        public void SetActive(bool isActive)
        {
            this.ViewRoot.SetActive(isActive);
        }

        public void SetData(DefendHeroData defenderData)
        {
            this.levelLabel.text = string.Format("Lv.{0}", defenderData.level);
            // The numeric Icon is turned into a string to build the head image path.
            this.heroImage.Source = ResourcePath.GetCharHead(defenderData.Icon.ToString());

            HeroTemplate heroTemDictionary = HeroManager.Singleton.GetHeroTemplate(defenderData.leaderTempateId);
            // If no template exists for leaderTempateId, the frame sprite keeps whatever it showed
            // before.
            if (heroTemDictionary != null)
                frameSprite.spriteName = ColorType.GetFrameByStar(heroTemDictionary.Star);
        }
    }
}

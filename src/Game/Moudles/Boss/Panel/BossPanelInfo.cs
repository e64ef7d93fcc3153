/*
 * Fills the world-boss info panel with the player's own record in three ranking categories and
 * with two paid boosts, a combat boost and a luck boost. OnInitComponents binds the child widgets
 * by name, sets the fixed localized texts and wires the two boost buttons. ShowData looks up the
 * rank entries of types 1, 2 and 3, writes each total and rank text, stores the points total in
 * WorldBossLocator and then calls ShowInspireInfo. ShowInspireInfo expects the combat entry at
 * index 0 and the luck entry at index 1, and caches the next-level templates that the click
 * handlers read. Confirming a click's alert sends the inspire request with type 1 or 2.
 */
using Assets.Scripts.Game.Template.item;
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.WorldBoss;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Utils;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Core.World;
using Assets.Scripts.Game.Message.Message;

namespace Assets.Scripts.Game.Moudles.Boss.Panel
{
    /// <summary>
    /// A view over an existing scene object; none of the widget fields are usable until
    /// OnInitComponents has run.
    /// </summary>
    public class BossPanelInfo:Assets.Scripts.Core.World.UI.UIView
    {
        private UILabel myRecordLabel;

        private UILabel inspireLabel;

        private Assets.Scripts.Game.Widget.SimpleButton fightButton;

        private UILabel fightCostLabel;

        private Assets.Scripts.Game.Widget.SimpleButton luckyButton;

        private UILabel luckyCostLabel;

        private Assets.Scripts.Game.Widget.SimpleLabel featLabel;

        private Assets.Scripts.Game.Widget.SimpleLabel mxaDamageLabel;

        private Assets.Scripts.Game.Widget.SimpleLabel killNumberLabel;

        private UILabel rankfeatLabel;

        private UILabel rankmaxDamageLabel;

        private UILabel rankkillLabel;

        private UILabel noeffectLabel;

        private Assets.Scripts.Game.Widget.SimpleLabel attack1Label;

        private Assets.Scripts.Game.Widget.SimpleLabel attack2Label;

        private Assets.Scripts.Game.Widget.SimpleLabel countLabel;

        /// <summary>
        /// Template for the next combat boost level, set by ShowInspireInfo; null when no next
        /// level exists, which disables the button and makes OnFightHandler return early.
        /// </summary>
        private WorldBossInspireTemplate fightTemp;

        /// <summary>
        /// Template for the next luck boost level, following the same null rule as fightTemp but
        /// read by OnLuckHandler.
        /// </summary>
        private WorldBossInspireTemplate luckyTemp;

        /// <summary>
        /// Combat boost entry from the most recent ShowInspireInfo call, with its current count and
        /// active properties.
        /// </summary>
        private InspireMsgInfoData fightInfo;

        private InspireMsgInfoData luckyInfo;

        private UISprite inspireSprite;

        private UISprite luckySprite;

        /// <summary>
        /// Only stores the root here; the child widgets are looked up later, in OnInitComponents.
        /// </summary>
        public BossPanelInfo(GameObject root)
        {
            ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.myRecordLabel = FindChildComponent<UILabel>("MyRecordTitle");
            this.inspireLabel = FindChildComponent<UILabel>("Label_InspireTitle");
            this.fightButton = this.FindChildComponent<Assets.Scripts.Game.Widget.SimpleButton>("InspireButton");
            this.luckyButton = this.FindChildComponent<Assets.Scripts.Game.Widget.SimpleButton>("LuckButton");
            this.fightCostLabel = FindChildComponent<UILabel>("InspireContentLabel");
            this.luckyCostLabel = FindChildComponent<UILabel>("LuckContentLabel");
            this.noeffectLabel = FindChildComponent<UILabel>("NoEffect"); 

            this.featLabel = FindChildComponent<Assets.Scripts.Game.Widget.SimpleLabel>("Feat");
            this.mxaDamageLabel = FindChildComponent<Assets.Scripts.Game.Widget.SimpleLabel>("MaxDamage");
            this.killNumberLabel = FindChildComponent<Assets.Scripts.Game.Widget.SimpleLabel>("KillNumber");
            this.rankfeatLabel = FindChildComponent<UILabel>("RankFeatLabel");
            this.rankmaxDamageLabel = FindChildComponent<UILabel>("RankMaxLabel");
            this.rankkillLabel = FindChildComponent<UILabel>("RankKillNumLabel");
            this.attack1Label = FindChildComponent<Assets.Scripts.Game.Widget.SimpleLabel>("Attack1");
            this.attack2Label = FindChildComponent<Assets.Scripts.Game.Widget.SimpleLabel>("Attack2");
            this.countLabel = FindChildComponent<Assets.Scripts.Game.Widget.SimpleLabel>("Damage");

            this.inspireSprite = FindChildComponent<UISprite>("InspireIconSprite");
            this.luckySprite = FindChildComponent<UISprite>("LuckIconSprite");

            // Both handlers open a confirmation alert rather than sending a request straight away.
            AddMouseClickEvent(fightButton.gameObject, OnFightHandler);
            AddMouseClickEvent(luckyButton.gameObject, OnLuckHandler);

            this.myRecordLabel.text = Lang.GetValue(MoudleName.worldboss, "myRecord");
            this.inspireLabel.text = Lang.GetValue(MoudleName.worldboss, "inspireExtra");
            // countLabel holds the luck probability bonus, which ShowInspireInfo fills with a
            // percentage.
            this.countLabel.Title = Lang.GetValue(MoudleName.worldboss, "luckyProbability");

            this.fightButton.Label = Lang.GetValue(MoudleName.worldboss, "btnInspire");
            this.luckyButton.Label = Lang.GetValue(MoudleName.worldboss, "luckyInspire");
            this.noeffectLabel.text = Lang.GetValue(MoudleName.worldboss, "noInspire");
        }

        /// <summary>
        /// 展示显示数据
        /// </summary>
        /// <param name="selfBossRankInfos"></param>
        /// <param name="inspireInfos"></param>
        public void ShowData(List<RankMsgInfoData> selfBossRankInfos, List<InspireMsgInfoData> inspireInfos)
        {
            //展示功勋数据
            RankMsgInfoData selfBossRankInfo_01 = selfBossRankInfos.Find(s => s.rankType == 1);

            featLabel.Title = Lang.GetValue(MoudleName.worldboss, "unrivaledPoint");
            // detailVal is cast to int before it is formatted for display.
            featLabel.Content = DataTypeHelper.formatRound((int)selfBossRankInfo_01.detailVal);           

            rankfeatLabel.text = Lang.GetValue(MoudleName.worldboss, "order", selfBossRankInfo_01.rankIndex);            
            // A rankIndex of int.MaxValue marks the player as unranked, so the no-rank text
            // replaces the position text.
            if (selfBossRankInfo_01.rankIndex == int.MaxValue)
            {
                rankfeatLabel.text = Lang.GetValue(MoudleName.worldboss, "norank");
            }
            else 
            {
                rankfeatLabel.text = Lang.GetValue(MoudleName.worldboss, "order", selfBossRankInfo_01.rankIndex);
            }
            // Keeps the points total in the shared WorldBossLocator singleton, next to the boost
            // flags that ShowInspireInfo sets there.
            WorldBossLocator.Instance.unrivaledPoint = selfBossRankInfo_01.detailVal;


            //展示伤害数据
            RankMsgInfoData selfBossRankInfo_02 = selfBossRankInfos.Find(s => s.rankType == 2);

            // Rank type 2 supplies the damage figures and type 3 supplies the kill count; both use
            // the same unranked check as type 1.
            mxaDamageLabel.Title = Lang.GetValue(MoudleName.worldboss, "damagePoint");
            mxaDamageLabel.Content = DataTypeHelper.formatRound((int)selfBossRankInfo_02.detailVal);           

            if (selfBossRankInfo_02.rankIndex == int.MaxValue)
            {
                rankmaxDamageLabel.text = Lang.GetValue(MoudleName.worldboss, "norank");
            }
            else
            {
                rankmaxDamageLabel.text = Lang.GetValue(MoudleName.worldboss, "order", selfBossRankInfo_02.rankIndex);
            }

            //展示击杀数量数据
            RankMsgInfoData selfBossRankInfo_03 = selfBossRankInfos.Find(s => s.rankType == 3);

            killNumberLabel.Title = Lang.GetValue(MoudleName.worldboss, "killCount");
            killNumberLabel.Content = DataTypeHelper.formatRound((int)selfBossRankInfo_03.detailVal);


            if (selfBossRankInfo_03.rankIndex == int.MaxValue)
            {
                rankkillLabel.text = Lang.GetValue(MoudleName.worldboss, "norank");
            }
            else
            {
                rankkillLabel.text = Lang.GetValue(MoudleName.worldboss, "order", selfBossRankInfo_03.rankIndex);
            }

            // Runs last, so the boost section is refreshed every time the record section is.
            this.ShowInspireInfo(inspireInfos);
        }

        /// <summary>
        ///  展现鼓舞的信息  战神激励
        /// </summary>
        /// <param name="inspireInfos"></param>
        public void ShowInspireInfo(List<InspireMsgInfoData> inspireInfos)
        {
            //展现战神激励
            fightInfo = inspireInfos[0];
            // The list must hold at least two entries: index 0 is treated as the combat boost and
            // index 1 as the luck boost.
            List<InspireProp> fightprops = fightInfo.propArr;
            // The first property row shows whenever at least one property is active. A null list
            // hides the row, just as an empty one does.
            if (fightprops != null && fightprops.Count > 0)
            {
                attack1Label.gameObject.SetActive(true);
                attack1Label.Title = PropertiesType.GetNameByAmendKey(fightprops[0].key);
                attack1Label.Content = PropertiesType.GetValueByAmendKey(fightprops[0].key, fightprops[0].value);

            }
            else
            {
                attack1Label.gameObject.SetActive(false);

            }
            // The second row shows only when there are exactly two properties. With one property,
            // attack1 shows and attack2 hides; any property beyond the second is never displayed.
            if (fightprops != null && fightprops.Count == 2)
            {
                attack2Label.gameObject.SetActive(true);
                attack2Label.Title = PropertiesType.GetNameByAmendKey(fightprops[1].key);
                attack2Label.Content = PropertiesType.GetValueByAmendKey(fightprops[1].key, fightprops[1].value);
            }
            else
            {
                attack2Label.gameObject.SetActive(false);
                
            }

            //战神激励
            fightTemp = WorldBossManager.Singleton.getInspireTemplateByCount(fightInfo.inspireType, fightInfo.inspireCount + 1);
            // The template is looked up for inspireCount + 1, which is the next level. For
            // example, a count of 3 asks for level 4. A null result is treated as the cap: the
            // button is disabled, the "Upper" text replaces the cost and the currency icon is
            // hidden.
            if (fightTemp != null)
            {
                fightButton.isEnabled = true;
                fightCostLabel.text = fightTemp.CostCurrencyValue + "";
                inspireSprite.gameObject.SetActive(true);
            }
            else
            {
                fightButton.isEnabled = false;
                fightCostLabel.text = Lang.GetValue(MoudleName.worldboss, "Upper");
                inspireSprite.gameObject.SetActive(false);
            }

            //战神幸运
            luckyInfo = inspireInfos[1];
            List<InspireProp> luckyProps = luckyInfo.propArr;
            if (luckyProps != null && luckyProps.Count > 0)
            {

                countLabel.gameObject.SetActive(true);
                // Only the first luck property is shown, as a percentage; a value of 5 is
                // displayed as "+5%".
                countLabel.Content = "+" + luckyProps[0].value + "%";
            
            }
            else
            {
                countLabel.gameObject.SetActive(false);
                
            }


            // This is the same next-level lookup and cap handling as for the combat boost, applied
            // to the luck boost buttons and labels.
            luckyTemp = WorldBossManager.Singleton.getInspireTemplateByCount(luckyInfo.inspireType, luckyInfo.inspireCount + 1);
            if (luckyTemp != null)
            {
                luckyButton.isEnabled = true;
                luckyCostLabel.text = luckyTemp.CostCurrencyValue + "";
                luckySprite.gameObject.SetActive(true);
            }
            else
            {
                luckyButton.isEnabled = false;
                luckyCostLabel.text = Lang.GetValue(MoudleName.worldboss, "Upper");
                luckySprite.gameObject.SetActive(false);
            }

            // These flags treat a null list like an empty one, as the checks above do. The
            // no-effect hint shows only when neither boost is active.
            WorldBossLocator.Instance.luckyInspire = (luckyProps == null || luckyProps.Count == 0) ? false : true;
            WorldBossLocator.Instance.hitInspire = (fightprops == null || fightprops.Count == 0) ? false : true;
            noeffectLabel.gameObject.SetActive((WorldBossLocator.Instance.luckyInspire == false && WorldBossLocator.Instance.hitInspire == false));

        }


        /// <summary>
        /// 展示鼓舞
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFightHandler(object sender, System.EventArgs e)
        {
            // Guards against clicks that arrive before ShowInspireInfo has run or after the cap
            // has been reached.
            if (fightTemp == null)
                return;
            // Only the first property of the template is described in the message, so the template
            // needs at least one property.
            List<AmendTemplate> props = fightTemp.InspireProps;

            string msg = Lang.GetValue(MoudleName.worldboss, "inspireSpendMoney", fightTemp.CostCurrencyValue);

            // The effect text of the next level is appended after the cost text, so the prompt
            // states both what is spent and what is gained.
            msg += PropertiesType.GetContentByAmendKey(props[0].AmendKey, props[0].AmendValue);
            // The request is sent only if the player confirms. Nothing on this panel changes here;
            // the displayed cost and effects change only when ShowInspireInfo runs again.
            TipManager.Instance.Alert(-1, msg, true,
            (bool isOk) =>
            {
                if (isOk)
                {
                    // Request type 1 stands for the combat boost, matching index 0 of the inspire
                    // list.
                    WorldbossCGMessage.CG_WORLD_BOSS_INSPIRE(1);
                }
            }, Lang.GetValue(MoudleName.worldboss, "inspire"), Lang.GetValue(MoudleName.common, "thinkAgain"), Lang.GetValue(MoudleName.worldboss, "btnInspire"));
        }

        /// <summary>
        /// 幸运鼓舞
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLuckHandler(object sender, System.EventArgs e)
        {
            if (luckyTemp == null)
                return;

            List<AmendTemplate> props = luckyTemp.InspireProps;
            // The message is built from the cost text followed by the luck bonus of the next
            // level; an AmendValue of 10 appends "+10%".
            string msg = Lang.GetValue(MoudleName.worldboss, "luckySpendMoney", luckyTemp.CostCurrencyValue) + "+" + props[0].AmendValue + "%";
            TipManager.Instance.Alert(-1, msg, true,
            (bool isOk) =>
            {
                if (isOk)
                {
                    // Request type 2 stands for the luck boost, matching index 1 of the inspire
                    // list.
                    WorldbossCGMessage.CG_WORLD_BOSS_INSPIRE(2);
                }
            }, Lang.GetValue(MoudleName.worldboss, "inspire"), Lang.GetValue(MoudleName.common, "thinkAgain"), Lang.GetValue(MoudleName.worldboss, "luckyInspire"));
        }

        public void ClearData()
        {
        }

        /// <summary>
        /// Adds no cleanup of its own beyond what the base view does.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}

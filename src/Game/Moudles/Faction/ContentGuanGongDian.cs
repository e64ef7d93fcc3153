/*
 * Builds the one-line text for a Guan Gong hall record: a member name coloured by the star of a
 * hero template, a fixed localized phrase, then every reward of a reward template written as count
 * followed by name. The owning list item creates it over an existing child object and calls
 * SetData with the record's string parameters.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.UI;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class ContentGuanGongDian : UIWindow
    {
        private UILabel infoLabel;

        private string infoStr;

        public ContentGuanGongDian(GameObject parent)
        {
            ViewRoot = parent;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            infoLabel = FindChildComponent<UILabel>("InfoLabel");
        }

        public void SetData(List<string> recordParams)
        {
            // Needs at least three entries: [0] is the displayed name, [1] a hero template id and
            // [2] a reward template id. A null or shorter list leaves the label as it was.
            if (recordParams != null && recordParams.Count > 2)
            {
                int star = 0;
                //名称的颜色
                var heroTemplate = HeroManager.Singleton.GetHeroTemplate(int.Parse(recordParams[1]));
                // An unknown hero id leaves star at 0, so the name is still shown, coloured as
                // star 0.
                if(heroTemplate != null)
                {
                    star = heroTemplate.Star;
                }

                infoStr = ColorType.GetColorByStar(star, recordParams[0], true);

                infoStr += Lang.GetValue(MoudleName.faction, "itemGuanGong");

                //gift
                int rewardId = int.Parse(recordParams[2]);
                var template = RewardManager.Instance.GetRewardTemplateById(rewardId);
                // If the reward template is missing, the line ends after the localized phrase with
                // no reward text.
                if(template != null)
                {
                    List<Template.reward.RewardInfo> infos = template.Rewards;
                    for (int i = 0; i < infos.Count; i++)
                    {
                        var info = infos[i];
                        RewardData rd = new RewardData((RewardConstent.RewardType)info.RewardType, info.Id, info.Count);
                        infoStr += rd.Count;
                        infoStr += rd.Name;

                        // The separator goes only between entries, so two rewards give
                        // "countName、countName" with nothing after the last.
                        if (i < (infos.Count - 1))
                        {
                            infoStr += "、";
                        }
                    }
                }

                infoLabel.text = infoStr;
            }
        }
    }
}

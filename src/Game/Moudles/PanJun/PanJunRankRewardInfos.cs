/*
 * Lists rank reward templates inside an existing object passed in as the view root.
 * OnInitComponents copies the values of PanjunManager's rank template dictionary into a list, and
 * the first Show hands that list to the UIList. Later Show calls change nothing, and a Show before
 * initialization does nothing because isFirst starts false.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Template.Panjun;
using Assets.Scripts.Game.Widget;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.PanJun
{
    public class PanJunRankRewardInfos : UIWindow
    {
        UIList rankRewardInfoList;
        List<PanjunRankRewardTemplate> panjunRankRewardTemplates;

        bool isFirst = false;
        public PanJunRankRewardInfos(GameObject root)
        {
            ViewRoot = root;
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();

            rankRewardInfoList = FindChildComponent<UIList>("RewardInfosList");
            rankRewardInfoList.Initialize<UIPanJunRankRewardItem>(15);

            // A snapshot taken at initialization; templates added to RankTmpls afterwards are not
            // shown.
            panjunRankRewardTemplates = PanjunManager.Instance.Panjun.RankTmpls.Select(pair => pair.Value).ToList();
            isFirst = true;
        }

        public void Show()
        {
            if (isFirst)
            {
                isFirst = false;
                rankRewardInfoList.SetDataProvider(panjunRankRewardTemplates);
            }
        }
    }
}

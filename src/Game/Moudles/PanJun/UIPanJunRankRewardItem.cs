/*
 * List row for one rank reward tier. It loads its prefab on construction and finds the label and
 * two reward displays once components are ready. Whenever data is set, it fills them from a
 * PanjunRankRewardTemplate; data of any other type leaves the row as it was.
 */
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template.Panjun;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.PanJun
{
    public class UIPanJunRankRewardItem : ListItem
    {
        private UILabel keyLbl;
        private DropInfosDisplay prize1;
        private DropInfosDisplay prize2;

        public UIPanJunRankRewardItem()
        {
            Load("PanJun/UIPanJunRankRewardItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            keyLbl =this.FindChildComponent<UILabel>("Key");
            prize1 = new DropInfosDisplay(FindChild("Prize1"), false, true, RewardStyle.Horizontal, 108, true, true);
            prize2 = new DropInfosDisplay(FindChild("Prize2"), false, true, RewardStyle.Horizontal, 108, true, true);
        }


        protected override void OnData()
        {
            base.OnData();
            PanjunRankRewardTemplate template = Data as PanjunRankRewardTemplate;
            if (template == null)
            {
                return;
            }
            int rankMin = template.RankMin;
            int rankMax = template.RankMax;
            // A single-rank tier shows one number; otherwise the range is passed as text, so
            // RankMin 4 and RankMax 10 give the argument "4-10".
            keyLbl.text = rankMin == rankMax
                ? Lang.GetValue(MoudleName.panjun, "rank", rankMin)
                : Lang.GetValue(MoudleName.panjun, "rank", rankMin + "-" + rankMax);
            prize1.Data = template.GongxunRewardFeat;
            prize2.Data = template.DamangeRewardFeat;
        }
    }
}

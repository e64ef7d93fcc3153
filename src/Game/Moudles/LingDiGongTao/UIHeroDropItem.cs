/*
 * Small view showing the hero fragment count beside a reward item.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using UnityEngine;
namespace Assets.Scripts.Game.Moudles.LingDiGongTao
{
    class UIHeroDropItem:UIView
    {
        private UILabel countLabel;

        public UIHeroDropItem()
        {
            Load("LingDiGongTao/UIHeroDropItem");
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            countLabel = FindChildComponent<UILabel>("Label_Count");
        }

        /// <summary>
        /// A max of 0 means a fixed count: (3, 0) shows x3 and (3, 4) shows x(3~4).
        /// </summary>
        public void SetData(int min,int max=0)
        {
            if (max==0)
            {
                countLabel.text = string.Format("x{0}", min);
            }
            else
            {
                countLabel.text = string.Format("x({0}~{1})", min, max);
            }
        }
    }
}

/*
 * Win screen that adds only one step to the shared battle window: each time it is shown it starts
 * the win animation after the base show, while initialisation and closing pass straight to the
 * base class.
 */
namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    using Assets.Scripts.Core.World;
    using System;
    using UnityEngine;

    public class WindowChallengeBattleWin : BaseBattleWindow
    {
        public WindowChallengeBattleWin()
        {
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
        }

        protected override void OnShow()
        {
            base.OnShow();
            this.PlayWinAni();
        }

        protected override void OnClose(object sender, EventArgs e)
        {
            base.OnClose(sender, e);
        }
    }
}

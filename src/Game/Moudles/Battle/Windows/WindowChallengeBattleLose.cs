/*
 * Battle-lose window for challenges. It adds only the promotion shortcut panel and otherwise
 * closes exactly as the shared battle window does.
 */
using System;
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.Constant;

namespace Assets.Scripts.Game.Moudles.Battle.Windows
{
    public class WindowChallengeBattleLose : BaseBattleWindow
    {
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            new UIPromoteMethodsItem(this.FindChildComponent<UnityEngine.Transform>("PromoteMethodsParent"));
        }

        protected override void OnClose(object sender, EventArgs e)
        {
            base.OnClose(sender, e);

        }
    }


}

/*
 * Holds arena constants. ARENA_FIGHTERS_NUM is how many list items ArenaFightList builds at init,
 * so it also caps how many fighters one SetData call can show.
 */
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;
using UnityEngine;
using Assets.Scripts.Game.Constant;
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message.Message;
using Assets.Scripts.Game.Message.ModelLocator;
using Assets.Scripts.Game.Moudles.Reward;
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

using Assets.Scripts.Game.Template.reward;

namespace Assets.Scripts.Game.Moudles.Arena
{
    public class ArenaConstent
    {
        public const int ARENA_FIGHTERS_NUM = 22;
    }
}

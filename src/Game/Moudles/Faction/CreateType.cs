/*
 * Declares two integer codes for the class: GoldCreate is 1 and SilverCreate is 2.
 */
using Assets.Scripts.Game.Manager;
using Assets.Scripts.Game.Message;
using Assets.Scripts.Game.UI;

using Assets.Scripts.Core.World;
using Assets.Scripts.Core.World.UI;

using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Faction
{
    public class CreateType
    {
        public const int SilverCreate = 2;

        public const int GoldCreate = 1;
    }
}

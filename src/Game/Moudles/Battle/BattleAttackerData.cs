using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.Template.Hero;

namespace Assets.Scripts.Game.Moudles.Battle
{
    /// <summary>
    /// One of the player's heroes in a battle: its slot in the formation, its data and template.
    /// </summary>
    public class BattleAttackerData
    {
        public byte Position;
        public HeroData HeroData;
        public HeroTemplate HeroTemplate;
    }
}

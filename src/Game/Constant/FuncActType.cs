/*
 * Integer ids for three function activities, numbered from 0 rather than 1.
 */
namespace Assets.Scripts.Game.Constant
{
    class FuncActType
    {
        public const int WORLD_BOSS = 0;

        public const int GUILD_BATTLE_APPLY = 1;

        public const int GUILD_BATTLE = 2;
    }
}

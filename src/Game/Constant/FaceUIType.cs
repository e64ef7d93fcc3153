/*
 * Integer ids 1 to 3 for the main, battle and tree-battle faces.
 */
namespace Assets.Scripts.Game.Constant
{
    public class FaceUIType
    {
        public const int MAIN_FACE = 1;

        public const int BATTLE_FACE = 2;

        public const int TREEBATTLE_FACE = 3;
    }
}

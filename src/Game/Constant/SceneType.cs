/*
 * Integer scene IDs; the values are sparse and not in declared order.
 */
namespace Assets.Scripts.Game.Constant
{
    public class SceneType
    {
        public const int Scene_LOGIN = 2;
        public const int Scene_HOME = 4;
        public const int SCENE_LOADING = 9;
        public const int Scene_BATTLE = 8;
    }
}

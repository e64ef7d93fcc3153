/*
 * Holds three fixed model name strings under the constant names below.
 */
namespace Assets.Scripts.Core.World.Scene.Element
{
    public class DefaultModel
    {
        public const string NAN_ZHUJUE = "nanzhu_01";
        public const string NV_ZHUJUE = "nvzhu_01";
        public const string DEFAULT_FIGHTER = "chengong_01";
    }
}

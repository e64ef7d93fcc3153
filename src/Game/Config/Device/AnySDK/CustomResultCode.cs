/*
 * Custom callback result codes start at 80000, and codes above that carry extension info.
 */
namespace Assets.Scripts.Game.Config.Device.AnySDK
{
    public enum CustomResultCode
    {
        kCustomExtension = 80000,        /**< 回调扩展信息，结果码在80000以上的均为扩展信息，可在此基础上自行定义 */
    }
}

/*
 * Request callback outcomes: 31000 means success and 31001 means failure.
 */
namespace Assets.Scripts.Game.Config.Device.AnySDK
{
    public enum RequestResultCode
    {
        //请求成功
        kRequestSuccess = 31000,        
        //请求失败
        kRequestFail = 31001,        
    }
}

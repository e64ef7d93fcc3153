/*
 * Payment callback result codes. The first nine members take implicit values 0 through 8 in
 * declaration order, so reordering or inserting changes their numbers. kPayExtension is fixed at
 * 30000.
 */
namespace Assets.Scripts.Game.Config.Device.AnySDK
{
    public enum PayResultCode
    {
        /**／支付成功 */
        kPaySuccess,        
        /**支付失败 */
        kPayFail,        
        /**支付取消 */
        kPayCancel,        
        /**网络不给力 */
        kPayNetworkError,    
        /**支付信息不完整*/
        kPayProductionInforIncomplete,        
        /**初始化SDK成功 */
        kPayInitSuccess,        
        /**初始化SDK失败*/
        kPayInitFail,        
        /**支付正在进行中 */
        kPayNowPaying,            
        /**充值成功*/
        kPayRechargeSuccess,

        kPayExtension = 30000,        /**< 支付回调扩展信息，结果码在30000以上的均为扩展信息，可在此基础上自行定义 */
    }
}

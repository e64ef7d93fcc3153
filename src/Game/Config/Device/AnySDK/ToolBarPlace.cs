/*
 * Screen positions for a floating toolbar, numbered 1 to 6; no member has the value zero.
 */
namespace Assets.Scripts.Game.Config.Device.AnySDK
{
    public enum ToolBarPlace
    {
        kToolBarTopLeft = 1,//悬浮窗显示在屏幕的左上角
        kToolBarTopRight = 2,//悬浮窗显示在屏幕的右上角
        kToolBarMidLeft = 3,//悬浮窗显示在屏幕的中左
        kToolBarMidRight = 4,//悬浮窗显示在屏幕的中右
        kToolBarBottomLeft = 5,//悬浮窗显示在屏幕的左下角
        kToolBarBottomRight = 6,//悬浮窗显示在屏幕的右下角
    }
}

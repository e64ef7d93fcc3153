// Stands in for ShareSDK's list of share targets: only the one the game shares to.
namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        WeChatTimeline
    }
}

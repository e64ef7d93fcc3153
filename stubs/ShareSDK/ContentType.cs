// Stands in for ShareSDK's kinds of shared content: only the one the game sends.
namespace cn.sharesdk.unity3d
{
    public enum ContentType
    {
        Image
    }
}

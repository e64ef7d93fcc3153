/*
 * Bit-flag directions: Any is 15, setting all four bits, and Unknown is int.MaxValue.
 */
namespace cn.sharesdk.unity3d
{
    public enum MenuArrowDirection
    {
        Up = 1,
        Down = 2,
        Left = 4,
        Right = 8,
        Any = (Down | Left | Right | Up),
        Unknown = int.MaxValue
    }
}

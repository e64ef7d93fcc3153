/*
 * Font sizes whose values equal the number in their names; None is 41.
 */
namespace Assets.Scripts.Game.UI
{
    public enum CSSFontSize
    {
        S_32 = 32,
        S_30 = 30,
        S_28 = 28,
        S_26 = 26,
        S_24 = 24,
        S_22 = 22,
        S_20 = 20,
        S_34 = 34,
        S_36 = 36,
        S_40 = 40,

        //没有 用通用的
        None = 41,
    }
}

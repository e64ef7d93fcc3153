/*
 * A SimpleLabel whose symbol is set to empty before the base skin setup, and whose refresh only
 * makes its icon pixel-perfect.
 */
using UnityEngine;

public class MoneyLabel : Assets.Scripts.Game.Widget.SimpleLabel
{
    protected override void InitSkin()
    {
        SetSymbol(string.Empty);
        base.InitSkin();
    }
    protected override void Refresh()
    {
        IconMakePixelPerfect();
    }
}

/*
 * Two choices: Show is 0, which is also the default, and Hide is 1.
 */
namespace Assets.Scripts.Game.Manager
{
    public enum FuncCloseOperType
    {
        Show,
        Hide
    }
}

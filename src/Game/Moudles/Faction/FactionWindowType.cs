/*
 * Window kinds: announce is 1 and manifesto follows as 2.
 */
namespace Assets.Scripts.Game.Moudles.Faction
{
    public enum FactionWindowType
    {
       
        announce=1,

        manifesto
    }
}

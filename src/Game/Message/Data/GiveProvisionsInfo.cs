/*
 * Data model with three ints; rankName is an int here, not text, like rankProvisions and
 * rankNumbers.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class GiveProvisionsInfo : Model
    {
        public int rankName;
        public int rankProvisions;
        public int rankNumbers;
        public string extraInfo;
    }
}

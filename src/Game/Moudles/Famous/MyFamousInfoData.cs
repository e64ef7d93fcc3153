 /*
  * Pairs a famous-player record with its rank type and position.
  */
 using Assets.Scripts.Game.Message.Data;
namespace Assets.Scripts.Game.Moudles.Famous
{
    public class MyFamousInfoData
    {
        public FamousInfoData FamousInfoData;

        public int RankType;
        public int Rank;
    }
}

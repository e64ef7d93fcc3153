/*
 * Pairs a famous-rank record with its rank type and position for list rows.
 */
using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Moudles.Famous
{
    public class MyFamousRankInfoData
    {
        public FamousRankInfoData FamousRankInfoData;

        public int RankType;
        public int Rank;
    }
}

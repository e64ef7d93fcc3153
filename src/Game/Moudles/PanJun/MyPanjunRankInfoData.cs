/*
 * Pairs a rank type byte with one panjun rank entry's data.
 */
using Assets.Scripts.Game.Message.Data;

namespace Assets.Scripts.Game.Moudles.PanJun
{
    public class MyPanjunRankInfoData
    {
        public byte RankType;
        public PanjunRankInfoData Data;
    }
}

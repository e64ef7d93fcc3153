namespace Assets.Scripts.Game.Moudles.Faction
{
    /// <summary>
    /// GuanGongDian is 1 and the rest count up implicitly to Impeach at 12. Inserting a member
    /// shifts the ones below it.
    /// </summary>
    public enum RecordType
    {
        GuanGongDian=1,//铸炼馆贡献度

        JianSheDu,//建设度

        LevelUp,//升级

        FactionJoin,//newly

        FactionQuit,//quit

        MemberOut,//message

        ToLeader,//new leader

        ToDeputy,//new deputy
       
        HallDynamic,//大厅动态

        ReCall,//召回

        Courage,//果敢的人

        Impeach,//弹劾记录
    }
}

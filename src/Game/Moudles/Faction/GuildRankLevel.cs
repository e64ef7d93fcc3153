namespace Assets.Scripts.Game.Moudles.Faction
{
  /// <summary>
  /// Values grow from Leader at 1 down the list to Applicant at 7.
  /// </summary>
  public  enum GuildRankLevel
    {
        Leader=1,//帮主

        Deputy,//副帮主

        TopElite,//精英（上限2个）

        ExpertElite,//精英 上限4个

        Member,//帮众

        CommonMember,//普通

        Applicant,//申请中
    }
}

using System.Collections.Generic;

namespace Assets.Scripts.Game
{
    /// <summary>
    /// Row of Raid.PassConditionTmpls and Tower.PassConditionTmpls. In Assets.Scripts.Game because its
    /// callers import either Template or Template.Raid, never both.
    /// </summary>
    public class PassConditionTemplate
    {
        public string Desc;
        public string LoseComment;
        public string WinComment;
    }

    /// <summary>
    /// Reward entry of WorldBoss rank rows and avatar enhance costs; in Assets.Scripts.Game because
    /// its callers share no Template using.
    /// </summary>
    public class BonusInfo
    {
        public int BonusId;
        public int BonusType;
        public int BonusValue;
    }
}

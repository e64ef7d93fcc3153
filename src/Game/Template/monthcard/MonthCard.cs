/*
 * Holds the month-card table as plain data: an int-keyed dictionary of MonthCardTemplate rows,
 * each made of three int fields, with no logic, defaults or validation.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Game.Template.monthcard
{
    /// <summary>
    /// Table whose collections TemplateManager reads from Resources/Data/Templates/MonthCard.json.
    /// </summary>
    public class MonthCard
    {
        public Dictionary<int, MonthCardTemplate> MonthCardTmpls = new Dictionary<int, MonthCardTemplate>();
    }

    public class MonthCardTemplate
    {
        public int DailyPickMoneyCount;
        public int GetMoneyShowCount;
        public int LastDays;
    }
}

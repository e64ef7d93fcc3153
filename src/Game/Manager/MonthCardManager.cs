/*
 * Looks up month card templates by card type from a MonthCard template that is fetched once and
 * cached on the singleton. Reset drops the singleton, and its cache goes with it.
 */
using Assets.Scripts.Game.Template;
using Assets.Scripts.Game.Template.monthcard;

namespace Assets.Scripts.Game.Manager
{
    class MonthCardManager
    {
        private static MonthCardManager instance = null;

        public static MonthCardManager Singleton
        {
            get
            {
                if (instance == null)
                    instance = new MonthCardManager();
                return instance;
            }
        }

        MonthCard _monthCard;
        /// <summary>
        /// Fetched on the first access and reused after that, as long as the fetch returned a
        /// value.
        /// </summary>
        MonthCard monthCard
        {
            get
            {
                if(_monthCard == null)
                {
                    _monthCard = TemplateManager.GetTemplate<MonthCard>();
                }
                return _monthCard;
            }

        }

        public void Reset()
        {
            instance = null;
        }

        /// <summary>
        /// Returns null for an unknown cardType.
        /// </summary>
        public MonthCardTemplate GetMonthCardTemplate(int cardType)
        {
            if (monthCard.MonthCardTmpls.ContainsKey(cardType))
            {
                return monthCard.MonthCardTmpls[cardType];
            }
            return null;
        }
    }
}

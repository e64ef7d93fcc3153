/*
 * Holds the display fields of one activity entry: name, type, icon and a reminder count that
 * defaults to zero. The id is not a constructor argument and is set afterward through ActivityId.
 */
namespace Assets.Scripts.Game.Moudles.Activitys
{
    class ActivityData
    {
        private int activityId;
        public string name;
        public int activityType;
        public int icon;
        public int remindCount;

        public ActivityData(string name, int activityType, int icon, int remindCount = 0)
        {
            this.name = name;
            this.activityType = activityType;
            this.icon = icon;
            this.remindCount = remindCount;
        }

        public int ActivityId
        {
            get { return activityId; }
            set { activityId = value; }
        }
    }
}

/*
 * A row in the scrolling list of consume activities. It shows a title, a brief description, an
 * icon picked by activity type, and a state highlight. OnData reads a ConsumeActivityInfoData from
 * Data. The highlight is shown for states 1 and 2, the same states WindowConsumeActivities treats
 * as open.
 */
using Assets.Scripts.Game.Config;
using Assets.Scripts.Game.Message.Data;
using Assets.Scripts.Game.UI;
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.ConsumeActivities
{
    public class UIConsumeActivitesItem : WarpItem
    {
        private UILabel titleLabel;
        private UILabel descLabel;
        private Image iconIcon;
        private UISprite stateBg;
        public int index;

        public UIConsumeActivitesItem()
        {
            this.Load("ConsumeActivities/UIConsumeActivitiesItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            titleLabel = FindChildComponent<UILabel>("Title_label");
            descLabel = FindChildComponent<UILabel>("Desc_label");
            iconIcon = FindChildComponent<Image>("Img_mc");
            stateBg = FindChildComponent<UISprite>("State_bg");
        }

        protected override void OnData()
        {
            base.OnData();
            ConsumeActivityInfoData data = Data as ConsumeActivityInfoData;
            titleLabel.text = data.title;
            descLabel.text = data.brief;
            iconIcon.Source = ResourcePath.GetConsumeActivitiesIcon(data.activityType);
            // Both branches set the highlight, so a row always matches its current data and never
            // keeps the state of an earlier entry.
            if (data.state == 1 || data.state == 2)
            {
                stateBg.gameObject.SetActive(true);
            }
            else
            {
                stateBg.gameObject.SetActive(false);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}

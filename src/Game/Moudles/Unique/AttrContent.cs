/*
 * Shows one name/value pair as a list row. The constructor loads the row prefab, OnInitComponents
 * finds its two labels, and OnData copies the bound AttrData's name into the title label and its
 * value into the content label.
 */
using Assets.Scripts.Game.Widget;

namespace Assets.Scripts.Game.Moudles.Unique
{
    internal class AttrContent : ListItem
    {
        private UILabel contentLabel;
        private UILabel titleLabel;
        private AttrData attrData;
        public AttrContent()
        {
            Load("Unique/Label_AttContent");
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            contentLabel = FindChildComponent<UILabel>("Label_AttContent");
            titleLabel = FindChildComponent<UILabel>("Label_AttTitle");
        }

        protected override void OnData()
        {
            base.OnData();
            // With null Data the labels keep whatever text the row showed before.
            if(Data == null)
            {
                return;
            }
            attrData = Data as AttrData;
            titleLabel.text = attrData.AttrName;
            contentLabel.text = attrData.AttrValue;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }

    public class AttrData
    {
        public string AttrName;
        public string AttrValue;
    }
}

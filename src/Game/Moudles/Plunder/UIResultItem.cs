/*
 * Renders one row of the plunder result list for a single plunder attempt. OnData takes a
 * PlunderDropInfoData and numbers the row from its list position. It fills exp and silver from
 * PlunderModelLocator. It then writes a success or failure line depending on whether a treasure
 * fragment was taken. The row's extra drop goes to a UIRewardItem that is built once in
 * OnInitComponents and resized to 90.
 */
namespace Assets.Scripts.Game.Moudles.Plunder
{
    using Assets.Scripts.Game;
    using Assets.Scripts.Game.Manager;
    using Assets.Scripts.Game.Message;
    using Assets.Scripts.Game.Message.Data;
    using Assets.Scripts.Game.Message.ModelLocator;
    using Assets.Scripts.Game.Moudles.Reward;
    using Assets.Scripts.Game.Template;
    using Assets.Scripts.Game.Template.item;
    using Assets.Scripts.Game.UI;
    using Assets.Scripts.Game.Widget;

    internal class UIResultItem : ListItem
    {
        private UILabel timesLabel;
        private UILabel expLabel;
        private UILabel silverLabel;
        private UILabel resultLabel;
        private UILabel titleGetLabel;
        private UIRewardItem rewardItem;
        private PlunderDropInfoData plunderDropInfoData;

        public UIResultItem()
        {
            base.Load("Plunder/UIResultItem", null);
        }

        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.timesLabel = base.FindChildComponent<UILabel>("Label_Times");
            this.expLabel = base.FindChildComponent<UILabel>("Label_Exp");
            this.silverLabel = base.FindChildComponent<UILabel>("Label_Silver");
            this.resultLabel = base.FindChildComponent<UILabel>("Label_Result");
            this.titleGetLabel = base.FindChildComponent<UILabel>("Label_TitleGet");
            // The heading text does not depend on the row's data, so it is set once at init rather
            // than in OnData.
            this.titleGetLabel.text = Lang.GetValue(MoudleName.plunder, "titlegetLabel");
            this.rewardItem = new UIRewardItem(base.FindChild("Item", null).transform, true, true, RewardStyle.Normal, true);
            this.rewardItem.SetSize(90);
        }

        protected override void OnData()
        {
            base.OnData();
            if (base.Data != null)
            {
                this.plunderDropInfoData = base.Data as PlunderDropInfoData;
                // ItemIndex is zero-based, so the first row reads as attempt 1, the second as
                // attempt 2.
                this.timesLabel.text = Lang.GetValue(MoudleName.plunder, "resultTimes", new object[] { base.ItemIndex + 1 });
                // Exp and silver come from the shared model, so every row shows the same two
                // values rather than per-attempt amounts.
                this.expLabel.text = PlunderModelLocator.Singleton.rewardExp.ToString();
                this.silverLabel.text = PlunderModelLocator.Singleton.rewardSilver.ToString();
                // A debris id of 0 marks a failed attempt with no fragment taken.
                if (this.plunderDropInfoData.debris == 0)
                {
                    // The bracketed hex prefix is NGUI color markup applied to the whole line, in
                    // both the fail and success branches.
                    this.resultLabel.text = "[ffe2b6]" + Lang.GetValue(MoudleName.plunder, "resultFail", new object[0]);
                }
                else
                {
                    // The debris template supplies the fragment name and the treasure it belongs
                    // to; that treasure's Star value decides the color of the name in the success
                    // text.
                    TreasureDebrisTemplate treasureDebrisTemplate = ItemManager.Singleton.GetTreasureDebrisTemplate(this.plunderDropInfoData.debris);
                    TreasureItemTemplate templ = ItemManager.Singleton.GetTreasureTemplateById(treasureDebrisTemplate.TargetTreasureId);
                    this.resultLabel.text = "[ffe2b6]" + Lang.GetValue(MoudleName.plunder, "resultSuccess", new object[] { ColorType.GetColorByStar(templ.Star, treasureDebrisTemplate.Name, false) });
                }
                // dropType is cast straight to RewardConstent.RewardType, so the values in the
                // data must match that enum's numbering.
                this.rewardItem.SetData((RewardConstent.RewardType) this.plunderDropInfoData.dropType, this.plunderDropInfoData.dropTemplateId, this.plunderDropInfoData.dropCount);
            }
        }
    }
}

/*
 * List row for one PanjunFuli entry. Once data is set, it shows BeginTime and EndTime joined by
 * "-" in the time label and FuliDesc in the description label. Data of any other type leaves both
 * labels as they were.
 */
using Assets.Scripts.Game.Template.Panjun;
using Assets.Scripts.Game.Widget;

public class UIPanjunFuliItem : ListItem
{
    private UILabel openTimeLbl;
    private UILabel descLbl;

    public UIPanjunFuliItem()
    {
        Load("PanJun/UIPanJunFuliItem", null);
    }

    protected override void OnInitComponents()
    {
        base.OnInitComponents();
        openTimeLbl = this.FindChildComponent<UILabel>("TimeLbl");
        descLbl = this.FindChildComponent<UILabel>("DescLbl");
    }


    protected override void OnData()
    {
        base.OnData();
        PanjunFuli panjunFuli = Data as PanjunFuli;
        if (panjunFuli == null)
        {
            return;
        }
        openTimeLbl.text = panjunFuli.BeginTime + "-" + panjunFuli.EndTime;
        descLbl.text = panjunFuli.FuliDesc;
    }
}

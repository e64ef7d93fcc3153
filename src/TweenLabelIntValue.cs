/*
 * Tweens an integer shown as UILabel text; the number is kept in lblValue, and without a label an
 * error is logged, the tweener disables itself and the value is not stored.
 */
using UnityEngine;

public class TweenLabelIntValue : UITweener
{
    private UILabel label;

    private int lblValue;

    public int From = 1;

    public int To = 1;

    public UILabel Label
    {
        get
        {
            if (label == null)
            {
                label = GetComponent<UILabel>();
                if (label == null)
                {
                    label = GetComponent<UILabel>();
                    if (label == null)
                    {
                        Debug.LogError("TweenLabelIntValue needs an label to work with", this);
                        enabled = false;
                    }
                }
            }

            return label;
        }
    }

    public int Value
    {
        set
        {
            if (Label != null)
            {
                lblValue = value;
                Label.text = value.ToString();
            }
        }

        get
        {
            return lblValue;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // The cast truncates toward zero: from 0 to 10 at factor 0.95 gives 9.5, shown as 9, so To
        // appears only at factor 1.
        Value = (int)(From * (1f - factor) + To * factor);
    }

    static public TweenLabelIntValue Begin(GameObject go, float duration, int from, int targetVolume)
    {
        TweenLabelIntValue comp = UITweener.Begin<TweenLabelIntValue>(go, duration);
        // Unlike TweenBarValue.Begin, the start is passed in rather than read from the label.
        comp.From = from;
        comp.To = targetVolume;
        return comp;
    }

    /// <summary>
    /// Value is the last number written, 0 before any write.
    /// </summary>
    public override void SetStartToCurrentValue()
    {
        this.From = this.Value;
    }

    public override void SetEndToCurrentValue()
    {
        this.To = this.Value;
    }
}

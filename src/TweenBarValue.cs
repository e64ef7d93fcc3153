/*
 * Tweens a UIProgressBar's value from From to To; the bar is found lazily on the same object, and
 * if it is missing an error is logged, the tweener disables itself and Value reads as 0.
 */
using UnityEngine;

[RequireComponent(typeof(UIProgressBar))]
public class TweenBarValue : UITweener
{
    private UIProgressBar progressBar;

    [Range(0, 1)]
    public float From = 1;

    [Range(0, 1)]
    public float To = 1;

    public UIProgressBar ProgressBar
    {
        get
        {
            if (progressBar == null)
            {
                progressBar = GetComponent<UIProgressBar>();
                if (progressBar == null)
                {
                    progressBar = GetComponent<UIProgressBar>();
                    if (progressBar == null)
                    {
                        Debug.LogError("TweenBarValue needs an Progress bar to work with", this);
                        enabled = false;
                    }
                }
            }

            return progressBar;
        }
    }

    public float Value
    {
        get
        {
            return ProgressBar != null ? ProgressBar.value : 0;
        }

        set
        {
            if (ProgressBar != null)
            {
                ProgressBar.value = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // Linear blend by the tweener's factor, e.g. From 1, To 0.25, factor 0.5 gives 0.625.
        this.Value = this.From * (1f - factor) + this.To * factor;
    }

    /// <summary>
    /// Tween the value.
    /// </summary>

    static public TweenBarValue Begin(GameObject go, float duration, float targetVolume)
    {
        TweenBarValue comp = UITweener.Begin<TweenBarValue>(go, duration);
        // Starting from the bar's current value lets a new tween continue from wherever the bar
        // is.
        comp.From = comp.Value;
        comp.To = targetVolume;
        return comp;
    }

    /// <summary>
    /// Captures the bar's live value as the start or end point.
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

/*
 * Sizes a background sprite to fit a child label: the sprite's height is the label height plus
 * gapY above and below, recomputed in Awake and whenever Content is set. Color is passed to a
 * UIPlus component, which is added to the label when none exists.
 */
using Assets.Scripts.Core.World.UI;
using Assets.Scripts.Game.UI;
using UnityEngine;

public class LabelContainer : MonoBehaviour
{
    public int gapY = 5;
    private UILabel contentLabel;
    private UISprite bgSprite;
    private UIPlus plus;

    void Awake()
    {
        contentLabel = this.GetComponentInChildren<UILabel>();
        bgSprite = this.GetComponentInChildren<UISprite>();
        plus = this.GetComponentInChildren<UIPlus>();
        if (plus == null)
        {
            plus = contentLabel.gameObject.AddComponent<UIPlus>();
        }
        Refresh();
    }

    public string Content
    {
        get { return this.contentLabel != null ? contentLabel.text : string.Empty; }
        set
        {
            this.contentLabel.text = value;
            Refresh();
        }
    }

    public CSS.Styles Color
    {
        set
        {
            plus.Color = value;
        }
    }

    private void Refresh()
    {
        // A label 20 high with gapY 5 gives a background 30 high.
        bgSprite.height = contentLabel.height + gapY * 2;
    }
}

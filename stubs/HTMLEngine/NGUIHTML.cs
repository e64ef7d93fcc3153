// Stands in for HTMLEngine's NGUI widget NGUIHTML: lays the markup out as its plain text in one UILabel child.
using System.Text.RegularExpressions;
using UnityEngine;

public class NGUIHTML : MonoBehaviour
{
    /// <summary>Widest a line may be, in pixels; the one label does not wrap by it.</summary>
    public int maxLineWidth;

    private string mHtml = string.Empty;
    private UILabel label;

    /// <summary>
    /// Setting it shows the text at once: line breaks for &lt;br&gt;, other tags dropped, entities decoded.
    /// </summary>
    public string html
    {
        get
        {
            return mHtml;
        }
        set
        {
            mHtml = value ?? string.Empty;
            if (label == null)
            {
                GameObject child = NGUITools.AddChild(gameObject);
                child.name = "Label";
                label = child.AddComponent<UILabel>();
            }
            label.text = PlainText(mHtml);
        }
    }

    private static string PlainText(string markup)
    {
        string text = Regex.Replace(markup, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
        text = Regex.Replace(text, "<[^>]*>", string.Empty);
        return text.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&nbsp;", " ").Replace("&amp;", "&");
    }
}

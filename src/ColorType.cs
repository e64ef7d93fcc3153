/*
 * Maps a star grade from 1 to 7 onto UI assets and color markup, and rewrites inline color markers
 * into bracketed color tags. Each star lookup is its own switch with the same mapping: 1 white, 2
 * green, 3 blue, 4 purple, 5 orange, 6 gold, 7 red. Each lookup has its own fallback for other
 * values. The string constants are six-digit hex RGB colors that the markup methods place inside
 * square brackets, with "[-]" closing a colored span. The one-argument ReplaceColor runs the
 * three-argument one once per marker, so each marker is paired only with its own occurrences.
 */
using Assets.Scripts.Game.UI;

public class ColorType
{
    public const string COLOR_WHITLE = "FFFFFF";

    public const string COLOR_GREEN = "B1FF35";

    public const string COLOR_BLUE = "00FFF6";

    public const string COLOR_PURPLE = "E97DED";

    public const string COLOR_ORANGE = "FFAB3B";

    public const string COLOR_RED = "EF323E";

    public const string COLOR_GOLD = "FFD235";

	public const string COLOR_GRAY = "303030";

	public const string COLOR_YELLOW = "FFFF00";
     
    public const string COLOR_LIGHT_BLUE = "ADD8E6";

    public const string COLOR_LIGHT_RED = "FF69B4";

    public const string COLOR_BLACK = "000000";

    public const string COLOR_TEXT_ORANGE = "ffa966";

    public const string COLOR_RED_BROWN = "991D1D";

    public const string COLOR_CHAT_WHITE = "fff2df";
	/// <summary>
	/// 通过星级返回
	/// </summary>
	/// <param name="star">武将星级</param>
	/// <returns></returns>
    public static string GetFrameByStar(int star)
    {
        // Star 6 is gold and star 7 is red, even though the cases list 7 first; the same holds for
        // every star switch below.
        switch (star)
        {
            case 1:
                return "frame_white";
            case 2:
                return "frame_green";
            case 3:
                return "frame_blue";
            case 4:
                return "frame_purple";
            case 5:
                return "frame_orange";
            case 7:
                return "frame_red";
            case 6:
                return "frame_gold";
            // Stars outside 1 to 7, including 0 and negatives, get the fallback frame here rather
            // than an empty name.
            default:
                return "frame_moren";
        }
    }

    public static string GetHeroTextColorByStar(int star)
    {
        switch (star)
        {
            case 1:
                return "label_w";
            case 2:
                return "label_g";
            case 3:
                return "label_b";
            case 4:
                return "label_p";
            case 5:
                return "label_o";
            case 7:
                return "label_r";
            case 6:
                return "label_gold";
            // Unlike GetFrameByStar, an unknown star yields an empty sprite name here.
            default:
                return string.Empty;
        }
    }

    public static CSS.Styles GetColorByStar(int star)
    {
        switch (star)
        {
            case 1:
                return CSS.Styles.STYLE_WHITE_Label;
            case 2:
                return CSS.Styles.STYLE_GREEN_Label;
            case 3:
                return CSS.Styles.STYLE_BLUE_Label;
            case 4:
                return CSS.Styles.STYLE_PURPLE_Label;
            case 5:
                return CSS.Styles.STYLE_ORANGE_Label;
            case 7:
                return CSS.Styles.STYLE_RED_Label;
            case 6:
                return CSS.Styles.STYLE_GOLDEN_Label;
            // Unknown stars fall back to the white style, the same style as star 1.
            default:
               return CSS.Styles.STYLE_WHITE_Label;
        }
    }

    /// <summary>
    /// Builds "[RRGGBB]content[-]"; for example, star 3 with "Sword" gives "[00FFF6]Sword[-]", and
    /// an unknown star uses white.
    /// </summary>
    public static string GetColorByStar(int star, string content, bool usedBlackOutLine = false)
    {
        string color = string.Empty;
        switch (star)
        {
            case 1:
                color = COLOR_WHITLE;
                break;
            case 2:
                color = COLOR_GREEN;
                break;
            case 3:
                color = COLOR_BLUE;
                break;
            case 4:
                color = COLOR_PURPLE;
                // Only purple (4) and red (7) switch to a separate hex value when usedBlackOutLine
                // is true; every other star ignores the flag.
                if (usedBlackOutLine)
                {
                    color = "deb9fb";
                }
                break;
            case 5:
                color = COLOR_ORANGE;
                break;
            case 7:
                color = COLOR_RED;
                if (usedBlackOutLine)
                {
                    color = "fd5353";
                }
                break;
            case 6:
                color = COLOR_GOLD;
                break;
            default:
                color = COLOR_WHITLE;
                break;
        }
        return string.Format("[{0}]{1}[-]", color, content);
    }

    /// <summary>
    /// Returns the localized color word from the color module; unknown stars return an empty string
    /// without any lookup.
    /// </summary>
    public static string GetColorTextByStar(int star)
    {

        switch (star)
        {
            case 1:
                return Lang.GetValue(MoudleName.color, "white");
            case 2:
                return Lang.GetValue(MoudleName.color, "green");
            case 3:
                return Lang.GetValue(MoudleName.color, "blue");
            case 4:
                return Lang.GetValue(MoudleName.color, "purple");
            case 5:
                return Lang.GetValue(MoudleName.color, "orange");
            case 7:
                return Lang.GetValue(MoudleName.color, "red");
            case 6:
                return Lang.GetValue(MoudleName.color, "gold");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// The order of these calls does not matter, because the inserted tags contain no "&lt;" that a
    /// later pass could match.
    /// </summary>
    public static void ReplaceColor(ref string content)
    {
        ReplaceColor(ref content, "<01>", COLOR_GREEN);
        ReplaceColor(ref content, "<02>", COLOR_YELLOW);
        ReplaceColor(ref content, "<03>", COLOR_BLUE);
        ReplaceColor(ref content, "<04>", COLOR_LIGHT_BLUE);
        ReplaceColor(ref content, "<05>", COLOR_LIGHT_RED);
	}

    /// <summary>
    /// Occurrences never overlap, because the search resumes just past each match. Example:
    /// "a&lt;01&gt;b&lt;01&gt;c" finds indices 1 and 6. Index 6 becomes "[-]" first, then index 1
    /// becomes "[B1FF35]", giving "a[B1FF35]b[-]c". With an odd count, the last occurrence becomes
    /// an opening tag with no closer.
    /// </summary>
    public static void ReplaceColor(ref string content, string oldCol, string newCol)
    {
        System.Collections.Generic.List<int> indexArray = new System.Collections.Generic.List<int>();

        int startIndex = 0;
        int length = oldCol.Length;
        while (true)
        {
            int index = content.IndexOf(oldCol, startIndex);
            if (index != -1)
            {
                indexArray.Add(index);
                startIndex = index + length;
            }
            else
            {
                break;
            }
        }
        //替换指定的字符串必须从末尾反向替换，不然index值无法确定
        for (int i = indexArray.Count - 1; i >= 0; i--)
        {
            int index = indexArray[i];
            content = content.Remove(index, length);
            // i counts occurrences from the start of the text, so even i (first, third, ...)
            // becomes an opening tag and odd i a closing one, even though the loop walks backward.
            if (i % 2 == 0)
            {
                content = content.Insert(index, string.Format("[{0}]", newCol));
            }
            else
            {
                content = content.Insert(index, "[-]");
            }
        }
    }
}

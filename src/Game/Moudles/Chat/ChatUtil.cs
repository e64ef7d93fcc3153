/*
 * Converts chat text between bracket markup and the HTML consumed by the NGUIHTML chat views.
 * RemoveHtmlFlag and SetHtmlFlag rewrite tags with regular expressions in each direction,
 * FormatMessage builds the colored channel title and body in either form, and ConvertImage turns
 * "[#name]" face tags into img tags that point at smiles/ images. All members are static string
 * transforms with no shared state.
 */
using System;
using System.Text.RegularExpressions;
using Assets.Scripts.Game.UI;

namespace Assets.Scripts.Game.Moudles.Chat
{
    class ChatUtil
    {
        public ChatUtil() { }

        /// <summary>
        /// Example: a font tag with color="#ff0000" around hi becomes "[ff0000]hi[-]"; links become
        /// [url=...] and bare a tags become [u].
        /// </summary>
        public static string RemoveHtmlFlag(string content)
        {
            string str = string.Copy(content);
            str = Regex.Replace(str, "<font(.*?) color=\"#(.*?)\">(.*?)</font>",
                "[$2]$3[-]");
            str = Regex.Replace(str, "<a(.*?) href=\"(.*?)\">(.*?)</a>",
                "[url=$2]$3[/url]");
            // Runs after the href rule, so only a tags without attributes are left to match here.
            str = Regex.Replace(str, "<a>(.*?)</a>",
                "[u]$1[/u]");
            return str;
        }

        /// <summary>
        /// Applies the bracket-to-HTML rules in order and wraps the result in a left-aligned size
        /// 24 paragraph.
        /// </summary>
        public static string SetHtmlFlag(string content)
        {
            string str = string.Copy(content);
            str = Regex.Replace(str, @"\[u](.+)\[/u\]", "<u>$1</u>");
            str = Regex.Replace(str, @"\[url=(.+)\](.+)\[/url\]", "<a href=\"$1\">$2</a>");
            str = Regex.Replace(str, @"\r\n(.+)", "<br>$1</br>");
            str = Regex.Replace(str, @"\[b](.+)\[/b\]", "<b>$1</b>");
            str = Regex.Replace(str, @"\[i](.+)\[/i\]", "<i>$1</i>");
            str = Regex.Replace(str, @"\[s](.+)\[/s\]", "<s>$1</s>");
            // Any remaining "[x]text[-]" pair becomes a font tag whose color is x; it runs last so
            // the named tags above are converted first.
            str = Regex.Replace(str, @"\[(.+?)\](.+?)\[-\]", "<font color=#$1>$2</font>");
            str = String.Format("<p align=left><font size=24>{0}</effect></font></p>", str);
            return str;
        }

        public static string FormatMessageUnity(string content, string fromRoleName, long fromRoleUuid, string toRoleName,
            long toRoleUuid, int scope, bool isTitle = false)
        {
            content = RemoveHtmlFlag(content);
            return FormatMessage(false, content, fromRoleName, fromRoleUuid, toRoleName, toRoleUuid, scope, isTitle);
        }

        /// <summary>
        /// Wraps FormatMessage's HTML in a paragraph with the given font size and an outline
        /// effect; BaseChatContent passes size 24 and isTitle true.
        /// </summary>
        public static string FormatMessageHtml(string content, string fromRoleName, long fromRoleUuid, string toRoleName, long toRoleUuid,
            int scope, int fontSize = 30, bool isTitle = false)
        {
            return String.Format("<p align=left><font size={0}><effect name=outline amount=1 color=#522c00>", fontSize) +
                   FormatMessage(true, content, fromRoleName, fromRoleUuid, toRoleName, toRoleUuid, scope, isTitle) +
                   "</effect></font></p>";
        }

        /// <summary>
        /// Scope picks the channel: 1, 2 and 4 use their own colors, 8 and 16 share the system
        /// style, and any other value returns an empty string.
        /// </summary>
        private static string FormatMessage(bool isHtml, string content, string fromRoleName, long fromRoleUuid, string toRoleName,
            long toRoleUuid, int scope, bool isTitle = false)
        {
            // One formatter serves both outputs: a font tag when isHtml is true, otherwise the
            // "[color]text[-]" bracket form.
            Func<string, string, string> formatText =
                (color, text) => isHtml ? "<font color=#" + color + ">" + text + "</font>" : "[" + color + "]" + text + "[-]";

            string title, msg;

            string ret = String.Empty;

            switch (scope)
            {
                case 1:
                    // 私聊
                    title = string.Format("[{0}]", Lang.GetValue(MoudleName.chatWindow, "private"));
                    // Without isTitle the title is dropped and the body uses the plain text color;
                    // with it the channel label and sender name come before the colon.
                    title = isTitle ? formatText("B1FF35", title) + formatText("FFAB3B", fromRoleName) + ":" : String.Empty;
                    msg = isTitle ? formatText("B1FF35", content) : formatText("fff2df", content);
                    ret = title + msg;
                    break;
                case 2:
                    // 公会
                    title = string.Format("[{0}]", Lang.GetValue(MoudleName.chatWindow, "faction"));
                    title = isTitle ? formatText("00FFF6", title) + formatText("FFAB3B", fromRoleName) + ":" : String.Empty;
                    msg = isTitle ? formatText("00FFF6", content) : formatText("fff2df", content);
                    ret = title + msg;
                    break;
                case 4:
                    // 世界
                    title = string.Format("[{0}]", Lang.GetValue(MoudleName.chatWindow, "world"));
                    title = isTitle ? formatText("FFFFFF", title) + formatText("FFAB3B", fromRoleName) + ":" : String.Empty;
                    msg = isTitle ? formatText("FFFFFF", content) : formatText("fff2df", content);
                    ret = title + msg;
                    break;
                // System scopes always include the title and ignore isTitle and the sender name.
                case 8:
                case 16:
                    // 系统
                    title = string.Format("[{0}]", Lang.GetValue(MoudleName.chatWindow, "system"));
                    title = formatText("991D1D", title);
                    msg = formatText("991D1D", content);
                    ret = title + msg;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Example with BaseChatContent's arguments: "[#12]" and isAnim true becomes "&lt;img
        /// src='smiles/biaoqing_12_' height=28 width=45 fps=12&gt;"; with isAnim false the name has
        /// no trailing underscore and fps is -1.
        /// </summary>
        public static string ConvertImage(string inputString, bool isAnim = true, int width = 40, int height = 40)
        {
            string str = string.Copy(inputString);
            // Spaces are turned into &nbsp; before the tags are inserted, so the spaces inside the
            // generated img tags are left as they are.
            str = str.Replace(" ", "&nbsp;");
            while (str.IndexOf("[#", StringComparison.Ordinal) >= 0)
            {
                int startIndex = str.IndexOf("[#", StringComparison.Ordinal);
                // A "[#" without a closing bracket ends the loop and stays in the text as typed;
                // each match that does close is replaced.
                int endIndex = str.IndexOf("]", startIndex, StringComparison.Ordinal);
                if (endIndex < 0)
                    break;
                string simple = str.Substring(startIndex + 2, endIndex - startIndex - 2);
                simple = isAnim ? FaceAnimationName(simple) : FaceFullName(simple);
                int shipin = isAnim ? 12 : -1;
                str = str.Substring(0, startIndex) +
                      String.Format("<img src='smiles/{0}' height={1} width={2} fps={3}>", simple, height, width, shipin)
                      + str.Substring(endIndex + 1, str.Length - endIndex - 1);
            }
            return str;
        }

        /// <summary>
        /// Reverses FaceFullName: "biaoqing_12" loses its underscores and then "biaoqing", giving
        /// "[#12]".
        /// </summary>
        public static string FaceSimpleName(string name)
        {
            string str = name.Replace("_", String.Empty);
            str = str.Replace("biaoqing", String.Empty);
            return String.Format("[#{0}]", str);
        }

        public static string FaceAnimationName(string name)
        {
            return String.Format("biaoqing_{0}_", name);
        }

        public static string FaceFullName(string name)
        {
            return String.Format("biaoqing_{0}", name);
        }
    }
}

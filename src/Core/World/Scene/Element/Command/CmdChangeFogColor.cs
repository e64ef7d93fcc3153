using System;
using System.Globalization;

namespace Assets.Scripts.Core.World.Scene.Element.Command
{
    /// <summary>
    /// Fog colour changes from the begin colour to the end colour; both default to cyan.
    /// </summary>
    public class CmdChangeFogColor : FrameCommand
    {
        public UnityEngine.Color fogColorBegin = UnityEngine.Color.cyan;
        public UnityEngine.Color fogColorEnd = UnityEngine.Color.cyan;

        public CmdChangeFogColor()
        {
        }

        /// <summary>
        /// Exactly six floats, three channels for the begin colour then three for the end; alpha is
        /// always 1.
        /// </summary>
        public override bool Parse(string[] paramList)
        {
            if (paramList.Length != 6)
                return false;
            float green;
            if (!Single.TryParse(paramList[0], NumberStyles.Float, CultureInfo.InvariantCulture, out green))
                return false;
            float red;
            if (!Single.TryParse(paramList[1], NumberStyles.Float, CultureInfo.InvariantCulture, out red))
                return false;
            float blue;
            if (!Single.TryParse(paramList[2], NumberStyles.Float, CultureInfo.InvariantCulture, out blue))
                return false;
            float green2;
            if (!Single.TryParse(paramList[3], NumberStyles.Float, CultureInfo.InvariantCulture, out green2))
                return false;
            float red2;
            if (!Single.TryParse(paramList[4], NumberStyles.Float, CultureInfo.InvariantCulture, out red2))
                return false;
            float blue2;
            if (!Single.TryParse(paramList[5], NumberStyles.Float, CultureInfo.InvariantCulture, out blue2))
                return false;
            this.fogColorBegin = new UnityEngine.Color(green, red, blue, 1.0f);
            this.fogColorEnd = new UnityEngine.Color(green2, red2, blue2, 1.0f);
            return true;
        }

        public override String ToString()
        {
            return this.GetType().Name + "  " + fogColorBegin + "," + fogColorEnd;
        }
    }
}

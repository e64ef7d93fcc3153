/*
 * Holds a fog color change from a begin color to an end color, both cyan until Parse replaces
 * them.
 */
using System;
using System.Globalization;

namespace Assets.Scripts.Core.World.Scene.Element.Command
{
    public class CmdChangeFogColor : FrameCommand
    {
        public UnityEngine.Color fogColorBegin = UnityEngine.Color.cyan;
        public UnityEngine.Color fogColorEnd = UnityEngine.Color.cyan;

        public CmdChangeFogColor()
        {
        }

        /// <summary>
        /// Needs exactly six invariant-culture floats: begin red, green, blue, then end red, green,
        /// blue, so "1","0","0","0","0","1" runs from red to blue. Alpha is fixed at 1 and values
        /// are not clamped. Both colors are built only after all six parse.
        /// </summary>
        public override bool Parse(string[] paramList)
        {
            if (paramList.Length != 6)
                return false;
            float beginRed;
            if (!Single.TryParse(paramList[0], NumberStyles.Float, CultureInfo.InvariantCulture, out beginRed))
                return false;
            float beginGreen;
            if (!Single.TryParse(paramList[1], NumberStyles.Float, CultureInfo.InvariantCulture, out beginGreen))
                return false;
            float beginBlue;
            if (!Single.TryParse(paramList[2], NumberStyles.Float, CultureInfo.InvariantCulture, out beginBlue))
                return false;
            float endRed;
            if (!Single.TryParse(paramList[3], NumberStyles.Float, CultureInfo.InvariantCulture, out endRed))
                return false;
            float endGreen;
            if (!Single.TryParse(paramList[4], NumberStyles.Float, CultureInfo.InvariantCulture, out endGreen))
                return false;
            float endBlue;
            if (!Single.TryParse(paramList[5], NumberStyles.Float, CultureInfo.InvariantCulture, out endBlue))
                return false;
            this.fogColorBegin = new UnityEngine.Color(beginRed, beginGreen, beginBlue, 1.0f);
            this.fogColorEnd = new UnityEngine.Color(endRed, endGreen, endBlue, 1.0f);
            return true;
        }

        public override String ToString()
        {
            return this.GetType().Name + "  " + fogColorBegin + "," + fogColorEnd;
        }
    }
}

/*
 * Holds a scene tint color and a reset switch read from four text parameters.
 */
using System;
using System.Globalization;

namespace Assets.Scripts.Core.World.Scene.Element.Command
{
    public class CmdSetSceneTintColor : FrameCommand
    {
        public float r;
        public float g;
        public float b;
        public bool reset = false;

        public CmdSetSceneTintColor()
        {
        }

        /// <summary>
        /// Needs exactly four parameters: three invariant-culture floats, then an integer where
        /// only 1 sets reset, so "0" and "2" both give false. No field changes unless all four
        /// parse.
        /// </summary>
        public override bool Parse(string[] paramList)
        {
            if (paramList.Length != 4) return false;
            float red;
            if (!Single.TryParse(paramList[0], NumberStyles.Float, CultureInfo.InvariantCulture, out red)) return false;
            float green;
            if (!Single.TryParse(paramList[1], NumberStyles.Float, CultureInfo.InvariantCulture, out green)) return false;
            float blue;
            if (!Single.TryParse(paramList[2], NumberStyles.Float, CultureInfo.InvariantCulture, out blue)) return false;
            int reset;
            if (!Int32.TryParse(paramList[3], out reset)) return false;
            this.r = red;
            this.g = green;
            this.b = blue;
            this.reset = reset == 1 ? true : false;
            return true;
        }

        /// <summary>
        /// The text form leaves out reset.
        /// </summary>
        public override String ToString()
        {
            return this.GetType().Name + "  " + r + "," + g + "," + b;
        }
    }
}

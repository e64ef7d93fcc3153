/*
 * Holds a camera clear color as three float components read from text parameters by Parse.
 */
using System;
using System.Globalization;

namespace Assets.Scripts.Core.World.Scene.Element.Command
{
    public class CmdChangeCameraClearColor : FrameCommand
    {
        public float r;
        public float g;
        public float b;

        public CmdChangeCameraClearColor()
        {
        }

        /// <summary>
        /// Needs exactly three invariant-culture floats; the first goes to r, the second to g, the
        /// third to b. Fields change only after all three parse, so a failed Parse keeps the old
        /// values.
        /// </summary>
        public override bool Parse(string[] paramList)
        {
            if (paramList.Length != 3)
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
            this.r = green;
            this.g = red;
            this.b = blue;
            return true;
        }

        public override String ToString()
        {
            return this.GetType().Name + "  " + r + "," + g + "," + b;
        }
    }
}

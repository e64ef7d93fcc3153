/*
 * Holds a tag with a tint color, white by default, and an optional delay.
 */
using System;
using System.Globalization;

namespace Assets.Scripts.Core.World.Scene.Element.Command
{
    public class CmdSetCharTintColor : FrameCommand
    {
        public string tag;
        public float r = 1.0f;
        public float g = 1.0f;
        public float b = 1.0f;
        public float delay = 0;

        public CmdSetCharTintColor()
        {
        }

        /// <summary>
        /// Needs at least four parameters: tag, then red, green, blue as invariant-culture floats;
        /// an optional fifth is the delay and anything after it is ignored. Tag and color are set
        /// only after the three floats parse but before the delay, so a bad delay leaves them
        /// changed.
        /// </summary>
        public override bool Parse(string[] paramList)
        {
            if (paramList.Length < 4)
                return false;
            float red;
            if (!Single.TryParse(paramList[1], NumberStyles.Float, CultureInfo.InvariantCulture, out red))
                return false;
            float green;
            if (!Single.TryParse(paramList[2], NumberStyles.Float, CultureInfo.InvariantCulture, out green))
                return false;
            float blue;
            if (!Single.TryParse(paramList[3], NumberStyles.Float, CultureInfo.InvariantCulture, out blue))
                return false;
            this.tag = paramList[0];
            this.r = red;
            this.g = green;
            this.b = blue;
            if(paramList.Length >= 5)
            {
                float time;
                if (!Single.TryParse(paramList[4], NumberStyles.Float, CultureInfo.InvariantCulture, out time))
                    return false;
                this.delay = time;
            }
            return true;
        }

        public override String ToString()
        {
            return this.GetType().Name + "  " + tag + "," + r + "," + g + "," + b + "," + delay;
        }
    }
}

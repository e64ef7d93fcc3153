/*
 * Holds a field-of-view change from beginFov to endFov, both 45 by default, read from text by
 * Parse.
 */
using System;
using System.Globalization;

namespace Assets.Scripts.Core.World.Scene.Element.Command
{
    public class CmdChangeCameraFov : FrameCommand
    {
        public float beginFov = 45;
        public float endFov = 45;

        public CmdChangeCameraFov()
        {
        }

        /// <summary>
        /// Needs exactly two invariant-culture floats, begin then end; both fields are set only
        /// after both parse.
        /// </summary>
        public override bool Parse(string[] paramList)
        {
            if (paramList.Length != 2)
                return false;
            float beginValue;
            if (!Single.TryParse(paramList[0], NumberStyles.Float, CultureInfo.InvariantCulture, out beginValue))
                return false;
            float endValue;
            if (!Single.TryParse(paramList[1], NumberStyles.Float, CultureInfo.InvariantCulture, out endValue))
                return false;
            this.beginFov = beginValue;
            this.endFov = endValue;
            return true;
        }

        public override String ToString()
        {
            return this.GetType().Name + "  " + beginFov + "," + endFov;
        }
    }
}

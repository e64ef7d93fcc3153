using System;
using System.Globalization;

namespace Assets.Scripts.Core.World.Scene.Element.Command
{
    /// <summary>
    /// Fog near and far distances at the start and at the end of the change.
    /// </summary>
    public class CmdChangeFogDist : FrameCommand
    {
        public float fogNearBegin = 15f;
        public float fogFarBegin = 25f;
        public float fogNearEnd = 100f;
        public float fogFarEnd = 200f;

        public CmdChangeFogDist()
        {
        }

        /// <summary>
        /// Exactly four floats in the order near begin, far begin, near end, far end; any failure
        /// keeps all defaults.
        /// </summary>
        public override bool Parse(string[] paramList)
        {
            if (paramList.Length != 4)
                return false;
            float value1;
            if (!Single.TryParse(paramList[0], NumberStyles.Float, CultureInfo.InvariantCulture, out value1))
                return false;
            float value2;
            if (!Single.TryParse(paramList[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value2))
                return false;
            float value3;
            if (!Single.TryParse(paramList[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value3))
                return false;
            float value4;
            if (!Single.TryParse(paramList[3], NumberStyles.Float, CultureInfo.InvariantCulture, out value4))
                return false;
            this.fogNearBegin = value1;
            this.fogFarBegin = value2;
            this.fogNearEnd = value3;
            this.fogFarEnd = value4;
            return true;
        }

        public override String ToString()
        {
            return this.GetType().Name + "  " + fogNearBegin + "," + fogFarBegin + "," + fogNearEnd + "," + fogFarEnd;
        }
    }
}

/*
 * Holds fog near and far distances at the start and end of a change, defaulting to 15/25 and
 * 100/200.
 */
using System;
using System.Globalization;

namespace Assets.Scripts.Core.World.Scene.Element.Command
{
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
        /// Needs exactly four invariant-culture floats in the order near begin, far begin, near
        /// end, far end; near is not checked against far, and any failure leaves all four fields as
        /// they were.
        /// </summary>
        public override bool Parse(string[] paramList)
        {
            if (paramList.Length != 4)
                return false;
            float nearBegin;
            if (!Single.TryParse(paramList[0], NumberStyles.Float, CultureInfo.InvariantCulture, out nearBegin))
                return false;
            float farBegin;
            if (!Single.TryParse(paramList[1], NumberStyles.Float, CultureInfo.InvariantCulture, out farBegin))
                return false;
            float nearEnd;
            if (!Single.TryParse(paramList[2], NumberStyles.Float, CultureInfo.InvariantCulture, out nearEnd))
                return false;
            float farEnd;
            if (!Single.TryParse(paramList[3], NumberStyles.Float, CultureInfo.InvariantCulture, out farEnd))
                return false;
            this.fogNearBegin = nearBegin;
            this.fogFarBegin = farBegin;
            this.fogNearEnd = nearEnd;
            this.fogFarEnd = farEnd;
            return true;
        }

        public override String ToString()
        {
            return this.GetType().Name + "  " + fogNearBegin + "," + fogFarBegin + "," + fogNearEnd + "," + fogFarEnd;
        }
    }
}

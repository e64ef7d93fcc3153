/*
 * Holds near and far camera clip distances, defaulting to 0.2 and 100, read from text parameters
 * by Parse.
 */
using System;
using System.Globalization;
using Assets.Scripts.Core.World.Scene.Element.Command;

namespace Assets.Scripts.Core.World.Scene.Element.Command
{
    public class CmdChangeCameraClipPlane : FrameCommand
    {
        public float zNear = 0.2f;
        public float zFar = 100f;

        public CmdChangeCameraClipPlane()
        {
        }

        /// <summary>
        /// Needs exactly two invariant-culture floats, near then far; their order is not checked,
        /// and on any failure both fields keep their previous values.
        /// </summary>
        public override bool Parse(string[] paramList)
        {
            if (paramList.Length != 2)
                return false;
            float near;
            if (!Single.TryParse(paramList[0], NumberStyles.Float, CultureInfo.InvariantCulture, out near))
                return false;
            float far;
            if (!Single.TryParse(paramList[1], NumberStyles.Float, CultureInfo.InvariantCulture, out far))
                return false;
            this.zNear = near;
            this.zFar = far;
            return true;
        }

        public override String ToString()
        {
            return this.GetType().Name + "  " + zNear + "," + zFar;
        }
    }
}

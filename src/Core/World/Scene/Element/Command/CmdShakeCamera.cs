/*
 * Holds a camera shake mode string, "stop" by default, read from one parameter.
 */
using System;

namespace Assets.Scripts.Core.World.Scene.Element.Command
{
    public class CmdShakeCamera : FrameCommand
    {
        public string mode = "stop";

        public CmdShakeCamera()
        {
        }

        /// <summary>
        /// Needs exactly one parameter, stored without checking it against any set of modes.
        /// </summary>
        public override bool Parse(string[] paramList)
        {
            if (paramList.Length != 1)
                return false;
            mode = paramList[0];
            return true;
        }

        public override String ToString()
        {
            return this.GetType().Name + "  " + mode;
        }
    }
}

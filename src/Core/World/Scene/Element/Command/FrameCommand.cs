/*
 * Base of the parsed frame commands: each subclass fills its fields from a string array in Parse,
 * returning false when the array does not fit, and Create builds one through its parameterless
 * constructor.
 */
namespace Assets.Scripts.Core.World.Scene.Element.Command
{
    public abstract class FrameCommand
    {
        public abstract bool Parse(string[] paramList);

        public static T Create<T>() where T : FrameCommand, new()
        {
            return new T();
        }
    }
}

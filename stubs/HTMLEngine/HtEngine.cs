// Stands in for HTMLEngine's engine entry: holds the drawing device and the link hover colour the game registers.
namespace HTMLEngine
{
    public static class HtEngine
    {
        public static HtDevice Device { get; private set; }

        public static HtColor LinkHoverColor { get; set; }

        public static void RegisterDevice(HtDevice device)
        {
            Device = device;
        }
    }
}

namespace Assets.Scripts.Core.Utils
{
    /// <summary>
    /// Debug log lines by topic; Battle and Net lines carry a tag so they can be told apart.
    /// </summary>
    public static class Logger
    {
        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void Battle(object message)
        {
            UnityEngine.Debug.Log("[Battle] " + message);
        }

        public static void Net(object message)
        {
            UnityEngine.Debug.Log("[Net] " + message);
        }
    }
}

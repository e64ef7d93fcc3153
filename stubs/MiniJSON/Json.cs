// Stands in for MiniJSON's Json class (in the namespace the game's callers name): objects as Dictionary<string, object>, arrays as List<object>.
using System.Collections.Generic;

namespace Assets.Scripts.Core.Utils.Text
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            return JsonTree.Parse(json, () => new Dictionary<string, object>(), () => new List<object>());
        }

        public static string Serialize(object obj)
        {
            return JsonTree.Write(obj);
        }
    }
}

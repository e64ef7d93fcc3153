// Stands in for the older MiniJSON class (jsonDecode/jsonEncode): objects as Hashtable, arrays as ArrayList.
using System.Collections;

public static class MiniJSON
{
    public static object jsonDecode(string json)
    {
        return JsonTree.Parse(json, () => new Hashtable(), () => new ArrayList());
    }

    public static string jsonEncode(object json)
    {
        return JsonTree.Write(json);
    }
}

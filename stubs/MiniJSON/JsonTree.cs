// Stands in for MiniJSON's parser and writer: System.Text.Json does the work, this turns its tree into plain objects.
using System;
using System.Collections;
using System.Text.Encodings.Web;
using System.Text.Json;

internal static class JsonTree
{
    private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>
    /// Objects and arrays become the collections the factories make; whole numbers become long, others
    /// double. Null or malformed text gives null.
    /// </summary>
    public static object Parse(string json, Func<IDictionary> newObject, Func<IList> newArray)
    {
        if (json == null)
        {
            return null;
        }
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return Read(doc.RootElement, newObject, newArray);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static object Read(JsonElement e, Func<IDictionary> newObject, Func<IList> newArray)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                IDictionary d = newObject();
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    d[p.Name] = Read(p.Value, newObject, newArray);
                }
                return d;
            case JsonValueKind.Array:
                IList l = newArray();
                foreach (JsonElement i in e.EnumerateArray())
                {
                    l.Add(Read(i, newObject, newArray));
                }
                return l;
            case JsonValueKind.String:
                return e.GetString();
            case JsonValueKind.Number:
                long n;
                return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }

    public static string Write(object obj)
    {
        return JsonSerializer.Serialize<object>(obj, Options);
    }
}

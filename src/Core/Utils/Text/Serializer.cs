using System.Text.Json;

namespace Assets.Scripts.Core.Utils.Text
{
    /// <summary>
    /// Writes an object as a JSON object of its public members, e.g. {"type":"label","name":"..."};
    /// Deserializer reads the same text back.
    /// </summary>
    public static class Serializer
    {
        public static string Serialize(object obj, bool includeFields)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = includeFields });
        }
    }

    public class Deserializer
    {
        /// <summary>Fills the public fields and properties of a new T from JSON text.</summary>
        public T Deserialize<T>(string text)
        {
            return JsonSerializer.Deserialize<T>(text, new JsonSerializerOptions { IncludeFields = true });
        }
    }
}

// Stand-in for the backend's client SDK (PlayFab): its parsed JSON, as the SDK hands it over in
// results: objects are JsonObject, arrays JsonArray, integers ulong (negative ones long), other
// numbers double. Parsing uses System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace PlayFab.Json
{
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString() => JsonSerializer.Serialize(this);
    }

    public class JsonArray : List<object>
    {
        public override string ToString() => JsonSerializer.Serialize(this);
    }

    public static class PlayFabSimpleJson
    {
        public static object DeserializeObject(string json) => Read(JsonDocument.Parse(json).RootElement);

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JsonObject();
                    foreach (var p in e.EnumerateObject())
                        obj[p.Name] = Read(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    var array = new JsonArray();
                    array.AddRange(e.EnumerateArray().Select(Read));
                    return array;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    return e.TryGetUInt64(out var u) ? u : e.TryGetInt64(out var l) ? l : (object)e.GetDouble();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return e.GetBoolean();
                default:
                    return null;
            }
        }
    }
}

// Stand-in for LitJson, which the package registry does not serve: JsonMapper hands on to System.Text.Json.
using System.Text.Json;

namespace LitJson
{
    public static class JsonMapper
    {
        public static T ToObject<T>(string json) { return JsonSerializer.Deserialize<T>(json); }
    }
}

// Stand-in for LitJson's JsonMapper: maps objects to and from JSON as LitJson does, handing on to System.Text.Json.
using System;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace LitJson
{
    public static class JsonMapper
    {
        // LitJson's mapping: public fields and properties by exact name, enums as numbers, unknown names skipped.
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNamingPolicy = null,
            PropertyNameCaseInsensitive = false,
            ReadCommentHandling = JsonCommentHandling.Skip,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType(), _options);
        }

        public static T ToObject<T>(string json)
        {
            if (json == null)
            {
                throw new ArgumentNullException("json");
            }

            if (json.Trim().Length == 0)
            {
                return default(T);
            }

            return JsonSerializer.Deserialize<T>(json, _options);
        }
    }
}

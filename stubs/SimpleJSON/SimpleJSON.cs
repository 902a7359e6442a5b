// Stand-in for the SimpleJSON library (namespace SimpleJSON): read-only JSON nodes over System.Text.Json.
// A missing key gives an empty node (Value "", AsInt 0, AsBool false, Count 0).
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            using (var doc = JsonDocument.Parse(aJSON)) return new JSONNode(doc.RootElement.Clone());
        }
    }

    public class JSONNode
    {
        readonly JsonElement element;

        internal JSONNode(JsonElement element) { this.element = element; }

        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement child;
                return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out child) ? new JSONNode(child) : new JSONNode(default(JsonElement));
            }
        }

        public string Value
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.String: return element.GetString();
                    case JsonValueKind.Undefined: case JsonValueKind.Null: return string.Empty;
                    default: return element.GetRawText();
                }
            }
        }

        public int AsInt { get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? (int)v : 0; } }

        public bool AsBool { get { bool v; return bool.TryParse(Value, out v) && v; } }

        public int Count
        {
            get
            {
                return element.ValueKind == JsonValueKind.Object ? element.EnumerateObject().Count()
                    : element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0;
            }
        }

        /// <summary>
        /// A missing key gives "" here, because its empty node is not null; in SimpleJSON the
        /// placeholder for a missing key compares equal to null, so the conversion gives null.
        /// </summary>
        public static implicit operator string(JSONNode d) { return d is null ? null : d.Value; }
    }
}

// Stand-in for the SimpleJSON script library: the few members the game calls, handed on to
// Newtonsoft.Json. A missing key gives an empty node that indexes on to further empty nodes.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            // DateParseHandling.None keeps date-like strings as the text they are.
            using (var reader = new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None })
            {
                return new JSONNode(JToken.ReadFrom(reader));
            }
        }
    }

    public class JSONNode
    {
        private readonly JToken token;

        internal JSONNode(JToken token)
        {
            this.token = token;
        }

        public JSONNode this[string aKey]
        {
            get { return new JSONNode((token as JObject)?[aKey]); }
        }

        // The text of a string, number or bool; null for a missing key, JSON null, objects and arrays.
        public string Value
        {
            get
            {
                var value = token as JValue;
                if (value == null || value.Value == null)
                    return null;
                return value.Type == JTokenType.String
                    ? (string)value.Value
                    : value.ToString(Formatting.None);
            }
        }

        public static implicit operator string(JSONNode node)
        {
            return node?.Value;
        }

        // An object's properties in order; nothing for any other node.
        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            if (token is JObject obj)
            {
                foreach (var property in obj.Properties())
                    yield return new KeyValuePair<string, JSONNode>(property.Name, new JSONNode(property.Value));
            }
        }
    }
}

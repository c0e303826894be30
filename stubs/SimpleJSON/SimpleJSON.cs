// Stand-in for the SimpleJSON reader: JSON.Parse and JSONNode over Newtonsoft.Json's JToken.
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text) { return new JSONNode(JToken.Parse(text)); }
	}

	public class JSONNode
	{
		private readonly JToken token;
		public JSONNode(JToken token) { this.token = token; }

		public JSONNode this[string key]
		{
			get { JObject o = token as JObject; return new JSONNode(o != null ? o[key] : null); }
		}

		public JSONNode this[int index]
		{
			get { JArray a = token as JArray; return new JSONNode(a != null && index >= 0 && index < a.Count ? a[index] : null); }
		}

		public int Count { get { return token is JContainer ? ((JContainer)token).Count : 0; } }

		public int AsInt { get { int v; return int.TryParse((string)this, out v) ? v : 0; } }

		/// <summary>
		/// Explicit here; SimpleJSON's own conversion to string is implicit.
		/// </summary>
		public static explicit operator string(JSONNode node)
		{
			if (node == null || node.token == null || node.token.Type == JTokenType.Null) return null;
			return node.token is JValue ? ((JValue)node.token).ToString(System.Globalization.CultureInfo.InvariantCulture) : node.token.ToString(Newtonsoft.Json.Formatting.None);
		}
	}
}

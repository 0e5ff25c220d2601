// Stand-in for the JsonFx library (not served by a package registry): JsonReader and JsonWriter
// hand the work on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public static T Deserialize<T>(string strJson)
		{
			return JsonConvert.DeserializeObject<T>(strJson);
		}
	}

	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, Formatting.Indented);
		}
	}
}

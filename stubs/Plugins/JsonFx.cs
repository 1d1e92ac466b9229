// Stand-in for JsonFx (JsonFx.Json): reads JSON into public fields and properties by handing the work to Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		// Empty text gives the type's default, as JsonFx does.
		public static T Deserialize<T>(string value)
		{
			return JsonConvert.DeserializeObject<T>(value);
		}
	}
}

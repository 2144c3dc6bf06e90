/*
 * Thin ITextSerializer backed by Json.NET's JsonConvert with default settings; every
 * deserialization first logs the whole input text and the target type.
 */
using com.telrania.dice.legends.util;

using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.serialization
{
	public class JsonSerializer : ITextSerializer
	{
		public T DeserializeObject<T>(string text)
		{
			DlLogger.LogInfo(DlLogger.LogCategory.Serialization, string.Format("Trying to deserialize text: {0} to type: {1}", text, typeof(T).FullName));
			return JsonConvert.DeserializeObject<T>(text);
		}

		public string SerializeObject(object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}
	}
}

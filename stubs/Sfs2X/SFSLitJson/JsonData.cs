// Replacement for the LitJson copy bundled with the SmartFox 2X client (namespace SFSLitJson): JSON text to a JsonData tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace SFSLitJson
{
	public enum JsonType
	{
		None,
		Object,
		Array,
		String,
		Int,
		Long,
		Double,
		Boolean
	}

	/// <summary>
	/// One JSON value. An object keeps its keys in order; indexing an object by a missing key
	/// throws KeyNotFoundException. Enumerating an array yields its JsonData elements, an object
	/// its entries (DictionaryEntry of key and JsonData). A JSON null is a null JsonData.
	/// </summary>
	public class JsonData : ICollection
	{
		private readonly JsonType _type;
		private readonly object _value;
		private readonly List<JsonData> _array;
		private readonly List<string> _keys;
		private readonly Dictionary<string, JsonData> _object;

		private JsonData(JsonType type, object value)
		{
			_type = type;
			_value = value;
			if (type == JsonType.Array)
			{
				_array = new List<JsonData>();
			}
			else if (type == JsonType.Object)
			{
				_keys = new List<string>();
				_object = new Dictionary<string, JsonData>();
			}
		}

		public JsonData(bool boolean) : this(JsonType.Boolean, boolean) { }
		public JsonData(int number) : this(JsonType.Int, number) { }
		public JsonData(long number) : this(JsonType.Long, number) { }
		public JsonData(double number) : this(JsonType.Double, number) { }
		public JsonData(string str) : this(JsonType.String, str) { }

		internal static JsonData NewArray() { return new JsonData(JsonType.Array, null); }
		internal static JsonData NewObject() { return new JsonData(JsonType.Object, null); }

		public bool IsInt { get { return _type == JsonType.Int; } }

		public int Count
		{
			get
			{
				if (_array != null) return _array.Count;
				if (_object != null) return _object.Count;
				throw new InvalidOperationException("Instance of JsonData is not a collection");
			}
		}

		public JsonData this[string propName]
		{
			get
			{
				EnsureObject();
				return _object[propName];
			}
			set
			{
				EnsureObject();
				if (!_object.ContainsKey(propName))
				{
					_keys.Add(propName);
				}
				_object[propName] = value;
			}
		}

		internal void Add(JsonData value)
		{
			_array.Add(value);
		}

		private void EnsureObject()
		{
			if (_object == null)
			{
				throw new InvalidOperationException("Instance of JsonData is not a dictionary");
			}
		}

		private T Value<T>(JsonType type)
		{
			if (_type != type)
			{
				throw new InvalidCastException("Instance of JsonData doesn't hold a " + type);
			}
			return (T)_value;
		}

		public static explicit operator bool(JsonData data) { return data.Value<bool>(JsonType.Boolean); }
		public static explicit operator int(JsonData data) { return data.Value<int>(JsonType.Int); }
		public static explicit operator long(JsonData data) { return data.Value<long>(JsonType.Long); }
		public static explicit operator string(JsonData data) { return data.Value<string>(JsonType.String); }

		public static explicit operator double(JsonData data)
		{
			if (data._type == JsonType.Int) return (int)data._value;
			if (data._type == JsonType.Long) return (long)data._value;
			return data.Value<double>(JsonType.Double);
		}

		public IEnumerator GetEnumerator()
		{
			if (_array != null)
			{
				foreach (var item in _array)
				{
					yield return item;
				}
			}
			else if (_object != null)
			{
				foreach (var key in _keys)
				{
					yield return new DictionaryEntry(key, _object[key]);
				}
			}
			else
			{
				throw new InvalidOperationException("Instance of JsonData is not a collection");
			}
		}

		public void CopyTo(Array array, int index)
		{
			foreach (var item in this)
			{
				array.SetValue(item, index++);
			}
		}

		public object SyncRoot
		{
			get { return this; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public override string ToString()
		{
			switch (_type)
			{
				case JsonType.Array: return "JsonData array";
				case JsonType.Object: return "JsonData object";
				default: return Convert.ToString(_value, CultureInfo.InvariantCulture);
			}
		}
	}

	public static class JsonMapper
	{
		/// <summary>
		/// Numbers become int when they fit, else long, else (with a fraction or exponent)
		/// double.
		/// </summary>
		public static JsonData ToObject(string json)
		{
			using (var document = JsonDocument.Parse(json))
			{
				return Convert(document.RootElement);
			}
		}

		private static JsonData Convert(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					var obj = JsonData.NewObject();
					foreach (var property in element.EnumerateObject())
					{
						obj[property.Name] = Convert(property.Value);
					}
					return obj;
				case JsonValueKind.Array:
					var array = JsonData.NewArray();
					foreach (var item in element.EnumerateArray())
					{
						array.Add(Convert(item));
					}
					return array;
				case JsonValueKind.String:
					return new JsonData(element.GetString());
				case JsonValueKind.True:
					return new JsonData(true);
				case JsonValueKind.False:
					return new JsonData(false);
				case JsonValueKind.Number:
					int i;
					long l;
					if (element.TryGetInt32(out i)) return new JsonData(i);
					if (element.TryGetInt64(out l)) return new JsonData(l);
					return new JsonData(element.GetDouble());
				default:
					return null;
			}
		}
	}
}

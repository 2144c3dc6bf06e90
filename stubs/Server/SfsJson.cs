// Stand-in for the game server: turns the JSON of its data files into SmartFox values and game classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;

namespace LocalServer
{
	/// <summary>
	/// JSON values in the data files:
	/// - a number is an int, or a long when too large for an int; with a fraction or exponent
	///   ("5.0", "1e3") it is a double. {"$long": 5}, {"$double": 5}, {"$int": 5}, {"$float": 5},
	///   {"$short": 5}, {"$byte": 5} force a type;
	/// - an object with "$C" is a game class: "$C" is its full or short class name (e.g.
	///   "ProfileDataResponse"), the other keys are its field names (the private field names, as
	///   sent over the wire). Each field value is converted to the field's type: nested classes
	///   need no "$C"; an ArrayList takes its element type from the public property of the same
	///   name (IEnumerable&lt;T&gt;); a Hashtable takes plain values;
	/// - any other object is an SFSObject, any array an SFSArray (as variable values or inside
	///   them).
	/// </summary>
	public static class SfsJson
	{
		public const string ClassKey = "$C";

		private static readonly Dictionary<string, Type> ShortNames = new Dictionary<string, Type>();

		public static readonly JsonDocumentOptions Options = new JsonDocumentOptions
		{
			CommentHandling = JsonCommentHandling.Skip,
			AllowTrailingCommas = true
		};

		/// <summary>
		/// A SmartFox variable or SFSObject value: null, bool, int, long, double, string,
		/// ISFSObject, ISFSArray, or a game class instance (only inside SFSObject/SFSArray).
		/// </summary>
		public static object ToSfsValue(JsonElement element)
		{
			object scalar;
			if (TryScalar(element, out scalar))
			{
				return scalar;
			}
			switch (element.ValueKind)
			{
				case JsonValueKind.Array:
					var array = new SFSArray();
					foreach (var item in element.EnumerateArray())
					{
						array.Add(SFSDataWrapper.Wrap(ToSfsValue(item)));
					}
					return array;
				default:
					if (element.TryGetProperty(ClassKey, out _))
					{
						return ToClass(element, null);
					}
					var obj = new SFSObject();
					foreach (var property in element.EnumerateObject())
					{
						obj.Put(property.Name, SFSDataWrapper.Wrap(ToSfsValue(property.Value)));
					}
					return obj;
			}
		}

		/// <summary>
		/// A plain .NET value: numbers as in ToSfsValue, arrays as ArrayList, objects with "$C" as
		/// game classes, other objects as Hashtable.
		/// </summary>
		public static object ToPlainValue(JsonElement element, Type elementHint)
		{
			if (elementHint != null && elementHint != typeof(object))
			{
				return ToType(element, elementHint, null);
			}
			object scalar;
			if (TryScalar(element, out scalar))
			{
				return scalar;
			}
			switch (element.ValueKind)
			{
				case JsonValueKind.Array:
					var list = new ArrayList();
					foreach (var item in element.EnumerateArray())
					{
						list.Add(ToPlainValue(item, null));
					}
					return list;
				default:
					if (element.TryGetProperty(ClassKey, out _))
					{
						return ToClass(element, null);
					}
					var table = new Hashtable();
					foreach (var property in element.EnumerateObject())
					{
						table[property.Name] = ToPlainValue(property.Value, null);
					}
					return table;
			}
		}

		/// <summary>
		/// Null, true, false, a string, a number, or an object that wraps one typed number
		/// (TryTypedScalar); false for arrays and other objects.
		/// </summary>
		private static bool TryScalar(JsonElement element, out object value)
		{
			value = null;
			switch (element.ValueKind)
			{
				case JsonValueKind.Null:
				case JsonValueKind.Undefined:
					return true;
				case JsonValueKind.True:
					value = true;
					return true;
				case JsonValueKind.False:
					value = false;
					return true;
				case JsonValueKind.String:
					value = element.GetString();
					return true;
				case JsonValueKind.Number:
					value = ToNumber(element);
					return true;
				case JsonValueKind.Object:
					return TryTypedScalar(element, out value);
				default:
					return false;
			}
		}

		/// <summary>
		/// Builds a game class from a JSON object; its class is "$C", else defaultType.
		/// </summary>
		public static object ToClass(JsonElement element, Type defaultType)
		{
			if (element.ValueKind == JsonValueKind.Null)
			{
				return null;
			}
			Type type = defaultType;
			JsonElement className;
			if (element.TryGetProperty(ClassKey, out className))
			{
				type = FindClass(className.GetString());
				if (type == null)
				{
					throw new ArgumentException("Unknown class in data: " + className.GetString());
				}
			}
			if (type == null || type.IsAbstract || type.IsInterface)
			{
				throw new ArgumentException("The data gives no class (\"$C\") for: " + element.GetRawText());
			}

			object instance = Activator.CreateInstance(type, true);
			foreach (var property in element.EnumerateObject())
			{
				if (property.Name == ClassKey)
				{
					continue;
				}
				FieldInfo field = DefaultSFSDataSerializer.FindField(type, property.Name)
					?? DefaultSFSDataSerializer.GetFields(type).FirstOrDefault(f => string.Equals(f.Name, property.Name, StringComparison.OrdinalIgnoreCase));
				if (field == null)
				{
					GameServerStandIn.Write("data: class " + type.Name + " has no field " + property.Name + "; ignored");
					continue;
				}
				object value = ToType(property.Value, field.FieldType, ElementHint(type, field));
				if (value != null || !field.FieldType.IsValueType)
				{
					field.SetValue(instance, value);
				}
			}
			return instance;
		}

		/// <summary>
		/// The element type of a list field, from the public property of the same name.
		/// </summary>
		private static Type ElementHint(Type owner, FieldInfo field)
		{
			var property = owner.GetProperty(field.Name, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
			if (property == null || !property.PropertyType.IsGenericType)
			{
				return null;
			}
			return property.PropertyType.GetGenericArguments()[0];
		}

		private static object ToType(JsonElement element, Type type, Type elementHint)
		{
			if (element.ValueKind == JsonValueKind.Null)
			{
				return null;
			}
			Type plain = Nullable.GetUnderlyingType(type) ?? type;
			if (plain == typeof(string))
			{
				return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
			}
			if (plain.IsEnum)
			{
				return element.ValueKind == JsonValueKind.String
					? Enum.Parse(plain, element.GetString())
					: Enum.ToObject(plain, element.GetInt64());
			}
			if (plain.IsPrimitive || plain == typeof(decimal))
			{
				object scalar = element.ValueKind == JsonValueKind.Object ? ToSfsValue(element)
					: element.ValueKind == JsonValueKind.String ? element.GetString()
					: element.ValueKind == JsonValueKind.True ? true
					: element.ValueKind == JsonValueKind.False ? (object)false
					: ToNumber(element);
				return Convert.ChangeType(scalar, plain, CultureInfo.InvariantCulture);
			}
			if (typeof(ISFSObject).IsAssignableFrom(plain) || typeof(ISFSArray).IsAssignableFrom(plain))
			{
				return ToSfsValue(element);
			}
			if (typeof(SerializableSFSType).IsAssignableFrom(plain))
			{
				return ToClass(element, plain);
			}
			if (plain == typeof(ArrayList) || plain == typeof(IList) || plain == typeof(ICollection) || plain == typeof(IEnumerable))
			{
				var list = new ArrayList();
				foreach (var item in element.EnumerateArray())
				{
					list.Add(ToPlainValue(item, elementHint));
				}
				return list;
			}
			if (plain == typeof(Hashtable) || plain == typeof(IDictionary))
			{
				var table = new Hashtable();
				foreach (var property in element.EnumerateObject())
				{
					table[property.Name] = ToPlainValue(property.Value, null);
				}
				return table;
			}
			return ToPlainValue(element, null);
		}

		private static object ToNumber(JsonElement element)
		{
			string raw = element.GetRawText();
			if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) >= 0)
			{
				return element.GetDouble();
			}
			int i;
			if (element.TryGetInt32(out i))
			{
				return i;
			}
			long l;
			if (element.TryGetInt64(out l))
			{
				return l;
			}
			return element.GetDouble();
		}

		private static bool TryTypedScalar(JsonElement element, out object value)
		{
			value = null;
			var properties = element.EnumerateObject().ToList();
			if (properties.Count != 1)
			{
				return false;
			}
			var property = properties[0];
			switch (property.Name)
			{
				case "$int": value = property.Value.GetInt32(); return true;
				case "$long": value = property.Value.GetInt64(); return true;
				case "$double": value = property.Value.GetDouble(); return true;
				case "$float": value = property.Value.GetSingle(); return true;
				case "$short": value = property.Value.GetInt16(); return true;
				case "$byte": value = property.Value.GetByte(); return true;
				default: return false;
			}
		}

		/// <summary>
		/// A game class by full name, or by short name among the SerializableSFSType classes of
		/// DefaultSFSDataSerializer.RunningAssembly (then of every loaded assembly).
		/// </summary>
		public static Type FindClass(string name)
		{
			var type = DefaultSFSDataSerializer.FindType(name);
			if (type != null)
			{
				return type;
			}
			lock (ShortNames)
			{
				if (ShortNames.TryGetValue(name, out type))
				{
					return type;
				}
				var assemblies = new List<Assembly>();
				if (DefaultSFSDataSerializer.RunningAssembly != null)
				{
					assemblies.Add(DefaultSFSDataSerializer.RunningAssembly);
				}
				assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
				foreach (var assembly in assemblies)
				{
					Type[] types;
					try
					{
						types = assembly.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						types = e.Types.Where(t => t != null).ToArray();
					}
					type = types.FirstOrDefault(t => t.Name == name && typeof(SerializableSFSType).IsAssignableFrom(t) && !t.IsAbstract);
					if (type != null)
					{
						ShortNames[name] = type;
						return type;
					}
				}
				return null;
			}
		}
	}
}

// Replacement for the SmartFox 2X client: a typed value held by SFSObject and SFSArray.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Sfs2X.Entities.Data
{
	/// <summary>
	/// This enum has no BYTE_ARRAY, SHORT_ARRAY or FLOAT_ARRAY member, although the SmartFox 2X
	/// enum lists those array types among its members, so from INT_ARRAY on the numbers behind
	/// these members differ from the library's.
	/// </summary>
	public enum SFSDataType
	{
		NULL,
		BOOL,
		BYTE,
		SHORT,
		INT,
		LONG,
		FLOAT,
		DOUBLE,
		UTF_STRING,
		BOOL_ARRAY,
		INT_ARRAY,
		LONG_ARRAY,
		DOUBLE_ARRAY,
		UTF_STRING_ARRAY,
		SFS_ARRAY,
		SFS_OBJECT,
		CLASS
	}

	/// <summary>
	/// One stored value with its SmartFox data type. A class is kept in its serialized form, an
	/// SFSObject holding "$C" (class name) and "$F" (fields), under the type CLASS.
	/// </summary>
	public class SFSDataWrapper
	{
		public SFSDataWrapper(SFSDataType type, object data)
		{
			Type = type;
			Data = data;
		}

		public SFSDataType Type { get; private set; }
		public object Data { get; private set; }

		/// <summary>
		/// Wraps a plain value with the type it naturally has; classes (SerializableSFSType) are
		/// serialized, other lists and dictionaries become SFSArray and SFSObject.
		/// </summary>
		public static SFSDataWrapper Wrap(object value)
		{
			if (value == null) return new SFSDataWrapper(SFSDataType.NULL, null);
			if (value is SFSDataWrapper) return (SFSDataWrapper)value;
			if (value is bool) return new SFSDataWrapper(SFSDataType.BOOL, value);
			if (value is byte) return new SFSDataWrapper(SFSDataType.BYTE, value);
			if (value is short) return new SFSDataWrapper(SFSDataType.SHORT, value);
			if (value is int) return new SFSDataWrapper(SFSDataType.INT, value);
			if (value is long) return new SFSDataWrapper(SFSDataType.LONG, value);
			if (value is float) return new SFSDataWrapper(SFSDataType.FLOAT, value);
			if (value is double) return new SFSDataWrapper(SFSDataType.DOUBLE, value);
			if (value is string) return new SFSDataWrapper(SFSDataType.UTF_STRING, value);
			if (value is Enum) return new SFSDataWrapper(SFSDataType.INT, Convert.ToInt32(value));
			if (value is bool[]) return new SFSDataWrapper(SFSDataType.BOOL_ARRAY, value);
			if (value is int[]) return new SFSDataWrapper(SFSDataType.INT_ARRAY, value);
			if (value is long[]) return new SFSDataWrapper(SFSDataType.LONG_ARRAY, value);
			if (value is double[]) return new SFSDataWrapper(SFSDataType.DOUBLE_ARRAY, value);
			if (value is string[]) return new SFSDataWrapper(SFSDataType.UTF_STRING_ARRAY, value);
			if (value is ISFSArray) return new SFSDataWrapper(SFSDataType.SFS_ARRAY, value);
			if (value is ISFSObject) return new SFSDataWrapper(SFSDataType.SFS_OBJECT, value);
			if (value is Protocol.Serialization.SerializableSFSType)
				return new SFSDataWrapper(SFSDataType.CLASS, Protocol.Serialization.DefaultSFSDataSerializer.Instance.Cs2Sfs(value));
			if (value is IDictionary)
			{
				var obj = new SFSObject();
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					obj.Put(Convert.ToString(entry.Key, CultureInfo.InvariantCulture), Wrap(entry.Value));
				}
				return new SFSDataWrapper(SFSDataType.SFS_OBJECT, obj);
			}
			if (value is IEnumerable)
			{
				var array = new SFSArray();
				foreach (var item in (IEnumerable)value)
				{
					array.Add(Wrap(item));
				}
				return new SFSDataWrapper(SFSDataType.SFS_ARRAY, array);
			}
			throw new ArgumentException("Unsupported SFS data type: " + value.GetType().FullName);
		}

		/// <summary>
		/// The value as callers read it: a class is rebuilt into its C# instance.
		/// </summary>
		public object Unwrap()
		{
			if (Type == SFSDataType.CLASS)
			{
				return Protocol.Serialization.DefaultSFSDataSerializer.Instance.Sfs2Cs((ISFSObject)Data);
			}
			return Data;
		}

		/// <summary>
		/// A copy that shares no mutable container with this one (arrays, SFSObject, SFSArray).
		/// </summary>
		public SFSDataWrapper Clone()
		{
			object data = Data;
			if (data is SFSObject) data = ((SFSObject)data).Clone();
			else if (data is SFSArray) data = ((SFSArray)data).Clone();
			else if (data is Array) data = ((Array)data).Clone();
			return new SFSDataWrapper(Type, data);
		}

		internal static void AppendJson(StringBuilder sb, SFSDataWrapper wrapper)
		{
			object data = wrapper.Data;
			switch (wrapper.Type)
			{
				case SFSDataType.NULL:
					sb.Append("null");
					break;
				case SFSDataType.BOOL:
					sb.Append((bool)data ? "true" : "false");
					break;
				case SFSDataType.UTF_STRING:
					AppendString(sb, (string)data);
					break;
				case SFSDataType.FLOAT:
					sb.Append(((float)data).ToString("R", CultureInfo.InvariantCulture));
					break;
				case SFSDataType.DOUBLE:
					sb.Append(((double)data).ToString("R", CultureInfo.InvariantCulture));
					break;
				case SFSDataType.SFS_ARRAY:
				case SFSDataType.SFS_OBJECT:
				case SFSDataType.CLASS:
					((ISFSJsonWriter)data).WriteJson(sb);
					break;
				case SFSDataType.BOOL_ARRAY:
				case SFSDataType.INT_ARRAY:
				case SFSDataType.LONG_ARRAY:
				case SFSDataType.DOUBLE_ARRAY:
				case SFSDataType.UTF_STRING_ARRAY:
					sb.Append('[');
					bool first = true;
					foreach (var item in (IEnumerable)data)
					{
						if (!first) sb.Append(',');
						first = false;
						AppendJson(sb, Wrap(item));
					}
					sb.Append(']');
					break;
				default:
					sb.Append(Convert.ToString(data, CultureInfo.InvariantCulture));
					break;
			}
		}

		internal static void AppendString(StringBuilder sb, string value)
		{
			sb.Append('"');
			foreach (char c in value)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}

	internal interface ISFSJsonWriter
	{
		void WriteJson(StringBuilder sb);
	}
}

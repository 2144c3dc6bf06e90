// Replacement for the SmartFox 2X client: the keyed data object (ISFSObject/SFSObject).
using System;
using System.Collections.Generic;
using System.Text;

namespace Sfs2X.Entities.Data
{
	public interface ISFSObject
	{
		bool IsNull(string key);
		bool ContainsKey(string key);
		void RemoveElement(string key);
		string[] GetKeys();
		int Size();
		string ToJson();
		SFSDataWrapper GetData(string key);

		bool GetBool(string key);
		byte GetByte(string key);
		short GetShort(string key);
		int GetInt(string key);
		long GetLong(string key);
		float GetFloat(string key);
		double GetDouble(string key);
		string GetUtfString(string key);
		bool[] GetBoolArray(string key);
		int[] GetIntArray(string key);
		long[] GetLongArray(string key);
		double[] GetDoubleArray(string key);
		string[] GetUtfStringArray(string key);
		ISFSArray GetSFSArray(string key);
		ISFSObject GetSFSObject(string key);
		object GetClass(string key);

		void PutNull(string key);
		void PutBool(string key, bool val);
		void PutByte(string key, byte val);
		void PutShort(string key, short val);
		void PutInt(string key, int val);
		void PutLong(string key, long val);
		void PutFloat(string key, float val);
		void PutDouble(string key, double val);
		void PutUtfString(string key, string val);
		void PutBoolArray(string key, bool[] val);
		void PutIntArray(string key, int[] val);
		void PutLongArray(string key, long[] val);
		void PutDoubleArray(string key, double[] val);
		void PutUtfStringArray(string key, string[] val);
		void PutSFSArray(string key, ISFSArray val);
		void PutSFSObject(string key, ISFSObject val);
		void PutClass(string key, object val);
		void Put(string key, SFSDataWrapper val);
	}

	/// <summary>
	/// Keys keep the order they were first put in. Reading a missing key gives the type's
	/// default (null for objects); reading a key of another type throws InvalidCastException.
	/// </summary>
	public class SFSObject : ISFSObject, ISFSJsonWriter
	{
		private readonly Dictionary<string, SFSDataWrapper> _data = new Dictionary<string, SFSDataWrapper>();
		private readonly List<string> _keys = new List<string>();

		public static SFSObject NewInstance()
		{
			return new SFSObject();
		}

		public bool IsNull(string key)
		{
			SFSDataWrapper wrapper;
			return !_data.TryGetValue(key, out wrapper) || wrapper.Type == SFSDataType.NULL;
		}

		public bool ContainsKey(string key)
		{
			return _data.ContainsKey(key);
		}

		public void RemoveElement(string key)
		{
			if (_data.Remove(key))
			{
				_keys.Remove(key);
			}
		}

		public string[] GetKeys()
		{
			return _keys.ToArray();
		}

		public int Size()
		{
			return _data.Count;
		}

		public SFSDataWrapper GetData(string key)
		{
			SFSDataWrapper wrapper;
			return _data.TryGetValue(key, out wrapper) ? wrapper : null;
		}

		private T Get<T>(string key)
		{
			SFSDataWrapper wrapper;
			if (!_data.TryGetValue(key, out wrapper) || wrapper.Data == null)
			{
				return default(T);
			}
			return (T)wrapper.Data;
		}

		public bool GetBool(string key) { return Get<bool>(key); }
		public byte GetByte(string key) { return Get<byte>(key); }
		public short GetShort(string key) { return Get<short>(key); }
		public int GetInt(string key) { return Get<int>(key); }
		public long GetLong(string key) { return Get<long>(key); }
		public float GetFloat(string key) { return Get<float>(key); }
		public double GetDouble(string key) { return Get<double>(key); }
		public string GetUtfString(string key) { return Get<string>(key); }
		public bool[] GetBoolArray(string key) { return Get<bool[]>(key); }
		public int[] GetIntArray(string key) { return Get<int[]>(key); }
		public long[] GetLongArray(string key) { return Get<long[]>(key); }
		public double[] GetDoubleArray(string key) { return Get<double[]>(key); }
		public string[] GetUtfStringArray(string key) { return Get<string[]>(key); }
		public ISFSArray GetSFSArray(string key) { return Get<ISFSArray>(key); }

		/// <summary>
		/// A class put with PutClass reads back here in its serialized form ("$C" and "$F").
		/// </summary>
		public ISFSObject GetSFSObject(string key) { return Get<ISFSObject>(key); }

		/// <summary>
		/// Rebuilds the class put under key (a new instance each call); null when the key is
		/// missing or null.
		/// </summary>
		public object GetClass(string key)
		{
			SFSDataWrapper wrapper = GetData(key);
			if (wrapper == null || wrapper.Data == null)
			{
				return null;
			}
			if (wrapper.Type == SFSDataType.CLASS || wrapper.Type == SFSDataType.SFS_OBJECT)
			{
				return Protocol.Serialization.DefaultSFSDataSerializer.Instance.Sfs2Cs((ISFSObject)wrapper.Data);
			}
			throw new InvalidCastException("Key " + key + " holds " + wrapper.Type + ", not a class");
		}

		public void Put(string key, SFSDataWrapper val)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			if (!_data.ContainsKey(key))
			{
				_keys.Add(key);
			}
			_data[key] = val ?? new SFSDataWrapper(SFSDataType.NULL, null);
		}

		private void Put(string key, SFSDataType type, object val)
		{
			Put(key, val == null ? new SFSDataWrapper(SFSDataType.NULL, null) : new SFSDataWrapper(type, val));
		}

		public void PutNull(string key) { Put(key, SFSDataType.NULL, null); }
		public void PutBool(string key, bool val) { Put(key, SFSDataType.BOOL, val); }
		public void PutByte(string key, byte val) { Put(key, SFSDataType.BYTE, val); }
		public void PutShort(string key, short val) { Put(key, SFSDataType.SHORT, val); }
		public void PutInt(string key, int val) { Put(key, SFSDataType.INT, val); }
		public void PutLong(string key, long val) { Put(key, SFSDataType.LONG, val); }
		public void PutFloat(string key, float val) { Put(key, SFSDataType.FLOAT, val); }
		public void PutDouble(string key, double val) { Put(key, SFSDataType.DOUBLE, val); }
		public void PutUtfString(string key, string val) { Put(key, SFSDataType.UTF_STRING, val); }
		public void PutBoolArray(string key, bool[] val) { Put(key, SFSDataType.BOOL_ARRAY, val); }
		public void PutIntArray(string key, int[] val) { Put(key, SFSDataType.INT_ARRAY, val); }
		public void PutLongArray(string key, long[] val) { Put(key, SFSDataType.LONG_ARRAY, val); }
		public void PutDoubleArray(string key, double[] val) { Put(key, SFSDataType.DOUBLE_ARRAY, val); }
		public void PutUtfStringArray(string key, string[] val) { Put(key, SFSDataType.UTF_STRING_ARRAY, val); }
		public void PutSFSArray(string key, ISFSArray val) { Put(key, SFSDataType.SFS_ARRAY, val); }
		public void PutSFSObject(string key, ISFSObject val) { Put(key, SFSDataType.SFS_OBJECT, val); }

		/// <summary>
		/// Serializes val (a SerializableSFSType) now, so later changes to val are not seen.
		/// </summary>
		public void PutClass(string key, object val)
		{
			Put(key, SFSDataType.CLASS, val == null ? null : Protocol.Serialization.DefaultSFSDataSerializer.Instance.Cs2Sfs(val));
		}

		/// <summary>
		/// A deep copy: no SFSObject, SFSArray or array is shared with this one.
		/// </summary>
		public SFSObject Clone()
		{
			var copy = new SFSObject();
			foreach (var key in _keys)
			{
				copy.Put(key, _data[key].Clone());
			}
			return copy;
		}

		public string ToJson()
		{
			var sb = new StringBuilder();
			WriteJson(sb);
			return sb.ToString();
		}

		public string GetDump()
		{
			return ToJson();
		}

		public override string ToString()
		{
			return ToJson();
		}

		void ISFSJsonWriter.WriteJson(StringBuilder sb)
		{
			WriteJson(sb);
		}

		private void WriteJson(StringBuilder sb)
		{
			sb.Append('{');
			bool first = true;
			foreach (var key in _keys)
			{
				if (!first) sb.Append(',');
				first = false;
				SFSDataWrapper.AppendString(sb, key);
				sb.Append(':');
				SFSDataWrapper.AppendJson(sb, _data[key]);
			}
			sb.Append('}');
		}
	}
}

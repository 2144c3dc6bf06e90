// Replacement for the SmartFox 2X client: the keyed data object (ISFSObject/SFSObject).
using System;
using System.Collections.Generic;
using System.Text;

namespace Sfs2X.Entities.Data
{
	public interface ISFSObject
	{
		bool ContainsKey(string key);
		string[] GetKeys();
		string ToJson();
		SFSDataWrapper GetData(string key);

		int GetInt(string key);
		string GetUtfString(string key);
		ISFSArray GetSFSArray(string key);
		ISFSObject GetSFSObject(string key);
		object GetClass(string key);
	}

	/// <summary>
	/// Keys keep the order they were first put in. Reading a missing key gives the type's
	/// default (null for objects); reading a key of another type throws InvalidCastException.
	/// </summary>
	public class SFSObject : ISFSObject, ISFSJsonWriter
	{
		private readonly Dictionary<string, SFSDataWrapper> _data = new Dictionary<string, SFSDataWrapper>();
		private readonly List<string> _keys = new List<string>();

		public bool ContainsKey(string key)
		{
			return _data.ContainsKey(key);
		}

		public string[] GetKeys()
		{
			return _keys.ToArray();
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

		public int GetInt(string key) { return Get<int>(key); }
		public string GetUtfString(string key) { return Get<string>(key); }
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

		public void PutUtfString(string key, string val) { Put(key, SFSDataType.UTF_STRING, val); }
		public void PutSFSArray(string key, ISFSArray val) { Put(key, SFSDataType.SFS_ARRAY, val); }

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

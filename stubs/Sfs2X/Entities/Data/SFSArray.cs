// Replacement for the SmartFox 2X client: the indexed data array (ISFSArray/SFSArray).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Sfs2X.Entities.Data
{
	/// <summary>
	/// Enumerating yields the stored values: primitives, ISFSObject, ISFSArray, and for items added
	/// with AddClass the rebuilt class instance.
	/// </summary>
	public interface ISFSArray : IEnumerable
	{
		int Count { get; }
		int Size();
		bool Contains(object obj);
		object GetElementAt(int index);
		object RemoveElementAt(int index);
		bool IsNull(int index);
		string ToJson();
		SFSDataWrapper GetWrappedElementAt(int index);

		void AddNull();
		void AddBool(bool val);
		void AddByte(byte val);
		void AddShort(short val);
		void AddInt(int val);
		void AddLong(long val);
		void AddFloat(float val);
		void AddDouble(double val);
		void AddUtfString(string val);
		void AddSFSArray(ISFSArray val);
		void AddSFSObject(ISFSObject val);
		void AddClass(object val);
		void Add(SFSDataWrapper val);

		bool GetBool(int index);
		byte GetByte(int index);
		short GetShort(int index);
		int GetInt(int index);
		long GetLong(int index);
		float GetFloat(int index);
		double GetDouble(int index);
		string GetUtfString(int index);
		ISFSArray GetSFSArray(int index);
		ISFSObject GetSFSObject(int index);
		object GetClass(int index);
	}

	public class SFSArray : ISFSArray, ISFSJsonWriter
	{
		private readonly List<SFSDataWrapper> _data = new List<SFSDataWrapper>();

		public static SFSArray NewInstance()
		{
			return new SFSArray();
		}

		public int Count
		{
			get { return _data.Count; }
		}

		public int Size()
		{
			return _data.Count;
		}

		public bool Contains(object obj)
		{
			foreach (var item in this)
			{
				if (Equals(item, obj))
				{
					return true;
				}
			}
			return false;
		}

		public object GetElementAt(int index)
		{
			return _data[index].Unwrap();
		}

		public SFSDataWrapper GetWrappedElementAt(int index)
		{
			return _data[index];
		}

		public object RemoveElementAt(int index)
		{
			var wrapper = _data[index];
			_data.RemoveAt(index);
			return wrapper.Unwrap();
		}

		public bool IsNull(int index)
		{
			return _data[index].Type == SFSDataType.NULL;
		}

		public void Add(SFSDataWrapper val)
		{
			_data.Add(val ?? new SFSDataWrapper(SFSDataType.NULL, null));
		}

		private void Add(SFSDataType type, object val)
		{
			Add(val == null ? new SFSDataWrapper(SFSDataType.NULL, null) : new SFSDataWrapper(type, val));
		}

		public void AddNull() { Add(SFSDataType.NULL, null); }
		public void AddBool(bool val) { Add(SFSDataType.BOOL, val); }
		public void AddByte(byte val) { Add(SFSDataType.BYTE, val); }
		public void AddShort(short val) { Add(SFSDataType.SHORT, val); }
		public void AddInt(int val) { Add(SFSDataType.INT, val); }
		public void AddLong(long val) { Add(SFSDataType.LONG, val); }
		public void AddFloat(float val) { Add(SFSDataType.FLOAT, val); }
		public void AddDouble(double val) { Add(SFSDataType.DOUBLE, val); }
		public void AddUtfString(string val) { Add(SFSDataType.UTF_STRING, val); }
		public void AddSFSArray(ISFSArray val) { Add(SFSDataType.SFS_ARRAY, val); }
		public void AddSFSObject(ISFSObject val) { Add(SFSDataType.SFS_OBJECT, val); }

		public void AddClass(object val)
		{
			Add(SFSDataType.CLASS, val == null ? null : Protocol.Serialization.DefaultSFSDataSerializer.Instance.Cs2Sfs(val));
		}

		private T Get<T>(int index)
		{
			var data = _data[index].Data;
			return data == null ? default(T) : (T)data;
		}

		public bool GetBool(int index) { return Get<bool>(index); }
		public byte GetByte(int index) { return Get<byte>(index); }
		public short GetShort(int index) { return Get<short>(index); }
		public int GetInt(int index) { return Get<int>(index); }
		public long GetLong(int index) { return Get<long>(index); }
		public float GetFloat(int index) { return Get<float>(index); }
		public double GetDouble(int index) { return Get<double>(index); }
		public string GetUtfString(int index) { return Get<string>(index); }
		public ISFSArray GetSFSArray(int index) { return Get<ISFSArray>(index); }
		public ISFSObject GetSFSObject(int index) { return Get<ISFSObject>(index); }

		/// <summary>
		/// Rebuilds the class stored at index (a new instance each call).
		/// </summary>
		public object GetClass(int index)
		{
			var wrapper = _data[index];
			if (wrapper.Data == null)
			{
				return null;
			}
			return Protocol.Serialization.DefaultSFSDataSerializer.Instance.Sfs2Cs((ISFSObject)wrapper.Data);
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < _data.Count; i++)
			{
				yield return _data[i].Unwrap();
			}
		}

		/// <summary>
		/// A deep copy: no SFSObject, SFSArray or array is shared with this one.
		/// </summary>
		public SFSArray Clone()
		{
			var copy = new SFSArray();
			foreach (var wrapper in _data)
			{
				copy.Add(wrapper.Clone());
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
			sb.Append('[');
			for (int i = 0; i < _data.Count; i++)
			{
				if (i > 0) sb.Append(',');
				SFSDataWrapper.AppendJson(sb, _data[i]);
			}
			sb.Append(']');
		}
	}
}

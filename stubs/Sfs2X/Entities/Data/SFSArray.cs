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
		object RemoveElementAt(int index);
		SFSDataWrapper GetWrappedElementAt(int index);

		void AddSFSArray(ISFSArray val);

		ISFSObject GetSFSObject(int index);
	}

	public class SFSArray : ISFSArray, ISFSJsonWriter
	{
		private readonly List<SFSDataWrapper> _data = new List<SFSDataWrapper>();

		public int Count
		{
			get { return _data.Count; }
		}

		public int Size()
		{
			return _data.Count;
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

		public void Add(SFSDataWrapper val)
		{
			_data.Add(val ?? new SFSDataWrapper(SFSDataType.NULL, null));
		}

		private void Add(SFSDataType type, object val)
		{
			Add(val == null ? new SFSDataWrapper(SFSDataType.NULL, null) : new SFSDataWrapper(type, val));
		}

		public void AddInt(int val) { Add(SFSDataType.INT, val); }
		public void AddSFSArray(ISFSArray val) { Add(SFSDataType.SFS_ARRAY, val); }
		public void AddSFSObject(ISFSObject val) { Add(SFSDataType.SFS_OBJECT, val); }

		private T Get<T>(int index)
		{
			var data = _data[index].Data;
			return data == null ? default(T) : (T)data;
		}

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

// Replacement for the SmartFox 2X client: user and room variables.
using System;
using Sfs2X.Entities.Data;

namespace Sfs2X.Entities.Variables
{
	public enum VariableType
	{
		NULL,
		BOOL,
		INT,
		DOUBLE,
		STRING,
		OBJECT,
		ARRAY
	}

	/// <summary>
	/// A named value: null, bool, int, double, string, ISFSObject or ISFSArray.
	/// </summary>
	public interface Variable
	{
		string Name { get; }
		object Value { get; }
		bool IsNull();
	}

	public interface UserVariable : Variable
	{
	}

	/// <summary>
	/// A room variable is also a user variable (as in SmartFox), so code may treat both alike.
	/// </summary>
	public interface RoomVariable : UserVariable
	{
	}

	public class SFSUserVariable : UserVariable
	{
		public SFSUserVariable(string name, object val)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			Name = name;
			Value = val;
			Type = TypeOf(val);
		}

		public string Name { get; private set; }
		public VariableType Type { get; private set; }
		public object Value { get; private set; }
		public bool IsPrivate { get; set; }

		public bool IsNull()
		{
			return Type == VariableType.NULL;
		}

		private static VariableType TypeOf(object val)
		{
			if (val == null) return VariableType.NULL;
			if (val is bool) return VariableType.BOOL;
			if (val is int || val is short || val is byte) return VariableType.INT;
			if (val is double || val is float || val is long) return VariableType.DOUBLE;
			if (val is string) return VariableType.STRING;
			if (val is ISFSObject) return VariableType.OBJECT;
			if (val is ISFSArray) return VariableType.ARRAY;
			throw new ArgumentException("Unsupported variable value: " + val.GetType().FullName);
		}

		public override string ToString()
		{
			return "[UserVariable: " + Name + ", type: " + Type + ", value: " + Value + "]";
		}
	}

	public class SFSRoomVariable : SFSUserVariable, RoomVariable
	{
		public SFSRoomVariable(string name, object val) : base(name, val)
		{
		}

		public override string ToString()
		{
			return "[RoomVariable: " + Name + ", type: " + Type + ", value: " + Value + "]";
		}
	}
}

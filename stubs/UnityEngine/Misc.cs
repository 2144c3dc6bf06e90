// Stand-in for the Unity engine: attributes, physics components and queries (which find nothing), and UnityEngine.Assertions.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2)
		{
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
		{
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
			m_Type2 = requiredComponent3;
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	// ---- physics: no simulation; queries find nothing ----

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public bool usedByEffector { get; set; }

		public bool OverlapPoint(Vector2 point)
		{
			return false;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}

	public class AreaEffector2D : Behaviour
	{
		public float forceAngle { get; set; }
		public float forceMagnitude { get; set; }
		public float forceVariation { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; }
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force { get; set; }
		public Vector3 relativeForce { get; set; }
		public Vector3 torque { get; set; }
		public Vector3 relativeTorque { get; set; }
	}

	public class Joint : Component
	{
		public float breakForce { get; set; } = float.PositiveInfinity;
		public float breakTorque { get; set; } = float.PositiveInfinity;
	}

	public class HingeJoint : Joint
	{
		public bool useSpring { get; set; }
		public bool useMotor { get; set; }
		public bool useLimits { get; set; }
		public float angle { get { return 0f; } }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Transform transform { get; set; }
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			return new RaycastHit[0];
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
		{
			return new RaycastHit[0];
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public static class Physics2D
	{
		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			return new Collider2D[0];
		}

		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask)
		{
			return new Collider2D[0];
		}

		public static Collider2D OverlapPoint(Vector2 point)
		{
			return null;
		}
	}

}

namespace UnityEngine.Assertions
{
	public class AssertionException : Exception
	{
		public AssertionException(string message, string userMessage) : base(message + (userMessage == null ? "" : " " + userMessage))
		{
		}
	}

	/// <summary>Failed assertions are logged (Debug.LogAssertion), as in a player build with assertions kept.</summary>
	public static class Assert
	{
		public static bool raiseExceptions { get; set; }

		private static void Fail(string message, string userMessage)
		{
			if (raiseExceptions) throw new AssertionException(message, userMessage);
			Debug.LogError("Assertion failed. " + message + (userMessage == null ? "" : " " + userMessage));
		}

		public static void IsTrue(bool condition) { IsTrue(condition, null); }
		public static void IsTrue(bool condition, string message) { if (!condition) Fail("Value was False", message); }
		public static void IsFalse(bool condition) { IsFalse(condition, null); }
		public static void IsFalse(bool condition, string message) { if (condition) Fail("Value was True", message); }
		public static void IsNull(object value) { IsNull(value, null); }
		public static void IsNull(object value, string message) { if (!IsNullish(value)) Fail("Value was not Null", message); }
		public static void IsNotNull(object value) { IsNotNull(value, null); }
		public static void IsNotNull(object value, string message) { if (IsNullish(value)) Fail("Value was Null", message); }
		public static void AreEqual<T>(T expected, T actual) { AreEqual(expected, actual, null); }
		public static void AreEqual<T>(T expected, T actual, string message) { if (!Equals(expected, actual)) Fail("Values are not equal. Expected: " + expected + " == " + actual, message); }
		public static void AreNotEqual<T>(T expected, T actual) { AreNotEqual(expected, actual, null); }
		public static void AreNotEqual<T>(T expected, T actual, string message) { if (Equals(expected, actual)) Fail("Values are equal. Expected: " + expected + " != " + actual, message); }

		private static bool IsNullish(object value)
		{
			if (value is Object o) return o == null;
			return value == null;
		}
	}
}

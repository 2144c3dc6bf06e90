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
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}

	public class AreaEffector2D : Behaviour
	{
		public float forceMagnitude { get; set; }
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force { get; set; }
	}

	public class Joint : Component
	{
		public float breakForce { get; set; } = float.PositiveInfinity;
	}

	public class HingeJoint : Joint
	{
	}

	public struct RaycastHit
	{
		public Transform transform { get; set; }
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			// Always empty in this stub, unlike Unity, which returns every collider the ray hits.
			return new RaycastHit[0];
		}
	}

	public static class Physics2D
	{
		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			// Always empty here, unlike Unity, which returns every 2D collider that overlaps the
			// point.
			return new Collider2D[0];
		}
	}

}

namespace UnityEngine.Assertions
{
	/// <summary>NotificationBar imports this namespace and calls nothing in it.</summary>
	public static class Assert
	{
	}
}

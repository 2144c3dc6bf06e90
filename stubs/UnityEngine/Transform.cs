// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, sibling order, TRS math) and RectTransformUtility.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		[SerializeField] internal Vector3 _localPosition = Vector3.zero;
		[SerializeField] internal Quaternion _localRotation = Quaternion.identity;
		[SerializeField] internal Vector3 _localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				var t = this;
				while (t._parent != null) t = t._parent;
				return t;
			}
		}

		public int childCount
		{
			get { return _children.Count; }
		}

		public Transform GetChild(int index)
		{
			// This stub throws ArgumentOutOfRangeException, unlike Unity, which throws
			// UnityException with this message.
			if (index < 0 || index >= _children.Count) throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
			return _children[index];
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			SetParentInternal(p, worldPositionStays, true);
		}

		internal void SetParentInternal(Transform p, bool worldPositionStays, bool messages)
		{
			if (ReferenceEquals(p, _parent)) return;
			for (var t = p; t != null; t = t._parent)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Cannot set the parent of " + name + " to itself or one of its children");
					return;
				}
			}
			var go = gameObject;
			bool wasActive = go.activeInHierarchy;
			int oldScene = root.gameObject._scene;
			Vector3 wp = position;
			Quaternion wr = rotation;
			if (_parent != null) _parent._children.Remove(this);
			else Engine._roots.Remove(go);
			_parent = p;
			if (p != null)
			{
				p._children.Add(this);
			}
			else
			{
				Engine._roots.Add(go);
				go._scene = oldScene;
			}
			// Only world position and rotation are kept here; Unity's SetParent with
			// worldPositionStays also adjusts the local scale to keep the world scale.
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
			}
			if (messages)
			{
				bool nowActive = go.activeInHierarchy;
				if (nowActive != wasActive) Engine.HierarchyActiveChanged(go, nowActive);
			}
		}

		public Transform Find(string n)
		{
			if (n == null) return null;
			var t = this;
			foreach (var part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (var c in t._children)
				{
					if (!c._destroyed && c.name == part)
					{
						next = c;
						break;
					}
				}
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		private List<Transform> SiblingList()
		{
			if (_parent != null) return _parent._children;
			return null;
		}

		public int GetSiblingIndex()
		{
			var list = SiblingList();
			if (list != null) return list.IndexOf(this);
			int i = 0;
			var go = gameObject;
			foreach (var r in Engine._roots)
			{
				if (ReferenceEquals(r, go)) return i;
				if (r._scene == go._scene) i++;
			}
			return 0;
		}

		public void SetSiblingIndex(int index)
		{
			var list = SiblingList();
			// For roots, the index here is taken across the roots of all scenes, while Unity and
			// this stub's GetSiblingIndex count only the roots of the object's own scene.
			if (list == null)
			{
				var go = gameObject;
				Engine._roots.Remove(go);
				if (index < 0) index = 0;
				if (index > Engine._roots.Count) index = Engine._roots.Count;
				Engine._roots.Insert(index, go);
				return;
			}
			list.Remove(this);
			if (index < 0) index = 0;
			if (index > list.Count) index = list.Count;
			list.Insert(index, this);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			var list = SiblingList();
			SetSiblingIndex(list == null ? Engine._roots.Count : list.Count);
		}

		public IEnumerator GetEnumerator()
		{
			return _children.ToArray().GetEnumerator();
		}

		// ---- TRS ----

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.localToWorldMatrix.MultiplyPoint3x4(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				var local = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
				return _parent == null ? local : _parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return localToWorldMatrix.inverse; }
		}
	}

	public sealed class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal = 0,
			Vertical = 1
		}

		[SerializeField] internal Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
		[SerializeField] internal Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
		[SerializeField] internal Vector2 _sizeDelta = new Vector2(100f, 100f);
		[SerializeField] internal Vector2 _pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMin
		{
			get { return _anchorMin; }
			set { _anchorMin = value; }
		}

		public Vector2 anchorMax
		{
			get { return _anchorMax; }
			set { _anchorMax = value; }
		}

		public Vector2 sizeDelta
		{
			get { return _sizeDelta; }
			set { _sizeDelta = value; }
		}

		public Vector2 anchoredPosition
		{
			get { return new Vector2(_localPosition.x, _localPosition.y); }
			set { _localPosition = new Vector3(value.x, value.y, _localPosition.z); }
		}

		private Vector2 ParentSize
		{
			get
			{
				var p = _parent as RectTransform;
				return p == null ? Vector2.zero : p.rect.size;
			}
		}

		public Rect rect
		{
			get
			{
				var ps = ParentSize;
				float w = _sizeDelta.x + ps.x * (_anchorMax.x - _anchorMin.x);
				float h = _sizeDelta.y + ps.y * (_anchorMax.y - _anchorMin.y);
				return new Rect(-_pivot.x * w, -_pivot.y * h, w, h);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			var ps = ParentSize;
			int i = (int)axis;
			var sd = _sizeDelta;
			sd[i] = size - ps[i] * (_anchorMax[i] - _anchorMin[i]);
			_sizeDelta = sd;
		}

		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			if (fourCornersArray == null || fourCornersArray.Length < 4)
			{
				Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
				return;
			}
			var r = rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			GetLocalCorners(fourCornersArray);
			if (fourCornersArray == null || fourCornersArray.Length < 4) return;
			var m = localToWorldMatrix;
			for (int i = 0; i < 4; i++) fourCornersArray[i] = m.MultiplyPoint3x4(fourCornersArray[i]);
		}
	}

	public static class RectTransformUtility
	{
		public static Bounds CalculateRelativeRectTransformBounds(Transform trans)
		{
			return CalculateRelativeRectTransformBounds(trans, trans);
		}

		public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
		{
			var rects = child.GetComponentsInChildren<RectTransform>(false);
			if (rects.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
			var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			var toRoot = root.worldToLocalMatrix;
			var corners = new Vector3[4];
			foreach (var rt in rects)
			{
				rt.GetWorldCorners(corners);
				for (int i = 0; i < 4; i++)
				{
					var p = toRoot.MultiplyPoint3x4(corners[i]);
					min = Vector3.Min(p, min);
					max = Vector3.Max(p, max);
				}
			}
			var b = new Bounds(min, Vector3.zero);
			b.Encapsulate(max);
			return b;
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			if (rect == null) return false;
			Vector2 local;
			if (!ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local)) return false;
			return rect.rect.Contains(local);
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			// This stub always returns true and maps the point straight through
			// worldToLocalMatrix, unlike Unity, which casts a ray onto the rectangle's plane and
			// returns false when it misses that plane.
			Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
			localPoint = rect.worldToLocalMatrix.MultiplyPoint3x4(world);
			return true;
		}
	}

}

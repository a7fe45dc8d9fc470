// Stand-in for the engine's Transform: a hierarchy with local position, rotation and scale, and the
// world values computed through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		[SerializeField] Vector3 _localPosition = Vector3.zero;
		[SerializeField] Quaternion _localRotation = Quaternion.identity;
		[SerializeField] Vector3 _localScale = Vector3.one;
		[System.NonSerialized] internal Transform _parent;
		[System.NonSerialized] internal List<Transform> _children = new List<Transform>();
		/// <summary>
		/// Only this transform's own setters raise the flag; moving a parent leaves a child's flag
		/// unchanged here, while Unity raises it on the children too.
		/// </summary>
		public bool hasChanged;

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; hasChanged = true; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; hasChanged = true; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; hasChanged = true; } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
		}
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
				return _parent == null ? m : _parent.localToWorldMatrix * m;
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
			return _parent == null ? local : _parent.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = _parent == null ? p : _parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(_localRotation) * (local - _localPosition);
			return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = _gameObject.activeInHierarchy;
			if (_parent != null) _parent._children.Remove(this);
			else EngineHost.Unroot(_gameObject);
			_parent = p;
			if (p != null) p._children.Add(this);
			else EngineHost.Root(_gameObject);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool nowActive = _gameObject.activeInHierarchy;
			if (wasActive != nowActive) EngineHost.ActivationChanged(_gameObject, nowActive);
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return _children.Count; } }
		/// <summary>
		/// An index out of range throws the List's ArgumentOutOfRangeException here; Unity throws a
		/// UnityException saying the child is out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return _children[index]; }
		/// <summary>Finds a direct child by name, or a descendant by a path such as "a/b".</summary>
		public Transform Find(string n)
		{
			Transform cur = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in cur._children)
					if (c.name == part) { next = c; break; }
				if (next == null) return null;
				cur = next;
			}
			return cur;
		}
		public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }

		public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
		public void Rotate(Vector3 euler, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (relativeTo == Space.Self) localRotation = _localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) axis = TransformDirection(axis);
			rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}

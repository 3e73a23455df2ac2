// Stand-in for UnityEngine.Transform: the hierarchy, local/world position, rotation and scale composed through parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		[NonSerialized] Transform m_Parent;
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;
		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		internal Transform() {}

		// Setting the parent keeps the world position, rotation and scale, as in Unity.
		public Transform parent {
			get { return m_Parent; }
			set {
				Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
				SetParentRaw(value);
				position = p; rotation = r;
				Vector3 ps = ReferenceEquals(m_Parent, null) ? Vector3.one : m_Parent.lossyScale;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				Engine.Refresh(go);
			}
		}
		internal void SetParentRaw(Transform value)
		{
			if (!ReferenceEquals(m_Parent, null)) m_Parent.children.Remove(this);
			m_Parent = value;
			if (!ReferenceEquals(value, null)) value.children.Add(this);
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Transform root { get { return ReferenceEquals(m_Parent, null) ? this : m_Parent.root; } }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		// Finds a child by name or by path "a/b" below this transform (active or not).
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Vector3 position {
			get { return ReferenceEquals(m_Parent, null) ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = ReferenceEquals(m_Parent, null) ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return ReferenceEquals(m_Parent, null) ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = ReferenceEquals(m_Parent, null) ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		/// <summary>
		/// This stub multiplies parent and local scales axis by axis and ignores rotation. Unity
		/// derives lossyScale from the world matrix, so for a rotated child of a non-uniformly
		/// scaled parent Unity can swap or mix axes where this stub does not.
		/// </summary>
		public Vector3 lossyScale { get { return ReferenceEquals(m_Parent, null) ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return ReferenceEquals(m_Parent, null) ? v : m_Parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = ReferenceEquals(m_Parent, null) ? p : m_Parent.InverseTransformPoint(p);
			v = Quaternion.Inverse(localRotation) * (v - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}
	}
}

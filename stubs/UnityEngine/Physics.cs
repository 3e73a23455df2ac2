// Stand-in for Unity's physics types (colliders, Rigidbody, rays): state only, no simulation; Raycast tests BoxColliders.

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }

	public struct LayerMask
	{
		int m_Mask;
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
	}

	public struct Ray
	{
		Vector3 m_Origin, m_Direction;
		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
		public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
		public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
	}

	// What OnCollisionEnter/Exit receive. Nothing here simulates contacts; as in Unity 4 the data sits in m_Collider etc.
	public class Collision
	{
		internal Rigidbody m_Rigidbody;
		internal Collider m_Collider;
		public GameObject gameObject { get { return m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider != null ? m_Collider.gameObject : null; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	// An axis-aligned box: world centre = TransformPoint(center), extents = size scaled by lossyScale (rotation ignored).
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale);
			float tmin = 0f, tmax = maxDistance;
			for (int i = 0; i < 3; i++) {
				float o = ray.origin[i], d = ray.direction[i], lo = c[i] - Mathf.Abs(s[i]) / 2f, hi = c[i] + Mathf.Abs(s[i]) / 2f;
				if (Mathf.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				if (t1 > tmin) tmin = t1;
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			hit.point = ray.GetPoint(tmin); hit.distance = tmin;
			return true;
		}
	}

	public class MeshCollider : Collider {}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public float mass = 1f;
		public bool useGravity = true, isKinematic;
		// Changes the velocity as one fixed step of the force would; nothing moves the body (no simulation).
		public void AddForce(Vector3 force, ForceMode mode)
		{
			float dt = Time.fixedDeltaTime;
			velocity += mode == ForceMode.Force ? force * dt / mass : mode == ForceMode.Acceleration ? force * dt : mode == ForceMode.Impulse ? force / mass : force;
		}
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void Sleep() { velocity = Vector3.zero; }
		public void WakeUp() {}
	}

	public static class Physics
	{
		// The nearest enabled BoxCollider on an active object whose layer is in the mask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Object o in Object.FindObjectsOfType(typeof(BoxCollider))) {
				BoxCollider b = (BoxCollider)o;
				RaycastHit h;
				if (b.enabled && (layerMask & (1 << b.gameObject.layer)) != 0 && b.Raycast(ray, distance, out h) && (!found || h.distance < hitInfo.distance)) {
					hitInfo = h; found = true;
				}
			}
			return found;
		}
	}
}

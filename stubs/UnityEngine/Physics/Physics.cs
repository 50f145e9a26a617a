// Stand-in for Unity's Physics (engine not on this machine): sphere-only raycasts and overlaps, a plain rigidbody step and enter contacts.
using System.Collections.Generic;

namespace UnityEngine
{
	/// Plain physics: every enabled collider is a sphere (Collider.WorldCenter / WorldRadius).
	public static class Physics
	{
		/// Mask of the "Ignore Raycast" layer.
		public const int IgnoreRaycastLayer = 1 << 2;
		/// Every layer but "Ignore Raycast": the raycasts' default mask.
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		/// Every layer.
		public const int AllLayers = ~0;

		/// Acceleration applied to bodies with useGravity.
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		/// Collider pairs (instance ids, smaller first) that touched at the last Simulate.
		static HashSet<(int, int)> touching = new HashSet<(int, int)>();

		/// True when the ray hits an enabled collider within distance on a layer in layerMask.
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		/// Nearest hit of the ray within distance on a layer in layerMask; ignores colliders containing the origin.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			if (direction.sqrMagnitude == 0f) return false;
			Vector3 d = direction.normalized;
			bool found = false;
			float best = distance;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 center = c.WorldCenter;
				float r = c.WorldRadius;
				Vector3 oc = center - origin;
				if (oc.sqrMagnitude <= r * r) continue;
				float along = Vector3.Dot(oc, d);
				float perp2 = oc.sqrMagnitude - along * along;
				if (along < 0f || perp2 > r * r) continue;
				float t = along - Mathf.Sqrt(r * r - perp2);
				if (t < 0f || t > best) continue;
				Vector3 p = origin + d * t;
				Vector3 n = p - center;
				hitInfo = new RaycastHit { point = p, normal = n.sqrMagnitude > 0f ? n.normalized : -d, distance = t, collider = c };
				best = t;
				found = true;
			}
			return found;
		}

		/// Raycast along a Ray.
		public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(ray.origin, ray.direction, out hit, distance, layerMask);
		}

		/// Raycast along a Ray, with the hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		/// Every enabled collider on a layer in layerMask whose sphere touches the given sphere.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float r = radius + c.WorldRadius;
				if ((c.WorldCenter - position).sqrMagnitude <= r * r) found.Add(c);
			}
			return found.ToArray();
		}

		/// One fixed step (Host calls it before FixedUpdate): move bodies, then send enter messages for new contacts.
		internal static void Simulate()
		{
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody rb in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				if (rb == null || rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity = rb.velocity + gravity * dt;
				rb.transform.position = rb.transform.position + rb.velocity * dt;
			}

			List<Collider> cols = Colliders();
			int count = cols.Count;
			Vector3[] centers = new Vector3[count];
			float[] radii = new float[count];
			Rigidbody[] bodies = new Rigidbody[count];
			for (int i = 0; i < count; i++)
			{
				centers[i] = cols[i].WorldCenter;
				radii[i] = cols[i].WorldRadius;
				bodies[i] = cols[i].attachedRigidbody;
			}

			HashSet<(int, int)> now = new HashSet<(int, int)>();
			List<(int, int)> entered = new List<(int, int)>();
			for (int i = 0; i < count; i++)
				for (int j = i + 1; j < count; j++)
				{
					if (bodies[i] == null && bodies[j] == null) continue;
					if (bodies[i] != null && (object)bodies[i] == (object)bodies[j]) continue;
					float r = radii[i] + radii[j];
					if ((centers[i] - centers[j]).sqrMagnitude > r * r) continue;
					int a = cols[i].GetInstanceID(), b = cols[j].GetInstanceID();
					(int, int) key = a < b ? (a, b) : (b, a);
					now.Add(key);
					if (!touching.Contains(key)) entered.Add((i, j));
				}
			touching = now;

			foreach ((int i, int j) in entered)
			{
				Collider a = cols[i], b = cols[j];
				if (a == null || b == null) continue;
				if (a.isTrigger || b.isTrigger)
				{
					Send(a, bodies[i], "OnTriggerEnter", b);
					Send(b, bodies[j], "OnTriggerEnter", a);
				}
				else
				{
					Vector3 u = centers[j] - centers[i];
					u = u.sqrMagnitude > 0f ? u.normalized : Vector3.down;
					Vector3 point = ((centers[i] + u * radii[i]) + (centers[j] - u * radii[j])) * 0.5f;
					Vector3 va = bodies[i] != null ? bodies[i].velocity : Vector3.zero;
					Vector3 vb = bodies[j] != null ? bodies[j].velocity : Vector3.zero;
					Send(a, bodies[i], "OnCollisionEnter", MakeCollision(a, b, bodies[j], point, -u, va - vb));
					Send(b, bodies[j], "OnCollisionEnter", MakeCollision(b, a, bodies[i], point, u, vb - va));
				}
			}
		}

		/// Forgets the touching pairs and restores the default gravity (Host.Reset).
		internal static void Reset()
		{
			touching.Clear();
			gravity = new Vector3(0f, -9.81f, 0f);
		}

		/// The enabled colliders of the scene (active, in-scene objects).
		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
				if (c != null && c.enabled) list.Add(c);
			return list;
		}

		/// A Collision as seen by self: the other side, one contact point.
		static Collision MakeCollision(Collider self, Collider other, Rigidbody otherBody, Vector3 point, Vector3 normal, Vector3 relative)
		{
			ContactPoint cp = new ContactPoint { point = point, normal = normal, thisCollider = self, otherCollider = other };
			return new Collision { collider = other, rigidbody = otherBody, contacts = new[] { cp }, relativeVelocity = relative };
		}

		/// Sends the message to the collider's object and, when the body sits on an ancestor, to the body's object.
		static void Send(Collider c, Rigidbody body, string message, object arg)
		{
			if (c == null) return;
			GameObject go = c.gameObject;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != go)
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}

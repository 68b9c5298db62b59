// Stand-in for the Unity engine's physics: rigidbodies that move by their velocity, box colliders
// whose overlaps send the trigger and collision messages, and casts against those boxes. No
// gravity, rotation of boxes or contact response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Rigidbody : Component {

		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;
		public float mass = 1.0f;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 force) {
			velocity += force / mass * Time.deltaTime;
		}

		public void MovePosition(Vector3 position) {
			this.position = position;
		}

		public void MoveRotation(Quaternion rotation) {
			this.rotation = rotation;
		}
	}

	public abstract class Collider : Component {

		public bool isTrigger;

		public abstract Bounds bounds { get; }
	}

	public class BoxCollider : Collider {

		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	public class Collision {
		public Collider collider;
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
	}

	public static class Physics {

		private static HashSet<(Collider, Collider)> m_touching = new HashSet<(Collider, Collider)>();

		public static RaycastHit[] RaycastAll(Ray ray) {
			return Cast(ray, 0.0f, float.PositiveInfinity).ToArray();
		}

		public static bool Raycast(Ray ray, float maxDistance) {
			return Cast(ray, 0.0f, maxDistance).Any();
		}

		public static bool SphereCast(Ray ray, float radius, float maxDistance) {
			return Cast(ray, radius, maxDistance).Any();
		}

		// Each box is grown by the radius; a box that already holds the start is not hit.
		private static IEnumerable<RaycastHit> Cast(Ray ray, float radius, float maxDistance) {
			foreach (var c in Host.FindAll<Collider>()) {
				var b = c.bounds;
				float near = 0.0f, far = maxDistance;
				var inside = true;
				for (int i = 0; i < 3; i++) {
					float o = ray.origin[i], d = ray.direction[i], lo = b.min[i] - radius, hi = b.max[i] + radius;
					inside &= o >= lo && o <= hi;
					if (d == 0.0f) {
						far = (o >= lo && o <= hi) ? far : -1.0f;
						continue;
					}
					float t0 = (lo - o) / d, t1 = (hi - o) / d;
					near = System.Math.Max(near, System.Math.Min(t0, t1));
					far = System.Math.Min(far, System.Math.Max(t0, t1));
				}
				if (!inside && near <= far) {
					yield return new RaycastHit { collider = c, point = ray.origin + ray.direction * near };
				}
			}
		}

		// One step: bodies move, then each box pair with a body that starts to overlap gets
		// OnTriggerEnter (either is a trigger) or OnCollisionEnter, and OnCollisionStay while it lasts.
		internal static void Step() {
			foreach (var body in Host.FindAll<Rigidbody>()) {
				body.velocity *= Mathf.Clamp(1.0f - body.drag * Time.deltaTime, 0.0f, 1.0f);
				body.position += body.velocity * Time.deltaTime;
			}
			var colliders = Host.FindAll<Collider>();
			var touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					var a = colliders[i];
					var b = colliders[j];
					if ((!a.GetComponent<Rigidbody>() && !b.GetComponent<Rigidbody>()) || !a.bounds.Intersects(b.bounds)) {
						continue;
					}
					var trigger = a.isTrigger || b.isTrigger;
					touching.Add((a, b));
					if (!m_touching.Contains((a, b))) {
						Notify(a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
					}
					else if (!trigger) {
						Notify(a, b, "OnCollisionStay");
					}
				}
			}
			m_touching = touching;
		}

		private static void Notify(Collider a, Collider b, string message) {
			foreach (var (self, other) in new[] { (a, b), (b, a) }) {
				foreach (var c in self.gameObject.m_components.OfType<MonoBehaviour>().Where(c => c.live).ToList()) {
					Host.Send(c, message, message == "OnTriggerEnter" ? (object)other : new Collision { collider = other });
				}
			}
		}
	}
}

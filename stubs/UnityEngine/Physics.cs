// Stand-in for the Unity engine's camera and physics. Its screen shows the grid from straight above,
// one screen unit to one world unit: screen x is world x and screen y is world z. A ray from the
// screen starts above that point and points down; each Collider is a unit cube around its object.
using System;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public static Camera main => Object.FindObjectOfType<Camera>();

		public Ray ScreenPointToRay(Vector3 position) {
			return new Ray { origin = new Vector3(position.x, 50, position.y), direction = new Vector3(0, -1, 0) };
		}
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;
	}

	public struct RaycastHit {
		public Rigidbody rigidbody;
	}

	public struct LayerMask {
		public int value;

		public static implicit operator int(LayerMask mask) {
			return mask.value;
		}
	}

	public class Rigidbody : Component {
	}

	public class Collider : Component {
	}

	public static class Physics {
		/// <summary>
		/// Hits the nearest collider on a layer in the mask and reports its object's Rigidbody.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (var collider in Engine.Components().OfType<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0)) {
				float near = 0, far = maxDistance;
				Vector3 o = ray.origin, d = ray.direction, c = collider.transform.position;
				if (Slab(o.x, d.x, c.x, ref near, ref far) && Slab(o.y, d.y, c.y, ref near, ref far) && Slab(o.z, d.z, c.z, ref near, ref far)) {
					hitInfo.rigidbody = collider.GetComponent<Rigidbody>();
					maxDistance = near;
					hit = true;
				}
			}
			return hit;
		}

		/// <summary>
		/// Narrows the stretch of the ray that lies within the cube along one axis.
		/// </summary>
		private static bool Slab(float origin, float direction, float centre, ref float near, ref float far) {
			if (direction == 0) {
				return Math.Abs(origin - centre) <= .5f;
			}
			float a = (centre - .5f - origin) / direction, b = (centre + .5f - origin) / direction;
			near = Math.Max(near, Math.Min(a, b));
			far = Math.Min(far, Math.Max(a, b));
			return near <= far;
		}
	}
}

// Stand-in for the game engine's physics, renderers and cameras (UnityEngine): bodies integrated
// per fixed step, unrotated boxes that send collision and trigger messages, raycasts, and
// visibility in front of the main camera.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force,
		Acceleration
	}

	public enum RigidbodyConstraints
	{
		None
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		public void AddForce(float x, float y, float z)
		{
			AddForce(x, y, z, ForceMode.Force);
		}

		// Applied as one fixed step's change of velocity.
		public void AddForce(float x, float y, float z, ForceMode mode)
		{
			float scale = mode == ForceMode.Force ? Physics.Step / mass : Physics.Step;
			velocity += new Vector3(x, y, z) * scale;
		}

		// Pushes the body away from the point.
		public void AddExplosionForce(float force, Vector3 point, float radius)
		{
			Vector3 d = transform.position - point;
			d = d.magnitude > 0.001f ? d * (1 / d.magnitude) : new Vector3(0, 1, 0);
			velocity += d * (force / mass);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Overlaps(BoxCollider o)
		{
			Vector3 d = (transform.position + center) - (o.transform.position + o.center);
			Vector3 s = (size + o.size) * 0.5f;
			return Mathf.Abs(d.x) < s.x && Mathf.Abs(d.y) < s.y && Mathf.Abs(d.z) < s.z;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		internal const float Step = 0.02f;
		private static List<KeyValuePair<BoxCollider, BoxCollider>> _Touching = new List<KeyValuePair<BoxCollider, BoxCollider>>();

		internal static List<BoxCollider> Boxes()
		{
			return new List<BoxCollider>(System.Array.FindAll(Object.FindObjectsOfType<BoxCollider>(), b => b.enabled));
		}

		// The body a collider moves with: on its own object or the nearest parent.
		private static Rigidbody Body(Component c)
		{
			for(Transform t = c.transform; t != null; t = t.parent)
			{
				if(t.rigidbody)
					return t.rigidbody;
			}
			return null;
		}

		internal static void Simulate()
		{
			foreach(GameObject g in Engine._Objects.ToArray())
			{
				Rigidbody b = g.rigidbody;
				if(b == null || b.isKinematic || !g.activeInHierarchy)
					continue;
				if(b.useGravity)
					b.velocity += new Vector3(0, -9.81f * Step, 0);
				g.transform.position += b.velocity * Step;
			}
			// Overlaps that start between two hierarchies, one of them with a moving body.
			List<BoxCollider> boxes = Boxes();
			List<KeyValuePair<BoxCollider, BoxCollider>> touching = new List<KeyValuePair<BoxCollider, BoxCollider>>();
			for(int i = 0; i < boxes.Count; i++)
			{
				for(int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					Rigidbody ra = Body(a), rb = Body(b);
					if(a.transform.root == b.transform.root || !((ra && !ra.isKinematic) || (rb && !rb.isKinematic)) || !a.Overlaps(b))
						continue;
					touching.Add(new KeyValuePair<BoxCollider, BoxCollider>(a, b));
				}
			}
			List<KeyValuePair<BoxCollider, BoxCollider>> started = touching.FindAll(p => !_Touching.Contains(p));
			_Touching = touching;
			foreach(KeyValuePair<BoxCollider, BoxCollider> p in started)
			{
				Contact(p.Key, p.Value);
				Contact(p.Value, p.Key);
			}
		}

		// Tells the scripts of one side, and of the body it moves with, about the other side.
		private static void Contact(BoxCollider self, BoxCollider other)
		{
			if(self._Destroyed || other._Destroyed)
				return;
			object arg = other;
			string message = "OnTriggerEnter";
			if(!self.isTrigger && !other.isTrigger)
			{
				Collision c = new Collision();
				c.gameObject = other.gameObject;
				c.contacts = new ContactPoint[1];
				c.contacts[0].point = (self.transform.position + other.transform.position) * 0.5f;
				arg = c;
				message = "OnCollisionEnter";
			}
			Engine.SendAll(self.gameObject, message, arg);
			Rigidbody body = Body(self);
			if(body && body.gameObject != self.gameObject)
				Engine.SendAll(body.gameObject, message, arg);
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			hit.distance = distance;
			foreach(BoxCollider b in Boxes())
			{
				// Slab test against the box.
				Vector3 lo = b.transform.position + b.center - b.size * 0.5f, hi = lo + b.size;
				float near = 0, far = hit.distance;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] l = { lo.x, lo.y, lo.z }, h = { hi.x, hi.y, hi.z };
				for(int i = 0; i < 3 && near <= far; i++)
				{
					if(d[i] == 0)
					{
						if(o[i] < l[i] || o[i] > h[i])
							near = far + 1;
						continue;
					}
					float t1 = (l[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
					near = System.Math.Max(near, System.Math.Min(t1, t2));
					far = System.Math.Min(far, System.Math.Max(t1, t2));
				}
				if(near <= far && near < hit.distance)
				{
					hit.collider = b;
					hit.distance = near;
				}
			}
			return hit.collider != null;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		internal bool _WasVisible;

		// Enabled, active, and in front of the main camera within its far clip plane.
		public bool isVisible
		{
			get
			{
				Camera cam = Camera.main;
				if(!enabled || !gameObject.activeInHierarchy || cam == null)
					return false;
				float d = Vector3.Dot(transform.position - cam.transform.position, cam.transform.forward);
				return d > 0 && d <= cam.farClipPlane;
			}
		}
	}

	// Screen to world: one pixel is 0.01 units across the camera's view, measured from the centre
	// of the screen, and rays run along the camera's forward.
	public class Camera : Component
	{
		public float farClipPlane = 1000;

		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
				return g ? g.GetComponent<Camera>() : null;
			}
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 f = transform.forward;
			Vector3 right = new Vector3(f.z, 0, -f.x);
			Vector3 o = transform.position + right * ((p.x - Screen.width / 2) * 0.01f) + new Vector3(0, (p.y - Screen.height / 2) * 0.01f, 0);
			return new Ray(o, f);
		}
	}
}

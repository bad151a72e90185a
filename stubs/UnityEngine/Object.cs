// Stand-in for the game engine's object model (UnityEngine): objects, game objects, components,
// behaviours and transforms, enough for the game's scripts to run under the host.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string _Name;
		internal bool _Destroyed;

		public virtual string name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		// A destroyed object compares equal to null, as the scripts expect.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a._Destroyed;
			bool bNull = (object)b == null || b._Destroyed;
			if(aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied in this stub; passing a component throws
			// InvalidCastException, unlike Unity, which clones the component's whole object and
			// returns the copied component.
			return Engine.Clone((GameObject)original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject g = Engine.Clone((GameObject)original);
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}

		public static void Destroy(Object o)
		{
			// Passing a component throws InvalidCastException in this stub, unlike Unity, which
			// removes just that component.
			Engine.Destroy((GameObject)o);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? ((Component)o).gameObject;
			g.transform.root.gameObject._Kept = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach(GameObject g in Engine._Objects)
			{
				if(g.activeInHierarchy)
					found.AddRange(g.GetComponents<T>());
			}
			return found.ToArray();
		}

		internal Object Copy()
		{
			return (Object)MemberwiseClone();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> _Components = new List<Component>();
		internal bool _Active = true, _Kept, _Prefab;
		/// <summary>
		/// Any string is accepted in this stub, unlike Unity, which throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			Engine._Objects.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)_Components[0]; }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public bool activeSelf
		{
			get { return _Active; }
		}

		public bool activeInHierarchy
		{
			get { return _Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if(_Active == value)
				return;
			bool was = activeInHierarchy;
			_Active = value;
			if(was != activeInHierarchy)
				Engine.Activate(this, value);
		}

		public bool CompareTag(string t)
		{
			return tag == t;
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c._GameObject = this;
			_Components.Add(c);
			if(activeInHierarchy)
				Engine.Wake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>() where T : Component
		{
			foreach(Component c in _Components)
			{
				if(c is T)
					return (T)c;
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach(Component c in _Components)
			{
				if(c is T)
					found.Add((T)c);
			}
			return found.ToArray();
		}

		// This object and all below it, active or not.
		internal List<GameObject> Tree()
		{
			List<GameObject> all = new List<GameObject> { this };
			foreach(Transform child in transform)
				all.AddRange(child.gameObject.Tree());
			return all;
		}

		// Searches this object and its active children.
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>(GetComponents<T>());
			foreach(Transform child in transform)
			{
				if(child.gameObject._Active)
					found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		// Finds an active object by its name or by a path of names from a root.
		public static GameObject Find(string path)
		{
			string[] names = path.Split('/');
			foreach(GameObject g in Engine._Objects)
			{
				// Only root objects can match the first name in this stub, unlike Unity, whose
				// Find with a plain name matches an active object at any depth.
				if(g.transform.parent != null || g.name != names[0])
					continue;
				Transform t = g.transform;
				for(int i = 1; i < names.Length && t != null; i++)
					t = t.Find(names[i]);
				if(t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine._Objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}
	}

	public class Component : Object
	{
		internal GameObject _GameObject;

		public GameObject gameObject
		{
			get { return _GameObject; }
		}

		public Transform transform
		{
			get { return _GameObject.transform; }
		}

		public override string name
		{
			get { return _GameObject.name; }
			set { _GameObject.name = value; }
		}

		public AudioSource audio
		{
			get { return _GameObject.audio; }
		}

		public Rigidbody rigidbody
		{
			get { return _GameObject.rigidbody; }
		}

		public Renderer renderer
		{
			get { return _GameObject.renderer; }
		}

		public bool CompareTag(string t)
		{
			return _GameObject.CompareTag(t);
		}

		public T GetComponent<T>() where T : Component
		{
			return _GameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return _GameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return _GameObject.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		private bool _Enabled = true;
		internal bool _Awoken, _Started;

		public bool enabled
		{
			get { return _Enabled; }
			set
			{
				if(_Enabled == value)
					return;
				_Enabled = value;
				if(_Awoken && gameObject.activeInHierarchy && !_Destroyed)
					Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine to its first yield at once; the frame loop resumes it later.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			c.Next();
			Engine._Coroutines.Add(c);
			return c;
		}
	}

	// Position is the parent's position plus localPosition; rotations are Euler angles that add up.
	public class Transform : Component, IEnumerable
	{
		internal Transform _Parent;
		internal List<Transform> _Children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return _Parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if(_Parent != null)
					_Parent._Children.Remove(this);
				_Parent = value;
				if(value != null)
					value._Children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform root
		{
			get { return _Parent == null ? this : _Parent.root; }
		}

		public Vector3 position
		{
			get { return _Parent == null ? localPosition : _Parent.position + localPosition; }
			set { localPosition = _Parent == null ? value : value - _Parent.position; }
		}

		public Quaternion rotation
		{
			get { return _Parent == null ? localRotation : Quaternion.Euler(_Parent.rotation.eulerAngles + localRotation.eulerAngles); }
			set { localRotation = _Parent == null ? value : Quaternion.Euler(value.eulerAngles - _Parent.rotation.eulerAngles); }
		}

		// Forward on the ground plane, from the yaw.
		public Vector3 forward
		{
			get
			{
				float y = rotation.eulerAngles.y * Mathf.Deg2Rad;
				return new Vector3((float)Math.Sin(y), 0, (float)Math.Cos(y));
			}
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = Quaternion.Euler(localRotation.eulerAngles + eulers);
		}

		public Transform Find(string n)
		{
			// Matches only a direct child by its exact name in this stub, unlike Unity, whose
			// Transform.Find also follows paths separated by '/'.
			return _Children.Find(t => t.name == n);
		}

		public IEnumerator GetEnumerator()
		{
			return _Children.ToArray().GetEnumerator();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}
}

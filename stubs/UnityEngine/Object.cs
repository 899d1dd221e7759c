// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and their life cycle.
// Plain code that runs the game's scripts; nothing is drawn. Only the members that src/, example/
// and tests/ call are here. Transforms turn about y alone, as the game does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Clones a GameObject with its children and components into the scene.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			return Engine.Clone((GameObject)original);
		}

		/// <summary>
		/// The components of type T on active objects in the scene.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject o in Engine.objects)
				if (o.inHierarchy)
					foreach (Component c in o.components)
						if (c is T match)
							found.Add(match);
			return found.ToArray();
		}

		/// <summary>
		/// Removes a GameObject at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Engine.destroyQueue.Add((GameObject)obj);
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal bool inHierarchy;
		internal bool inScene;
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			Engine.Refresh(this);
		}

		public bool CompareTag(string t)
		{
			return tag == t;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T found)
					return found;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.go = this;
			components.Add(c);
			if (inHierarchy)
				Engine.Wake(c);
			return c;
		}

		/// <summary>
		/// Calls the named method on every script of this object that has it.
		/// </summary>
		public void SendMessage(string method, object value)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour m)
					Engine.Call(m, method, value);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject o in Engine.objects)
				if (o.inHierarchy && o.name == name)
					return o;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized]
		internal GameObject go;

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public T GetComponent<T>() where T : Component
		{
			return go.GetComponent<T>();
		}

		/// <summary>
		/// This object's and its active descendants' components of type T.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			collect(transform, found);
			return found.ToArray();
		}

		private static void collect<T>(Transform t, List<T> found) where T : Component
		{
			foreach (Component c in t.go.components)
				if (c is T match)
					found.Add(match);
			foreach (Transform child in t.children)
				if (child.go.active)
					collect(child, found);
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		/// <summary>
		/// A change sends OnEnable or OnDisable while the object is active; a disabled script gets no
		/// Update.
		/// </summary>
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (go != null && go.inHierarchy && this is MonoBehaviour m && m.awoken)
					Engine.Call(m, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized]
		internal bool awoken;
		[NonSerialized]
		internal bool started;

		public bool useGUILayout = true;

		/// <summary>
		/// Runs the named IEnumerator method of this script to its first yield at once.
		/// </summary>
		public void StartCoroutine(string methodName)
		{
			if (go.inHierarchy)
				Engine.StartRoutine(this, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopRoutines(this, methodName);
		}
	}

	public class Transform : Component
	{
		private Vector3 local;
		private float localYaw;
		[NonSerialized]
		internal Transform parentTransform;
		[NonSerialized]
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition
		{
			get { return local; }
			set { local = value; }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? local : parentTransform.position + turn(local, parentTransform.yaw); }
			set { local = parentTransform == null ? value : turn(value - parentTransform.position, -parentTransform.yaw); }
		}

		private float yaw
		{
			get { return parentTransform == null ? localYaw : parentTransform.yaw + localYaw; }
		}

		public Vector3 localEulerAngles
		{
			get { return new Vector3(0, wrap(localYaw), 0); }
			set { localYaw = value.y; }
		}

		public Vector3 eulerAngles
		{
			get { return new Vector3(0, wrap(yaw), 0); }
			set { localYaw = value.y - (parentTransform == null ? 0 : parentTransform.yaw); }
		}

		/// <summary>
		/// Setting the parent keeps the world pose and may change whether the object is active.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				float y = yaw;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = p;
				eulerAngles = new Vector3(0, y, 0);
				Engine.Refresh(go);
			}
		}

		public Vector3 forward
		{
			get { return TransformDirection(Vector3.forward); }
		}

		public Vector3 up
		{
			get { return new Vector3(0, 1, 0); }
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localYaw += eulerAngles.y;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			angle *= Math.Sign(axis.y);
			position = point + turn(position - point, angle);
			localYaw += angle;
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return turn(direction, yaw);
		}

		/// <summary>
		/// Turns v about y by the given degrees, clockwise seen from above, as Unity does.
		/// </summary>
		private static Vector3 turn(Vector3 v, float degrees)
		{
			double a = degrees * Math.PI / 180.0;
			float c = (float)Math.Cos(a);
			float s = (float)Math.Sin(a);
			return new Vector3(v.x * c + v.z * s, v.y, -v.x * s + v.z * c);
		}

		private static float wrap(float degrees)
		{
			degrees %= 360f;
			return degrees < 0 ? degrees + 360f : degrees;
		}
	}
}

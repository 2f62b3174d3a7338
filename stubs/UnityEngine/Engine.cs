// Stand-in for the Unity engine, not the engine: its object model and player loop, only as far as
// the scripts in src/ and the example host use them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Models Unity's object tree and player loop in a small form: GameObjects hold components,
	/// Transforms link parents and children, and Engine keeps the scene roots, pending Invoke calls
	/// and objects due for destruction. Frame flushes destructions, advances Time.time, sends Start
	/// to newly running behaviours, dispatches trigger messages, runs Update and LateUpdate, calls
	/// due Invokes and flushes again. Instantiate deep-copies an object, points its inner
	/// references at the copy's own, then sends Awake.
	/// </summary>
	public class Object
	{
		public string name;
		internal bool destroyed;
		internal Object Clone() => (Object)MemberwiseClone();

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = Engine.Copy(original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Wake(copy);
			return copy;
		}

		public static GameObject Instantiate(GameObject original, Transform parent)
		{
			var copy = Engine.Copy(original, parent);
			Engine.Wake(copy);
			return copy;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj is not null)
				Engine.doomed.Add(obj);
		}

		public static T FindObjectOfType<T>() => Engine.Active().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c is not null);
	}

	public class GameObject : Object
	{
		public Transform transform;
		internal List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Only attaches the component; unlike Unity, which calls Awake at once when the object is
		/// active, Awake here comes only from Engine.Wake.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		/// <summary>
		/// Unlike Unity, no OnEnable or OnDisable is sent; activating only runs Awake for
		/// behaviours not yet woken.
		/// </summary>
		public void SetActive(bool value)
		{
			if (value != activeSelf)
				Engine.Screen(this, name + (value ? " shown" : " hidden"));
			activeSelf = value;
			Engine.Wake(this);
		}

		public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);

		/// <summary>Calls the named method, private ones too, on every MonoBehaviour of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A behaviour without the method gets nothing and no error is raised, unlike Unity's
			// SendMessage, which by default logs an error when no receiver takes the message.
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
				behaviour.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

		internal void Call(string methodName, object value = null)
		{
			var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null && !destroyed)
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}

	public class Transform : Component
	{
		internal Transform parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent is null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 forward => rotation * Vector3.forward;

		public Transform GetChild(int index) => children[index];

		/// <summary>Keeps the world position and rotation, as Unity does by default.</summary>
		public void SetParent(Transform newParent)
		{
			var (worldPosition, worldRotation) = (position, rotation);
			(parent is null ? Engine.roots : parent.children).Remove(this);
			(newParent is null ? Engine.roots : newParent.children).Add(this);
			parent = newParent;
			position = worldPosition;
			rotation = worldRotation;
		}

		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
	}

	/// <summary>
	/// Not a Unity type: the stand-in's host side. Load makes the given root objects the running scene
	/// (other objects, such as prefabs, stay out of it) and Frame runs one frame of Unity's player loop.
	/// </summary>
	public static class Engine
	{
		internal static List<Transform> roots = new List<Transform>();
		internal static List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static List<Object> doomed = new List<Object>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static int frames;

		/// <summary>Destroys the old scene's objects, then wakes the new scene (Awake).</summary>
		public static void Load(params GameObject[] scene)
		{
			roots.ForEach(t => Kill(t.gameObject));
			roots = scene.Select(g => g.transform).ToList();
			invokes.Clear();
			doomed.Clear();
			touching.Clear();
			Input.axes.Clear();
			frames = 0;
			Time.time = 0;
			foreach (var g in scene)
				Wake(g);
		}

		public static void Frame()
		{
			Flush();
			Time.time = ++frames * Time.deltaTime;
			foreach (var b in Behaviours())
				if (!b.started && Runs(b))
				{
					b.started = true;
					b.Call("Start");
				}
			Triggers();
			foreach (var message in new[] { "Update", "LateUpdate" })
				foreach (var b in Behaviours())
					if (b.started && Runs(b))
						b.Call(message);
			foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
			{
				invokes.Remove(due);
				due.behaviour.Call(due.method);
			}
			Flush();
		}

		static bool Runs(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy && !b.destroyed;

		internal static List<GameObject> Active()
		{
			var found = new List<GameObject>();
			void Walk(Transform t)
			{
				if (!t.gameObject.activeSelf)
					return;
				found.Add(t.gameObject);
				t.children.ToList().ForEach(Walk);
			}
			roots.ToList().ForEach(Walk);
			return found;
		}

		static List<MonoBehaviour> Behaviours() => Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		static bool InScene(GameObject g)
		{
			var t = g.transform;
			while (t.parent is not null)
				t = t.parent;
			return roots.Contains(t);
		}

		/// <summary>Awake, once, for the behaviours of an active object in the scene and its active children.</summary>
		internal static void Wake(GameObject g)
		{
			if (!InScene(g) || !g.activeInHierarchy)
				return;
			foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
			{
				b.awoken = true;
				b.Call("Awake");
			}
			g.transform.children.ToList().ForEach(t => Wake(t.gameObject));
		}

		/// <summary>The screen stand-in: a line for each change a player would see in the scene.</summary>
		internal static void Screen(GameObject g, string line)
		{
			if (InScene(g))
				Console.WriteLine("[screen] " + line);
		}

		/// <summary>
		/// Deep copy for Instantiate: references to objects inside the original point at the copy's own.
		/// </summary>
		internal static GameObject Copy(GameObject original, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			var copy = Clone(original, map);
			foreach (var o in map.Values)
				Remap(o, map);
			copy.name += "(Clone)";
			copy.transform.parent = parent;
			(parent is null ? roots : parent.children).Add(copy.transform);
			return copy;
		}

		static GameObject Clone(GameObject g, Dictionary<Object, Object> map)
		{
			var copy = (GameObject)g.Clone();
			map[g] = copy;
			copy.components = g.components.Select(c =>
			{
				var component = (Component)c.Clone();
				if (component is MonoBehaviour b)
					b.awoken = b.started = false;
				return (Component)(map[c] = component);
			}).ToList();
			((Transform)map[g.transform]).children = g.transform.children.Select(t =>
			{
				Clone(t.gameObject, map);
				return (Transform)map[t];
			}).ToList();
			return copy;
		}

		static void Remap(object o, Dictionary<Object, Object> map)
		{
			for (var type = o.GetType(); type != null; type = type.BaseType)
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var value = field.GetValue(o);
					if (value is Object v && map.TryGetValue(v, out var own))
						field.SetValue(o, own);
					else if (value is Object[] array)
					{
						array = (Object[])array.Clone();
						for (int i = 0; i < array.Length; i++)
							if (array[i] is not null && map.TryGetValue(array[i], out var item))
								array[i] = item;
						field.SetValue(o, array);
					}
				}
		}

		static void Flush()
		{
			foreach (var o in doomed)
				if (o is GameObject g)
				{
					Kill(g);
					(g.transform.parent is null ? roots : g.transform.parent.children).Remove(g.transform);
				}
				else
					o.destroyed = true;
			doomed.Clear();
		}

		static void Kill(GameObject g)
		{
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			g.transform.children.ForEach(t => Kill(t.gameObject));
		}

		/// <summary>
		/// The only physics: a CharacterController (radius 0.5 around its center) and a SphereCollider
		/// that overlap are sent OnTriggerEnter, OnTriggerStay each frame, and OnTriggerExit when they part.
		/// </summary>
		static void Triggers()
		{
			// Unlike Unity, no collider has to be marked as a trigger and no Rigidbody is checked;
			// any overlapping pair counts.
			var colliders = Active().SelectMany(g => g.components.OfType<Collider>()).ToList();
			var now = new HashSet<(Collider, Collider)>(
				from a in colliders.OfType<CharacterController>()
				from b in colliders.OfType<SphereCollider>()
				where (a.transform.position + a.center - b.transform.position).magnitude < 0.5f + b.radius
				select ((Collider)a, (Collider)b));
			foreach (var pair in now.Except(touching))
				Send(pair, "OnTriggerEnter");
			foreach (var pair in now)
				Send(pair, "OnTriggerStay");
			foreach (var pair in touching.Except(now))
				Send(pair, "OnTriggerExit");
			touching = now;
		}

		static void Send((Collider a, Collider b) pair, string message)
		{
			pair.a.gameObject.SendMessage(message, pair.b);
			pair.b.gameObject.SendMessage(message, pair.a);
		}
	}
}

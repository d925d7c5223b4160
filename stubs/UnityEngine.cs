// Stand-in for Unity's engine (namespace UnityEngine): not Unity, only a plain replacement with the
// members that this project's scripts call, so that they compile and run without the engine. The
// host (the example) builds a scene's objects in code and drives EngineLoop.Frame as Unity's player
// loop would. Nothing is drawn: objects only keep their state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		// As in Unity, an object reference tests true where the object is there.
		public static implicit operator bool (Object o)
		{
			return !ReferenceEquals (o, null);
		}

		public override string ToString ()
		{
			return name;
		}
	}

	public class GameObject : Object
	{
		bool _activeSelf = true;
		internal readonly List<Component> components = new List<Component> ();
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		// A type in components adds that component; RectTransform stands in for the Transform, as on a
		// UI object.
		public GameObject (string name = "New Game Object", params Type[] components)
		{
			this.name = name;
			transform = Array.IndexOf (components, typeof(RectTransform)) >= 0 ? new RectTransform () : new Transform ();
			Attach (transform);
			foreach (Type type in components.Where (t => t != typeof(RectTransform)))
				Attach ((Component)Activator.CreateInstance (type));
			EngineLoop.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			_activeSelf = value;
		}

		// Components added while a scene is built wake at the next frame, as a loaded scene's do.
		public T AddComponent<T> () where T : Component, new()
		{
			return (T)Attach (new T ());
		}

		Component Attach (Component component)
		{
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : class
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T GetComponentInChildren<T> () where T : class
		{
			return GetComponent<T> () ?? transform.children.Select (c => c.gameObject.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		}

		// The first active object of that name, as Unity finds it.
		public static GameObject Find (string name)
		{
			return EngineLoop.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public override string name {
			get { return gameObject.name; }
		}

		public T GetComponent<T> () where T : class
		{
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> () where T : class
		{
			return gameObject.GetComponentInChildren<T> ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		// Runs the named method, private ones too, once time seconds have passed.
		public void Invoke (string methodName, float time)
		{
			EngineLoop.Schedule (this, methodName, time);
		}

		internal void Call (string methodName)
		{
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method != null)
				method.Invoke (this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	// Unity's player loop: each frame, Awake on the components of active objects that have not woken,
	// Start before a component's first Update, Update on enabled components of active objects, then
	// each Invoke whose time has come.
	public static class EngineLoop
	{
		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double time;
		}

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<Invocation> invocations = new List<Invocation> ();
		static double now;

		public static bool HasPendingInvokes { get { return invocations.Count > 0; } }

		// Drops the scene, its pending Invokes and the level asked for, before a new scene is built.
		public static void Clear ()
		{
			objects.Clear ();
			invocations.Clear ();
			now = 0;
			Application.loadedLevelName = null;
		}

		internal static void Schedule (MonoBehaviour target, string method, float delay)
		{
			invocations.Add (new Invocation { target = target, method = method, time = now + delay });
		}

		public static void Frame (float deltaTime)
		{
			Time.deltaTime = deltaTime;
			foreach (MonoBehaviour b in Behaviours ().Where (b => !b.awoken && b.gameObject.activeInHierarchy)) {
				b.awoken = true;
				b.Call ("Awake");
			}
			foreach (MonoBehaviour b in Behaviours ().Where (b => b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy)) {
				b.started = true;
				b.Call ("Start");
			}
			foreach (MonoBehaviour b in Behaviours ().Where (b => b.started && b.enabled && b.gameObject.activeInHierarchy))
				b.Call ("Update");
			now += deltaTime;
			Invocation due;
			while ((due = invocations.Where (i => i.time <= now + 0.0001).OrderBy (i => i.time).FirstOrDefault ()) != null) {
				invocations.Remove (due);
				due.target.Call (due.method);
			}
		}

		static List<MonoBehaviour> Behaviours ()
		{
			return objects.SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ();
		}
	}

	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localEulerAngles;

		public Quaternion localRotation {
			get { return Quaternion.Euler (localEulerAngles.x, localEulerAngles.y, localEulerAngles.z); }
			set { localEulerAngles = value.eulerAngles; }
		}

		// The angles add up along the parents: exact for turns round one axis, as this game's are.
		public Quaternion rotation {
			get { return _parent == null ? localRotation : Quaternion.Euler (_parent.rotation.eulerAngles.x + localEulerAngles.x, _parent.rotation.eulerAngles.y + localEulerAngles.y, _parent.rotation.eulerAngles.z + localEulerAngles.z); }
		}

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : _parent.rotation.Unrotate (value - _parent.position); }
		}

		// Setting the parent keeps the world position, as Unity's does.
		public Transform parent {
			get { return _parent; }
			set {
				Vector3 world = position;
				if (_parent != null)
					_parent.children.Remove (this);
				_parent = value;
				if (value != null)
					value.children.Add (this);
				position = world;
			}
		}

		public Transform GetChild (int index)
		{
			return children [index];
		}

		// Faces the target; the angles are world ones, as for an object without a parent.
		public void LookAt (Transform target)
		{
			Vector3 d = target.position - position;
			localEulerAngles = new Vector3 ((float)(-Math.Atan2 (d.y, Math.Sqrt (d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2 (d.x, d.z) * 180 / Math.PI), 0);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition {
			get { return new Vector2 (localPosition.x, localPosition.y); }
			set { localPosition = new Vector3 (value.x, value.y, localPosition.z); }
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	// Kept as Euler angles in degrees; a vector is turned round z, then x, then y, as Unity does.
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler (float x, float y, float z)
		{
			return new Quaternion { eulerAngles = new Vector3 (x, y, z) };
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Turn (ref v.x, ref v.y, q.eulerAngles.z);
			Turn (ref v.y, ref v.z, q.eulerAngles.x);
			Turn (ref v.z, ref v.x, q.eulerAngles.y);
			return v;
		}

		internal Vector3 Unrotate (Vector3 v)
		{
			Turn (ref v.z, ref v.x, -eulerAngles.y);
			Turn (ref v.y, ref v.z, -eulerAngles.x);
			Turn (ref v.x, ref v.y, -eulerAngles.z);
			return v;
		}

		static void Turn (ref float a, ref float b, float degrees)
		{
			double r = degrees * Math.PI / 180, ca = a, cb = b;
			a = (float)(ca * Math.Cos (r) - cb * Math.Sin (r));
			b = (float)(ca * Math.Sin (r) + cb * Math.Cos (r));
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	// Written to standard error, as Unity writes its player log.
	public static class Debug
	{
		public static void Log (object message)
		{
			Console.Error.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.Error.WriteLine ("Error: " + message);
		}
	}

	public static class Application
	{
		// The scene asked for last; the host leaves this scene when it is set.
		public static string loadedLevelName;

		public static void LoadLevel (string name)
		{
			loadedLevelName = name;
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	// A device: it only notes in the log that it played.
	public class AudioSource : Behaviour
	{
		public void Play ()
		{
			Debug.Log (name + " played");
		}
	}

	// Keeps its values in PlayerPrefs.txt in the working directory, one key=value a line: read when
	// first used, written by Save.
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, string> _values;

		static Dictionary<string, string> Values {
			get {
				if (_values == null) {
					_values = new Dictionary<string, string> ();
					if (File.Exists (FileName))
						foreach (string line in File.ReadAllLines (FileName).Where (l => l.Contains ('=')))
							_values [line.Substring (0, line.IndexOf ('='))] = line.Substring (line.IndexOf ('=') + 1);
				}
				return _values;
			}
		}

		public static bool HasKey (string key)
		{
			return Values.ContainsKey (key);
		}

		public static int GetInt (string key)
		{
			int value;
			return HasKey (key) && int.TryParse (Values [key], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public static void SetInt (string key, int value)
		{
			Values [key] = value.ToString (CultureInfo.InvariantCulture);
		}

		public static string GetString (string key)
		{
			return HasKey (key) ? Values [key] : "";
		}

		public static void SetString (string key, string value)
		{
			Values [key] = value;
		}

		public static void DeleteAll ()
		{
			Values.Clear ();
		}

		public static void Save ()
		{
			File.WriteAllLines (FileName, Values.Select (p => p.Key + "=" + p.Value));
		}
	}
}

// Stand-in for Unity's UI (namespace UnityEngine.UI): the state of its images, texts and buttons.
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}

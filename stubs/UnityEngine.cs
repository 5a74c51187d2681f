// Stand-in for the Unity engine's core (UnityEngine): only what src/ calls, plus the frame loop
// (Engine) and the few hooks that the console host needs. Every object is a UI object, so each
// one carries a RectTransform. Sounds, animations, URLs and logs print one line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static implicit operator bool (Object o) => o != null;

		public static Object Instantiate (Object original) => Instantiate (original, ((GameObject)original).transform.localPosition, ((GameObject)original).transform.rotation);

		/// The clone, its children and components (public fields copied), active with no parent.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Copy ((GameObject)original, null);
			copy.transform.localPosition = position;
			copy.transform.rotation = rotation;
			copy.SetActive (true);
			return copy;
		}

		static GameObject Copy (GameObject original, Transform parent)
		{
			GameObject copy = new GameObject (original.name);
			copy.activeSelf = parent != null && original.activeSelf;
			copy.transform.Attach (parent);
			foreach (Component c in original.components) {
				Component k = c is Transform ? copy.transform : copy.Add (c.GetType ());
				foreach (FieldInfo f in c.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
					f.SetValue (k, f.GetValue (c));
				}
			}
			foreach (Transform child in original.transform) {
				Copy (child.gameObject, copy.transform);
			}
			return copy;
		}

		public static void Destroy (Object o)
		{
			GameObject go = (GameObject)o;
			go.SetActive (false);
			go.transform.Attach (null);
			GameObject.all.Remove (go);
			foreach (Transform child in go.transform) {
				Destroy (child.gameObject);
			}
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();

		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Transform transform => (Transform)components [0];

		public GameObject (string name)
		{
			this.name = name;
			all.Add (this);
			Add (typeof (RectTransform));
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component => (T)Add (typeof (T));

		internal Component Add (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			if (activeInHierarchy) {
				c.Wake (true);
			}
			return c;
		}

		/// Awake (once) and OnEnable when the object becomes active in the hierarchy, OnDisable when it stops.
		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) {
				Toggle (value);
			}
		}

		void Toggle (bool on)
		{
			foreach (Component c in components.ToArray ()) {
				c.Wake (on);
			}
			foreach (Transform child in transform) {
				if (child.gameObject.activeSelf) {
					child.gameObject.Toggle (on);
				}
			}
		}
	}

	public class Component : Object
	{
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo> ();
		internal bool awake, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T> ();
				if (found != null) {
					return found;
				}
			}
			return default;
		}

		internal void Wake (bool on)
		{
			if (on && !awake) {
				awake = true;
				Send ("Awake");
			}
			if (!(this is Behaviour b) || b.enabled) {
				Send (on ? "OnEnable" : "OnDisable");
			}
			if (!on) {
				(this as MonoBehaviour)?.StopAllCoroutines ();
			}
		}

		/// Calls the script's own method of that name, public or not, as Unity sends its messages.
		internal void Send (string message)
		{
			if (!messages.TryGetValue ((GetType (), message), out MethodInfo method)) {
				messages [(GetType (), message)] = method = GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			}
			method?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal static List<Routine> routines = new List<Routine> ();

		/// Runs the routine to its first yield at once; Engine.Frame resumes it later.
		public void StartCoroutine (IEnumerator routine)
		{
			Routine r = new Routine { owner = this, body = routine };
			routines.Add (r);
			r.Resume ();
		}

		/// A routine that calls this for its own behaviour still runs on to its next yield.
		public void StopAllCoroutines () => routines.RemoveAll (r => r.owner == this);
	}

	class Routine
	{
		internal MonoBehaviour owner;
		internal IEnumerator body;
		float wait;

		internal void Tick ()
		{
			if (MonoBehaviour.routines.Contains (this) && (wait -= Time.deltaTime) <= 0) {
				Resume ();
			}
		}

		internal void Resume ()
		{
			if (!body.MoveNext ()) {
				MonoBehaviour.routines.Remove (this);
			} else {
				wait = body.Current is WaitForSeconds w ? w.seconds : 0;
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	/// What Unity's player does each frame, and what it holds for the process.
	public static class Engine
	{
		/// A fresh player, as at the process's start: no objects, assets, prefs or quit.
		public static void Reset ()
		{
			GameObject.all.Clear ();
			MonoBehaviour.routines.Clear ();
			Resources.assets.Clear ();
			PlayerPrefs.values.Clear ();
			Application.hasQuit = false;
		}

		/// One frame: Start, FixedUpdate and the physics step, Update, then the coroutines.
		public static void Frame ()
		{
			Input.NextFrame ();
			Routine[] waiting = MonoBehaviour.routines.ToArray ();
			foreach (Component c in Live ().Where (c => !c.started)) {
				c.started = true;
				c.Send ("Start");
			}
			Send ("FixedUpdate");
			foreach (Rigidbody2D body in Live ().OfType<Rigidbody2D> ()) {
				body.Step ();
			}
			Send ("Update");
			foreach (Routine r in waiting) {
				r.Tick ();
			}
		}

		static void Send (string message)
		{
			foreach (Component c in Live ()) {
				c.Send (message);
			}
		}

		// Lazy, so that what a script deactivates or destroys mid-pass is skipped.
		static IEnumerable<Component> Live () => GameObject.all.ToArray ().Where (g => g.activeInHierarchy)
			.SelectMany (g => g.components.ToArray ()).Where (c => !(c is Behaviour b) || b.enabled);
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parent;
		List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		/// Keeps the world position, as Unity's SetParent does by default.
		public void SetParent (Transform p)
		{
			Vector3 keep = position;
			Attach (p);
			position = keep;
		}

		internal void Attach (Transform p)
		{
			parent?.children.Remove (this);
			parent = p;
			p?.children.Add (this);
		}

		// A copy, so that children may be destroyed while they are enumerated.
		public IEnumerator GetEnumerator () => children.ToArray ().GetEnumerator ();
	}

	public class RectTransform : Transform
	{
		public Rect rect;
		public Vector2 offsetMin, offsetMax;
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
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

		public static Vector2 operator * (Vector2 v, float d) => new Vector2 (v.x * d, v.y * d);
	}

	public struct Vector3
	{
		public static readonly Vector3 zero = new Vector3 (0, 0, 0);
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 v, float d) => new Vector3 (v.x * d, v.y * d, v.z * d);

		/// The target itself once it lies within the step.
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float length = (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
			return length <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / length);
		}
	}

	public struct Quaternion
	{
		public static readonly Quaternion identity = new Quaternion { w = 1 };
		public float x, y, z, w;

		/// Degrees, turned about z, then x, then y, as in Unity.
		public static Quaternion Euler (float x, float y, float z)
		{
			double h = Math.PI / 360;
			float sx = (float)Math.Sin (x * h), cx = (float)Math.Cos (x * h), sy = (float)Math.Sin (y * h);
			float cy = (float)Math.Cos (y * h), sz = (float)Math.Sin (z * h), cz = (float)Math.Cos (z * h);
			return new Quaternion { x = cy * sx * cz + sy * cx * sz, y = sy * cx * cz - cy * sx * sz, z = cy * cx * sz - sy * sx * cz, w = cy * cx * cz + sy * sx * sz };
		}

		/// The degrees that Euler takes, each in 0..360.
		public Vector3 eulerAngles {
			get {
				double d = 180 / Math.PI;
				Func<double, float> turn = a => (float)((a * d % 360 + 360) % 360);
				return new Vector3 (turn (Math.Asin (Math.Clamp (2 * (w * x - y * z), -1, 1))),
					turn (Math.Atan2 (2 * (w * y + x * z), 1 - 2 * (x * x + y * y))), turn (Math.Atan2 (2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
			}
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public static int Clamp (int value, int min, int max) => Math.Min (Math.Max (value, min), max);
		public static float Clamp (float value, float min, float max) => Math.Min (Math.Max (value, min), max);
		public static float Clamp01 (float value) => Clamp (value, 0, 1);
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		public static int Range (int min, int max) => random.Next (min, max);
	}

	public static class Time
	{
		public static float deltaTime = 1f / 60;
	}

	public static class Screen
	{
		public static int width = 1280;
	}

	/// Returns what the scene registered under a path; a sprite or sound is a blank placeholder named by its path.
	public static class Resources
	{
		public static Dictionary<string, Object> assets = new Dictionary<string, Object> ();

		public static T Load<T> (string path) where T : Object
		{
			if (!assets.TryGetValue (path, out Object found) && typeof (T) != typeof (GameObject)) {
				found = (Object)Activator.CreateInstance (typeof (T));
				found.name = path;
			}
			return found as T;
		}
	}

	/// Kept in memory for the run.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values = new Dictionary<string, int> ();

		public static int GetInt (string key) => values.TryGetValue (key, out int value) ? value : 0;
		public static void SetInt (string key, int value) => values [key] = value;
	}

	public enum SystemLanguage { English, Russian }

	public static class Application
	{
		public static bool hasQuit;
		public static bool isEditor => false;
		public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;

		public static void Quit ()
		{
			hasQuit = true;
			Console.WriteLine ("quit");
		}

		public static void OpenURL (string url) => Console.WriteLine ("open url: " + url);
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		static List<KeyCode> released = new List<KeyCode> (), up = new List<KeyCode> ();

		/// The host's key went up: GetKeyUp is true through the next frame.
		public static void ReleaseKey (KeyCode key) => released.Add (key);
		public static bool GetKeyUp (KeyCode key) => up.Contains (key);

		internal static void NextFrame ()
		{
			up = released;
			released = new List<KeyCode> ();
		}
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public enum ForceMode2D { Impulse }

	/// Falls under gravity times gravityScale, in pixels per second squared, and moves with its velocity; a kinematic body stays put.
	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public float gravityScale = 1, angularVelocity;
		float angle;
		public Vector2 velocity;

		// A unit mass: an impulse adds to the velocity, in pixels per second, and to the spin, in degrees per second.
		public void AddForce (Vector2 force, ForceMode2D mode) => velocity = new Vector2 (velocity.x + force.x, velocity.y + force.y);
		public void AddTorque (float torque, ForceMode2D mode) => angularVelocity += torque;

		void OnEnable ()
		{
			velocity = new Vector2 (0, 0);
			angularVelocity = 0;
		}

		internal void Step ()
		{
			if (isKinematic) {
				OnEnable ();
				return;
			}
			velocity.y -= 9.81f * gravityScale * Time.deltaTime;
			transform.position += new Vector3 (velocity.x, velocity.y, 0) * Time.deltaTime;
			angle += angularVelocity * Time.deltaTime;
			transform.rotation = Quaternion.Euler (0, 0, angle);
		}
	}

	public class Animator : Behaviour
	{
		public void Stop () { }
		public void Rebind () { }
		public void Play (string stateName) => Console.WriteLine ("animation: " + stateName);
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;

		public void Play () => Console.WriteLine ("sound: " + clip.name);
		public void PlayOneShot (AudioClip sound) => Console.WriteLine ("sound: " + sound.name);
		public void Stop () { }
	}

	public class HideInInspector : Attribute { }
}

// Stand-in for the Unity 5 engine (UnityEngine), which no registry serves: only the members that src/ and example/ call.
// It keeps the scene's objects and plays them frame by frame (Engine.Frame); nothing is drawn or heard:
// each sound played and each object shown or hidden prints a line with the game time instead.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661 // == and != are Unity's null check, Equals stays by reference

namespace UnityEngine {

	public class Object {
		internal bool destroyed;

		/// <summary>
		/// Unity delays destruction until after the current Update loop, and for a GameObject it
		/// also destroys its components and children. Here the flag is set at once, only on the
		/// object given, and a destroyed GameObject stays in the list that Find searches.
		/// </summary>
		public static void Destroy (Object obj) {
			obj.destroyed = true;
			if (obj is Component c) c.gameObject.components.Remove(c);
		}

		//as in Unity, a destroyed object compares equal to null
		static bool Alive (Object obj) { return (object)obj != null && !obj.destroyed; }
		public static bool operator == (Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator != (Object a, Object b) { return !(a == b); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		List<KeyValuePair<float, string>> invokes = new List<KeyValuePair<float, string>>();
		List<KeyValuePair<float, IEnumerator>> routines = new List<KeyValuePair<float, IEnumerator>>();

		internal void Call (string methodName) {
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}

		public void Invoke (string methodName, float time) { invokes.Add(new KeyValuePair<float, string>(Time.time + time, methodName)); }
		public void CancelInvoke () { invokes.Clear(); }
		public void CancelInvoke (string methodName) { invokes.RemoveAll(i => i.Value == methodName); }

		//runs up to the first yield; the rest runs after the Updates of the frames it waits for
		public void StartCoroutine (IEnumerator routine) {
			// Unlike Unity, which returns a Coroutine, this stub returns nothing, so a caller
			// cannot keep a handle to stop the routine.
			if (routine.MoveNext()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				routines.Add(new KeyValuePair<float, IEnumerator>(Time.time + (wait != null ? wait.seconds : Time.deltaTime), routine));
			}
		}

		public static void print (object message) { Engine.Log(message.ToString()); }

		internal void RunDue () {
			foreach (var i in invokes.Where(i => i.Key <= Time.time).ToList()) {
				if (invokes.Remove(i)) Call(i.Value);
			}
			foreach (var r in routines.Where(r => r.Key <= Time.time).ToList()) {
				routines.Remove(r);
				StartCoroutine(r.Value);
			}
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		bool active = true;

		public string name;
		public string tag;
		public int layer;
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value) {
			// Unity calls OnEnable and OnDisable on the object's scripts when it is shown or
			// hidden. This stub calls neither and prints a line instead.
			if (value != active && Engine.playing) Engine.Log((value ? "show " : "hide ") + name);
			active = value;
		}

		public void SendMessage (string methodName) {
			// Here a message that no behaviour takes is dropped without a word. By default Unity
			// logs an error when there is no receiver.
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Call(methodName);
		}

		//an active object by its name, or by the path of names that ends in it
		public static GameObject Find (string name) {
			string[] path = name.TrimEnd('/').Split('/');
			return all.FirstOrDefault(g => g.activeInHierarchy && g.transform.EndsWith(path, path.Length));
		}

		public static GameObject FindGameObjectWithTag (string tag) { return all.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }
	}

	//positions are world positions: a child need not follow its parent
	public class Transform : Component {
		Transform parentTransform;
		List<Transform> children = new List<Transform>();

		public Vector3 position;
		public Vector3 eulerAngles;

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Quaternion rotation {
			get { return new Quaternion { eulerAngles = eulerAngles }; }
			set { eulerAngles = value.eulerAngles; }
		}

		public Vector3 forward {
			get {
				double x = eulerAngles.x * Math.PI / 180, y = eulerAngles.y * Math.PI / 180;
				return new Vector3((float)(Math.Sin(y) * Math.Cos(x)), (float)-Math.Sin(x), (float)(Math.Cos(y) * Math.Cos(x)));
			}
		}

		//a child by its path of names, inactive ones too
		public Transform Find (string name) {
			Transform found = this;
			foreach (string part in name.Split('/')) found = found?.children.FirstOrDefault(c => c.gameObject.name == part);
			return found;
		}

		public void LookAt (Transform target) { LookAt(target.position); }

		public void LookAt (Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			eulerAngles = new Vector3((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		}

		internal bool EndsWith (string[] path, int count) {
			return gameObject.name == path[count - 1] && (count == 1 || parent != null && parent.EndsWith(path, count - 1));
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return a + b * -1; }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
		/// <summary>
		/// If either vector is zero, the division gives NaN here, so the angle is NaN, while Unity
		/// returns 0 for such vectors.
		/// </summary>
		public static float Angle (Vector3 from, Vector3 to) { return (float)(Math.Acos(Math.Clamp(Dot(from, to) / (from.magnitude * to.magnitude), -1, 1)) * 180 / Math.PI); }
	}

	//only what copying a rotation needs
	public struct Quaternion {
		public Vector3 eulerAngles;
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public class Material {
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		/// <summary>
		/// This color is a field kept apart from the named colors of SetColor. In Unity,
		/// material.color is the same value as the _Color property.
		/// </summary>
		public Color color;
		public void SetColor (string name, Color value) { colors[name] = value; }
		public Color GetColor (string name) { return colors[name]; }
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer {}

	public class TextMesh : Component {
		public Color color;
	}

	public class Light : Behaviour {
		public float intensity = 1;
	}

	//what AudioSource and Animation share here: a clip placeholder of a length, that plays for that long
	public class Clip : Behaviour {
		float end = -1;

		public float length = 1;
		public bool isPlaying { get { return Time.time < end; } }
		public virtual void Play () { end = Time.time + length; }
		public void Stop () { end = -1; }
	}

	public class AudioSource : Clip {
		public override void Play () {
			base.Play();
			Engine.Log("play " + gameObject.name);
		}
	}

	public class AnimationState {
		public float speed = 1;
	}

	public class Animation : Clip {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this [string name] {
			get {
				// Here an unknown name creates a fresh state with speed 1, where Unity returns
				// null for a name with no clip.
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}
	}

	public class Collider : Behaviour {}

	public class BoxCollider : Collider {}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		//each collider is taken as a point at its object's position
		public static RaycastHit[] SphereCastAll (Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) {
			Vector3 way = direction * (1 / direction.magnitude);
			return GameObject.all.Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
				.Select(g => g.GetComponent<Collider>())
				.Where(c => c != null && c.enabled)
				.Where(c => {
					Vector3 p = c.transform.position - origin;
					return (p - way * Math.Clamp(Vector3.Dot(p, way), 0, maxDistance)).magnitude <= radius;
				})
				.Select(c => new RaycastHit { collider = c }).ToArray();
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float deltaTime, time;
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static float Range (float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Mathf {
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
	}

	public static class Application {
		public static bool hasQuit; //read by the host, which ends there
		public static void Quit () {
			hasQuit = true;
			Engine.Log("quit");
		}
	}

	//the engine's own part, which the host calls: one frame of the scene, and the clearing of it for a level load
	public static class Engine {
		internal static bool playing;

		public static void Frame (float step) {
			Time.deltaTime = step;
			playing = true;
			foreach (MonoBehaviour b in Live()) if (!b.awoken) { b.awoken = true; b.Call("Awake"); }
			foreach (MonoBehaviour b in Live()) if (!b.started && b.enabled) { b.started = true; b.Call("Start"); }
			foreach (MonoBehaviour b in Live()) if (b.started && b.enabled) b.Call("Update");
			foreach (MonoBehaviour b in Live()) b.RunDue();
			Time.time += step;
		}

		static List<MonoBehaviour> Live () {
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		public static void Clear () {
			foreach (GameObject g in GameObject.all) {
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
			}
			GameObject.all.Clear();
			playing = false;
		}

		internal static void Log (string line) { Console.WriteLine("{0,7:0.00}  {1}", Time.time, line); }
	}
}

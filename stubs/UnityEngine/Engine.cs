// Stand-in for the Unity engine, not the engine itself: the objects, scenes, input and frame loop
// that the game's scripts call, doing the engine's work plainly and drawing nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Stand-in only: the player that runs the frames, for the example to call.
	/// </summary>
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object target, float due)> pending = new List<(Object, float)>();
		internal static float time;
		internal static bool running;

		/// <summary>
		/// Calls Start once before the first Update of each enabled behaviour of an active scene
		/// object, then Update and LateUpdate, then carries out the destroys and the scene load that
		/// are due.
		/// </summary>
		public static void Frame(float seconds) {
			running = true;
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			var behaviours = Components().OfType<MonoBehaviour>().ToList();
			foreach (var method in new[] { "Start", "Update", "LateUpdate" }) {
				foreach (var behaviour in behaviours) {
					if (behaviour == null || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy || method == "Start" && behaviour.started) {
						continue;
					}
					behaviour.started = true;
					behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
				}
			}
			foreach (var destroy in pending.Where(p => p.due <= time).ToList()) {
				pending.Remove(destroy);
				destroy.target?.Remove();
			}
			Input.before = new HashSet<KeyCode>(Input.held);
			running = false;
			if (SceneManagement.SceneManager.next >= 0) {
				SceneManagement.SceneManager.Load();
			}
		}

		/// <summary>
		/// Stand-in only: sets a field by name, as the engine fills [SerializeField] fields from the
		/// scene.
		/// </summary>
		public static T Set<T>(this T target, string field, object value) where T : Object {
			for (var type = target.GetType(); ; type = type.BaseType) {
				var info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (info != null) {
					info.SetValue(target, value);
					return target;
				}
			}
		}

		/// <summary>
		/// The components of the active objects of the scene; prefab assets are not in it.
		/// </summary>
		internal static List<Component> Components() {
			return objects.Where(o => o.inScene && o.activeInHierarchy).SelectMany(o => o.components).ToList();
		}
	}

	public class Object {
		public string name;
		internal bool destroyed;

		/// <summary>
		/// As in the engine, a destroyed object compares equal to null.
		/// </summary>
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			var copy = (original as GameObject).Copy(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy as T;
		}

		/// <summary>
		/// Takes effect at the end of the frame, or once t seconds of game time have passed.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f) {
			Engine.pending.Add((obj, Engine.time + t));
		}

		public static T FindObjectOfType<T>() where T : Object {
			return (T)FindObjectOfType(typeof(T));
		}
		public static Object FindObjectOfType(Type type) {
			return Engine.Components().FirstOrDefault(type.IsInstanceOfType);
		}

		internal virtual void Remove() {
			destroyed = true;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		internal bool started;

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Clone() {
			var copy = (Component)MemberwiseClone();
			copy.started = false;
			return copy;
		}

		internal override void Remove() {
			base.Remove();
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
	}

	public class GameObject : Object {
		/// <summary>
		/// Stand-in only: a prefab asset, outside the scene, with its children.
		/// </summary>
		public bool asset;
		public int layer;
		internal bool active = true;
		internal readonly List<Component> components = new List<Component>();

		public Transform transform { get; }
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool inScene => !asset && (transform.parent == null || transform.parent.gameObject.inScene);

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public void SetActive(bool value) {
			active = value;
		}

		public T GetComponent<T>() where T : Component {
			return (T)components.FirstOrDefault(c => c is T);
		}

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		/// <summary>
		/// Copies the object with its components' field values and its children, into the scene.
		/// </summary>
		internal GameObject Copy(Transform parent) {
			var copy = new GameObject(name) { active = active, layer = layer };
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			copy.transform.SetParent(parent);
			foreach (var component in components) {
				var clone = component.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (var child in transform.children) {
				child.gameObject.Copy(copy.transform);
			}
			return copy;
		}

		internal override void Remove() {
			base.Remove();
			transform.destroyed = true;
			Engine.objects.Remove(this);
			foreach (var component in components.ToList()) {
				component.Remove();
			}
			foreach (var child in transform.children) {
				child.gameObject.Remove();
			}
		}
	}

	public class Transform : Component {
		private Vector3 _position;
		public Quaternion rotation;
		public Transform parent { get; private set; }
		internal readonly List<Transform> children = new List<Transform>();

		/// <summary>
		/// The world position; children move with it, keeping their offsets.
		/// </summary>
		public Vector3 position {
			get { return _position; }
			set {
				foreach (var child in children) {
					child.position += value - _position;
				}
				_position = value;
			}
		}

		public Vector3 localEulerAngles {
			set { rotation.euler = value; }
		}

		public Vector3 forward {
			get {
				float x = rotation.euler.x * MathF.PI / 180, y = rotation.euler.y * MathF.PI / 180;
				return new Vector3(MathF.Cos(x) * MathF.Sin(y), -MathF.Sin(x), MathF.Cos(x) * MathF.Cos(y));
			}
		}

		public void LookAt(Transform target) {
			var d = target.position - position;
			rotation.euler = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), MathF.Atan2(d.x, d.z), 0) * (180 / MathF.PI);
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public void SetParent(Transform value) {
			parent?.children.Remove(this);
			parent = value;
			parent?.children.Add(this);
		}
	}

	public static class Time {
		/// <summary>
		/// The frame's length times timeScale.
		/// </summary>
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Application {
		/// <summary>
		/// Stand-in only: the game asked to quit, for the example to end on.
		/// </summary>
		public static bool quitRequested { get; private set; }

		public static void Quit() {
			quitRequested = true;
		}
	}

	public enum KeyCode { A, D, Space, Escape, Mouse0, Mouse1 }

	public static class Input {
		/// <summary>
		/// Stand-in only: the keys and mouse buttons that the player holds, and where the mouse
		/// points.
		/// </summary>
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		internal static HashSet<KeyCode> before = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) {
			return held.Contains(key);
		}
		public static bool GetKeyDown(KeyCode key) {
			return held.Contains(key) && !before.Contains(key);
		}
		public static bool GetMouseButton(int button) {
			return GetKey(KeyCode.Mouse0 + button);
		}
		public static bool GetMouseButtonDown(int button) {
			return GetKeyDown(KeyCode.Mouse0 + button);
		}
		public static bool GetMouseButtonUp(int button) {
			return before.Contains(KeyCode.Mouse0 + button) && !held.Contains(KeyCode.Mouse0 + button);
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public int buildIndex;
		public string name;
	}

	public static class SceneManager {
		/// <summary>
		/// Stand-in only: the scenes of the build, each a name and the code that creates its
		/// objects.
		/// </summary>
		public static readonly List<(string name, Action create)> buildList = new List<(string, Action)>();
		private static int active = -1;
		internal static int next = -1;

		public static Scene GetActiveScene() {
			return new Scene { buildIndex = active, name = buildList[active].name };
		}

		public static void LoadScene(string sceneName) {
			LoadScene(buildList.FindIndex(s => s.name == sceneName));
		}

		/// <summary>
		/// Loads at the end of the frame, or at once when no frame runs.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex) {
			next = sceneBuildIndex;
			if (!Engine.running) {
				Load();
			}
		}

		internal static void Load() {
			foreach (var obj in Engine.objects.ToList()) {
				obj.Remove();
			}
			Engine.pending.Clear();
			active = next;
			next = -1;
			buildList[active].create();
		}
	}
}

// A plain stand-in for the parts of the Unity engine that the scripts in src/ and the example host
// call; it is not the engine. It keeps the engine's order of calls (Awake when an active object is
// loaded, instantiated or switched on, Start before a component's first Update, Update each frame,
// LoadLevel after the frame) and leaves traces a run can read: the log, sounds played, forces
// received. No physics, no rendering.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The host's side: the scenes it builds, the loaded scene's objects, the frame loop and the log.
	public static class Engine
	{
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static readonly List<string> Log = new List<string>();
		const float Step = 0.02f;
		internal static string pending;
		static bool loading;

		public static void Load(string scene)
		{
			Objects.Clear();
			pending = null;
			loading = true;
			Scenes[scene]();
			loading = false;
			foreach (var o in Objects.ToList()) Wake(o);
		}

		// Takes a built object out of the scene, as a prefab that only its copies bring in.
		public static GameObject Prefab(GameObject prefab)
		{
			foreach (var o in prefab.Tree()) Objects.Remove(o);
			return prefab;
		}

		public static void Frame(int count = 1)
		{
			for (int i = 0; i < count; i++)
			{
				// Every frame advances a fixed 0.02 s times timeScale, where Unity measures real
				// frame time.
				Time.deltaTime = Step * Time.timeScale;
				Time.time += Time.deltaTime;
				var running = Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.Running).ToList();
				foreach (var b in running.Where(b => !b.started))
				{
					b.started = true;
					b.Call("Start");
				}
				foreach (var b in running.Where(b => b.Running)) b.Call("Update");
				if (pending != null) Load(pending);
			}
		}

		internal static void Wake(GameObject root)
		{
			if (loading || !Objects.Contains(root)) return;
			foreach (var b in root.Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
			{
				if (b.awoken) continue;
				b.awoken = true;
				b.Call("Awake");
			}
		}
	}

	public class Object
	{
		public string name;

		public static Object Instantiate(Object original)
		{
			var t = ((GameObject)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		// Copies the object with its children and components; references inside the copy point at the copy.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			var copy = ((GameObject)original).Copy(map);
			foreach (var c in map.Values.OfType<Component>())
				for (var type = c.GetType(); type != typeof(Object); type = type.BaseType)
					foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var value = f.GetValue(c);
						if (value is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
						else if (value is Object[] array)
						{
							var copied = (Object[])array.Clone();
							for (int i = 0; i < copied.Length; i++)
								if (copied[i] != null && map.TryGetValue(copied[i], out var m)) copied[i] = m;
							f.SetValue(c, copied);
						}
					}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Objects.AddRange(copy.Tree());
			Engine.Wake(copy);
			return copy;
		}

		/// <summary>
		/// Only components can be destroyed here, and they go at once; Unity also destroys whole
		/// GameObjects and waits until the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			var c = (Component)obj;
			c.gameObject.components.Remove(c);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}

		internal Object Clone()
		{
			return (Object)MemberwiseClone();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new List<Component>();
		internal List<GameObject> children = new List<GameObject>();
		internal GameObject parent;

		public GameObject(string name)
		{
			this.name = name;
			Engine.Objects.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform => GetComponent<Transform>();
		public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

		public static GameObject Find(string name)
		{
			return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			// Only Awake is sent on activation; Unity also sends OnEnable, and OnDisable on
			// deactivation, which this stub never sends.
			if (value) Engine.Wake(this);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return Tree().SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		// Delivers an engine message, such as OnCollisionEnter, to every script on this object.
		public void SendMessage(string methodName, object value)
		{
			// Unity's SendMessage by default reports an error when no script has the method; here
			// a missing method is skipped without a trace.
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName, value);
		}

		internal IEnumerable<GameObject> Tree()
		{
			return new[] { this }.Concat(children.SelectMany(c => c.Tree()));
		}

		internal GameObject Copy(Dictionary<Object, Object> map)
		{
			var copy = (GameObject)Clone();
			map[this] = copy;
			copy.components = components.Select(c => (Component)(map[c] = c.Clone())).ToList();
			copy.children = children.Select(c => c.Copy(map)).ToList();
			copy.children.ForEach(c => c.parent = copy);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public bool CompareTag(string tag)
		{
			return gameObject.CompareTag(tag);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal bool Running => enabled && gameObject.activeInHierarchy && gameObject.components.Contains(this);

		internal void Call(string method, params object[] args)
		{
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;

		public void SetParent(Transform parent)
		{
			gameObject.parent = parent.gameObject;
			parent.gameObject.children.Add(gameObject);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion { }

	public class Camera : Behaviour { }
	public class AudioListener : Behaviour { }
	public class Collider : Component { }

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 force;

		public void AddRelativeForce(float x, float y, float z)
		{
			force = new Vector3(force.x + x, force.y + y, force.z + z);
		}
	}

	public class Collision
	{
		public GameObject gameObject;

		public Collision(GameObject other)
		{
			gameObject = other;
		}
	}

	public static class Mathf
	{
		public static float PingPong(float t, float length)
		{
			float r = t % (2 * length);
			return length - Math.Abs(r - length);
		}
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	// Kept in memory, so values last across scene loads.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static float GetFloat(string key) => prefs.TryGetValue(key, out var v) && v is float f ? f : 0;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}

	public static class Application
	{
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
		public static void LoadLevel(string name) => Engine.pending = name;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Log.Add(message.ToString());
			Console.WriteLine(message);
		}
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Slider : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement { }

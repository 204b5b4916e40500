// Stand-in for the Unity engine, which is not rebuilt here: only the members the game calls, each
// doing what Unity does with it, and the engine's part of each frame (Engine.Run).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public string name;

		internal bool destroyed;

		// As in Unity, a destroyed object equals null.
		public static bool operator == (Object a, Object b)
		{
			return a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode();
		}

		public static void Destroy (Object obj)
		{
			GameObject gameObject = (GameObject)obj;
			gameObject.transform.parent = null;
			gameObject.MarkDestroyed();
		}

		// Copies the object with its children and components, as Unity does for a prefab: each
		// copied reference into the original hierarchy points at its copy, the others stay.
		public static GameObject Instantiate (GameObject original)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = original.Copy(copies);
			foreach (Component component in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
			{
				for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(component);
						if (value is Array array)
						{
							array = (Array)array.Clone();
							for (int i = 0; i < array.Length; i++)
							{
								array.SetValue(CopyOf(array.GetValue(i), copies), i);
							}
							value = array;
						}
						field.SetValue(component, CopyOf(value, copies));
					}
				}
			}
			return copy;
		}

		static object CopyOf (object value, Dictionary<Object, Object> copies)
		{
			return value is Object obj && copies.TryGetValue(obj, out Object copy) ? copy : value;
		}

		internal Object Clone ()
		{
			return (Object)MemberwiseClone();
		}
	}

	public class GameObject : Object
	{
		public Transform transform;

		List<Component> components = new List<Component>();

		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			active = value;
		}

		public T GetComponent<T> () where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T();
			Attach(component);
			typeof(T).GetMethod("Awake", AnyInstance)?.Invoke(component, null);
			return component;
		}

		void Attach (Component component)
		{
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				Engine.behaviours.Add(behaviour);
			}
		}

		internal GameObject Copy (Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(name) { active = active };
			copies[this] = copy;
			copies[transform] = copy.transform;
			foreach (Component component in components.Where(c => !(c is Transform)))
			{
				Component componentCopy = (Component)component.Clone();
				copy.Attach(componentCopy);
				copies[component] = componentCopy;
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Copy(copies).transform.parent = copy.transform;
			}
			return copy;
		}

		internal void MarkDestroyed ()
		{
			destroyed = true;
			components.ForEach(component => component.destroyed = true);
			transform.children.ForEach(child => child.gameObject.MarkDestroyed());
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		// As in Unity, a component's name is its object's.
		public new string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () where T : class
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine (IEnumerator routine)
		{
			Engine.Resume(this, routine);
		}

		public void Invoke (string methodName, float time)
		{
			Engine.Schedule(this, time, () => GetType().GetMethod(methodName, AnyInstance).Invoke(this, null), methodName);
		}

		public void CancelInvoke (string methodName)
		{
			Engine.timers.RemoveAll(timer => timer.owner == this && timer.method == methodName);
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;

		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;

		public Quaternion localRotation;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild (int index)
		{
			return children[index];
		}

		public Transform Find (string name)
		{
			return children.FirstOrDefault(child => child.gameObject.name == name);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	// No animation data here: a played animation stays playing.
	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
		}
	}

	public class Texture : Object
	{
	}

	public class AudioClip : Object
	{
	}

	// The sound device: prints what it plays and stops.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
			Console.WriteLine("[sound] " + (loop ? "loops " : "plays ") + clip.name);
		}

		public void PlayOneShot (AudioClip oneShot)
		{
			Console.WriteLine("[sound] plays " + oneShot.name);
		}

		public void Stop ()
		{
			if (isPlaying)
			{
				Console.WriteLine("[sound] stops " + clip.name);
			}
			isPlaying = false;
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
	}

	// Nothing is drawn, so a rotation is kept as its Euler angles.
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler (float x, float y, float z)
		{
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		// The upper bound is exclusive, as in Unity's integer Range.
		public static int Range (int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class HideInInspector : Attribute
	{
	}

	// No art is shipped: each load gives a blank asset named after the path's last part.
	public static class Resources
	{
		public static T Load<T> (string path) where T : Object, new()
		{
			return new T { name = path.Substring(path.LastIndexOf('/') + 1) };
		}
	}

	public static class Application
	{
		public static void OpenURL (string url)
		{
			Console.WriteLine("[phone] opens " + url);
		}
	}

	/// <summary>
	/// The engine's part of each frame: the coroutines and Invokes that are due, then Start once for
	/// each new behaviour active in the hierarchy. Nothing of a destroyed or inactive object runs.
	/// </summary>
	public static class Engine
	{
		const long FrameMilliseconds = 20;

		static long time;

		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

		// An Invoke's timer keeps its method's name, so that CancelInvoke finds it.
		internal static List<(MonoBehaviour owner, long due, Action action, string method)> timers = new List<(MonoBehaviour, long, Action, string)>();

		static long Milliseconds (float seconds)
		{
			return (long)Math.Round(seconds * 1000);
		}

		internal static void Schedule (MonoBehaviour owner, float seconds, Action action, string method = null)
		{
			timers.Add((owner, time + Milliseconds(seconds), action, method));
		}

		// Runs the routine to its next yield: WaitForSeconds resumes it when the wait is over, any
		// other value on the next frame.
		internal static void Resume (MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				float wait = routine.Current is WaitForSeconds waitForSeconds ? waitForSeconds.seconds : 0f;
				Schedule(owner, wait, () => Resume(owner, routine));
			}
		}

		// Advances the game's time by whole frames, at least one.
		public static void Run (float seconds)
		{
			long end = time + Milliseconds(seconds);
			do
			{
				Frame();
			}
			while (time < end);
		}

		static void Frame ()
		{
			time += FrameMilliseconds;
			var due = timers.Where(timer => timer.due <= time).OrderBy(timer => timer.due).ToList();
			timers.RemoveAll(timer => timer.due <= time);
			foreach (var timer in due)
			{
				if (!timer.owner.destroyed && timer.owner.gameObject.activeInHierarchy)
				{
					timer.action();
				}
			}
			behaviours.RemoveAll(behaviour => behaviour.destroyed);
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour behaviour = behaviours[i];
				if (!behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.started = true;
					behaviour.GetType().GetMethod("Start", Object.AnyInstance)?.Invoke(behaviour, null);
				}
			}
		}

		// Destroys every object with a behaviour and clears the time, for a fresh scene.
		public static void Reset ()
		{
			behaviours.ToList().ForEach(behaviour => Object.Destroy(behaviour.gameObject));
			behaviours.Clear();
			timers.Clear();
			time = 0;
		}
	}
}

// Stand-in for the Unity engine, not the engine itself: objects, components, the frame loop,
// coroutines, Invoke and scene loading, only as far as src/ and host/ use them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static void DontDestroyOnLoad(GameObject target)
		{
			target.kept = true;
		}

		/// <summary>
		/// Unlike Unity's Instantiate, this stub ignores rotation and copies no children. Each
		/// component is a shallow copy, so its reference fields are shared with the original.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			copy.transform.position = position;
			foreach (var component in original.components)
				copy.Add((Component)component.MemberwiseClone());
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		internal GameObject root => transform.parent == null ? this : transform.parent.gameObject.root;

		/// <summary>
		/// Unity calls Awake, OnEnable and OnDisable as an object turns active or inactive. This
		/// stub calls nothing here, and Awake waits for Engine's next Awake pass.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

		public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

		internal Component Add(Component component)
		{
			component.gameObject = this;
			if (component is Transform replacement)
				transform = replacement;
			else
				components.Add(component);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		public bool CompareTag(string tag) => gameObject.tag == tag;
	}

	/// <summary>
	/// One position serves as both world and local position; eulerAngles stay within 0..360.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent;
		Vector3 angles;

		public Vector3 localPosition { get => position; set => position = value; }

		public Vector3 lossyScale => parent == null ? localScale : new Vector3(parent.lossyScale.x * localScale.x, parent.lossyScale.y * localScale.y, parent.lossyScale.z * localScale.z);

		public Vector3 eulerAngles
		{
			get => angles;
			set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
		}

		static float Wrap(float angle)
		{
			angle %= 360f;
			return angle < 0 ? (angle + 360f) % 360f : angle;
		}

		public void Rotate(Vector3 eulers)
		{
			eulerAngles = angles + eulers;
		}

		/// <summary>
		/// The x axis turned by z, then x, then y, as Unity orders its euler angles.
		/// </summary>
		public Vector3 right
		{
			get
			{
				double r = System.Math.PI / 180, cx = System.Math.Cos(angles.x * r), sx = System.Math.Sin(angles.x * r);
				double cy = System.Math.Cos(angles.y * r), sy = System.Math.Sin(angles.y * r);
				double cz = System.Math.Cos(angles.z * r), sz = System.Math.Sin(angles.z * r);
				return new Vector3((float)(cz * cy + sz * sx * sy), (float)(sz * cx), (float)(sz * sx * cy - cz * sy));
			}
		}
	}

	public class RectTransform : Transform
	{
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time)
		{
			Run(null, Later(methodName, time));
		}

		IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Call(methodName);
		}

		public void StartCoroutine(string methodName, object value = null)
		{
			Run(methodName, (IEnumerator)Call(methodName, value));
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var routine in Engine.routines.Where(r => r.owner == this && r.name == methodName))
				routine.done = true;
		}

		void Run(string methodName, IEnumerator steps)
		{
			var routine = new Engine.Routine { owner = this, name = methodName, steps = steps };
			Engine.routines.Add(routine);
			routine.Step();
		}

		/// <summary>
		/// Calls a method of this behaviour by name, as Unity sends its messages; an exception is
		/// printed and the game goes on.
		/// </summary>
		internal object Call(string methodName, object value = null)
		{
			var method = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			try
			{
				return method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				System.Console.Error.WriteLine(e.InnerException);
				return null;
			}
		}
	}

	/// <summary>
	/// The player loop: a frame is 0.02 s of scaled time. A LoadScene asked for during a frame
	/// takes effect when that frame ends, before the next one starts.
	/// </summary>
	public static class Engine
	{
		public static readonly Dictionary<int, (string name, System.Action build)> scenes = new Dictionary<int, (string, System.Action)>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static double time;
		internal static int frame;
		internal static int? pending;
		internal static Scene active;

		internal class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator steps;
			public double until;
			public int frame;
			public bool done;

			public void Step()
			{
				try
				{
					done = done || steps == null || !steps.MoveNext();
				}
				catch (System.Exception e)
				{
					System.Console.Error.WriteLine(e);
					done = true;
				}
				until = time + (done ? 0 : (steps.Current as WaitForSeconds)?.seconds ?? 0);
				frame = Engine.frame;
			}
		}

		public static void Reset(string prefsFile)
		{
			objects.Clear();
			routines.Clear();
			keys.Clear();
			time = 0;
			frame = 0;
			pending = null;
			Time.timeScale = 1;
			Application.isPlaying = true;
			PlayerPrefs.Load(prefsFile);
		}

		public static void Press(KeyCode key)
		{
			keys.Add(key);
		}

		public static void Step()
		{
			frame++;
			Time.deltaTime = 0.02f * Time.timeScale;
			time += Time.deltaTime;
			Awake();
			foreach (var behaviour in Live().Where(b => b.awoken && !b.started))
			{
				behaviour.started = true;
				behaviour.Call("Start");
			}
			if (Time.timeScale > 0)
				foreach (var behaviour in Live())
					behaviour.Call("FixedUpdate");
			foreach (var behaviour in Live())
				behaviour.Call("Update");
			foreach (var routine in routines.ToList())
				if (!routine.done && frame > routine.frame && time + 1e-4 >= routine.until && routine.owner.gameObject.activeInHierarchy)
					routine.Step();
			routines.RemoveAll(r => r.done);
			keys.Clear();
			Load();
		}

		/// <summary>
		/// Makes the scene that LoadScene asked for: every object not kept by DontDestroyOnLoad
		/// goes, the scene's builder makes the new ones, and they wake.
		/// </summary>
		public static void Load()
		{
			if (pending is not int index)
				return;
			pending = null;
			objects.RemoveAll(o => !o.root.kept);
			routines.RemoveAll(r => !objects.Contains(r.owner.gameObject));
			RenderSettings.skybox = null;
			active = new Scene { buildIndex = index, name = scenes[index].name };
			scenes[index].build();
			Awake();
		}

		static void Awake()
		{
			foreach (var behaviour in Live().Where(b => !b.awoken))
			{
				behaviour.awoken = true;
				behaviour.Call("Awake");
			}
		}

		static List<MonoBehaviour> Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
		public string name;
	}

	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.pending = sceneBuildIndex;
		}

		public static void LoadScene(string sceneName)
		{
			// An unknown name throws from First here, where Unity logs an error and loads nothing.
			LoadScene(Engine.scenes.First(s => s.Value.name == sceneName).Key);
		}

		public static Scene GetActiveScene() => Engine.active;
	}
}

// Stand-in for Unity's value types and services (no renderer, sound device or input device):
// only the members that src/, host/ and the other stubs call.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
	}

	public struct Quaternion
	{
		public static Quaternion identity => default;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Max(float a, float b) => a > b ? a : b;
		public static float Sin(float f) => (float)System.Math.Sin(f);

		public static float PingPong(float t, float length)
		{
			t %= 2 * length;
			return t > length ? 2 * length - t : t;
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		public static int Range(int min, int max) => generator.Next(min, max);

		/// <summary>
		/// Unity's Random.value can return 1.0; NextDouble never does, so this stays below 1.
		/// </summary>
		public static float value => (float)generator.NextDouble();
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			System.Console.WriteLine(message);
		}
	}

	public enum KeyCode
	{
		/// <summary>
		/// Only P is defined, so any other key name fails to parse, unlike Unity's full KeyCode
		/// set.
		/// </summary>
		P
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
	}

	public static class Application
	{
		/// <summary>
		/// Ignored here: Engine.Step always advances 0.02 s of scaled time per frame, where Unity
		/// would aim for this rate.
		/// </summary>
		public static int targetFrameRate;
		public static bool isPlaying;

		/// <summary>
		/// Unity leaves isPlaying true in a built player and ends the app. This stub only clears
		/// the flag, which ends Host's command loop.
		/// </summary>
		public static void Quit()
		{
			isPlaying = false;
		}

		/// <summary>
		/// There is no renderer: a blank 1x1 PNG stands in for the picture.
		/// </summary>
		public static void CaptureScreenshot(string filename, int superSize)
		{
			File.WriteAllBytes(filename, System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg=="));
			Debug.Log("Screenshot saved to " + filename + " (blank placeholder, no renderer)");
		}
	}

	/// <summary>
	/// Kept in a file, one key=value a line, written on each change.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string path;

		internal static void Load(string file)
		{
			path = file;
			values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		}

		public static bool HasKey(string key) => values.ContainsKey(key);

		public static int GetInt(string key) => values.TryGetValue(key, out var value) ? value : 0;

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class Material
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public float GetFloat(string name) => floats.TryGetValue(name, out var value) ? value : 0;
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public class Sprite : Object
	{
	}

	/// <summary>
	/// No sound device: Play prints a line naming the object, and so does a Stop that ends a sound.
	/// </summary>
	public class AudioSource : Component
	{
		bool playing;

		public void Play()
		{
			playing = true;
			Debug.Log("sound: " + gameObject.name);
		}

		public void Stop()
		{
			if (playing)
				Debug.Log("sound stopped: " + gameObject.name);
			playing = false;
		}
	}

	/// <summary>
	/// No animation: only the parameters are remembered.
	/// </summary>
	public class Animator : Component
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void Rebind()
		{
			bools.Clear();
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}
	}

	public class HideInInspector : System.Attribute
	{
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Text : Component
	{
		public string text = "";
		public Color color = new Color(1, 1, 1, 1);
	}
}

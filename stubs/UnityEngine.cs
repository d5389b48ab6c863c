// Plain stand-in for the Unity engine (with its UI, TextMeshPro and Analytics parts): objects, frames, scenes and saved prefs; no drawing, no sound.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		/// <summary>
		/// Arguments are dropped in this stub; Unity's Vector2 stores x and y.
		/// </summary>
		public Vector2 (float x, float y)
		{
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static readonly Vector3 zero = new Vector3 (0, 0), one = new Vector3 (1, 1, 1);

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float f)
		{
			return new Vector3 (a.x * f, a.y * f, a.z * f);
		}
	}

	public struct Rect
	{
		/// <summary>
		/// Arguments are dropped in this stub; Unity's Rect stores position and size.
		/// </summary>
		public Rect (float x, float y, float width, float height)
		{
		}
	}

	public class Texture2D
	{
		public int width, height;
		internal byte[] png;

		/// <summary>
		/// Returns the bytes Resources.Load read, or null for a texture made any other way; Unity
		/// encodes the pixels.
		/// </summary>
		public byte[] EncodeToPNG ()
		{
			return png;
		}
	}

	public class Sprite
	{
		public Texture2D texture;

		/// <summary>
		/// Rect and pivot are ignored in this stub, and only the texture is kept.
		/// </summary>
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture };
		}
	}

	public class Material
	{
		public void SetFloat (string name, float value)
		{
		}
	}

	public class ScriptableObject
	{
	}

	public class Component
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		/// <summary>
		/// Only unlists and deactivates the object, so its children stay listed; Unity destroys
		/// them too.
		/// </summary>
		public static void DestroyImmediate (GameObject obj)
		{
			GameObject.all.Remove (obj);
			obj.SetActive (false);
		}

		public static void DontDestroyOnLoad (GameObject obj)
		{
			obj.kept = true;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
	}

	public class GameObject
	{
		public static List<GameObject> all = new List<GameObject> ();
		public string name;
		public Transform transform;
		internal bool kept;
		internal List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public void SetActive (bool value)
		{
			active = value;
		}

		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public static GameObject Find (string name)
		{
			return all.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Transform parent;

		public Vector3 position {
			// Adds parent offsets only; Unity also applies parent rotation and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		IEnumerable<Transform> children { get { return GameObject.all.Select (o => o.transform).Where (t => t.parent == this); } }

		public Transform GetChild (int index)
		{
			return children.ElementAt (index);
		}

		public Transform FindChild (string name)
		{
			return children.FirstOrDefault (c => c.gameObject.name == name);
		}

		public Transform Find (string path)
		{
			Transform found = this;
			foreach (string name in path.Split ('/'))
				found = found == null ? null : found.FindChild (name);
			return found;
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Material material = new Material ();
	}

	public class AudioSource : Component
	{
		public bool mute;
	}

	public class ParticleSystem : Component
	{
		public void Play ()
		{
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool buttonDown, buttonUp;

		public static bool GetMouseButtonDown (int button)
		{
			return button == 0 && buttonDown;
		}

		public static bool GetMouseButtonUp (int button)
		{
			return button == 0 && buttonUp;
		}
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs live as key=value lines in PlayerPrefs.txt in the working directory, rewritten on
		/// every set, unlike Unity's per-platform store.
		/// </summary>
		static string file { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> prefs;

		static Dictionary<string, string> load ()
		{
			if (prefs == null)
				prefs = File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('=', 2)).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
			return prefs;
		}

		static void set (string key, string value)
		{
			load () [key] = value;
			File.WriteAllLines (file, prefs.Select (p => p.Key + "=" + p.Value));
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			return HasKey (key) ? int.Parse (load () [key]) : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			set (key, value.ToString ());
		}

		public static string GetString (string key, string defaultValue = "")
		{
			return HasKey (key) ? load () [key] : defaultValue;
		}

		public static void SetString (string key, string value)
		{
			set (key, value);
		}

		public static bool HasKey (string key)
		{
			return load ().ContainsKey (key);
		}

		public static void DeleteAll ()
		{
			prefs = null;
			File.Delete (file);
		}
	}

	public static class Resources
	{
		public static object Load (string path)
		{
			// Unlike Unity, this reads a loose .png under Resources beside the program. Width and
			// height are the big-endian PNG header fields at bytes 16 and 20.
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".png");
			if (!File.Exists (file))
				return null;
			byte[] png = File.ReadAllBytes (file);
			return new Texture2D {
				png = png,
				width = BinaryPrimitives.ReadInt32BigEndian (png.AsSpan (16)),
				height = BinaryPrimitives.ReadInt32BigEndian (png.AsSpan (20))
			};
		}
	}

	public static class Application
	{
		public static int loadedLevel = -1;
		public static string bundleIdentifier = "com.example.game";
		public static Action<int> sceneLoader;
		public static Action quitHandler = () => Environment.Exit (0);
		static int levelToLoad = -1;

		public static string persistentDataPath { get { return Directory.GetCurrentDirectory (); } }

		public static void LoadLevel (int level)
		{
			levelToLoad = level;
		}

		public static void Quit ()
		{
			quitHandler ();
		}

		public static void Frame ()
		{
			List<MonoBehaviour> scripts = GameObject.all.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (MonoBehaviour script in scripts.Where (s => !s.started)) {
				script.started = true;
				call (script, "Start");
			}
			foreach (MonoBehaviour script in scripts.Where (s => s.gameObject.activeInHierarchy))
				call (script, "Update");
			Input.buttonDown = Input.buttonUp = false;
			if (levelToLoad < 0)
				return;
			GameObject.all.RemoveAll (o => !o.kept);
			loadedLevel = levelToLoad;
			levelToLoad = -1;
			sceneLoader (loadedLevel);
		}

		static void call (MonoBehaviour script, string name)
		{
			MethodInfo method = script.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke (script, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent (string name, IDictionary<string, object> values)
		{
			Console.WriteLine ("analytics: " + name + " " + string.Join (", ", values.Select (v => v.Key + "=" + v.Value)));
		}
	}
}

namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.Component
	{
		public string text;
	}
}

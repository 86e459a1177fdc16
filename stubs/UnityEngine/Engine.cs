// Stand-in for the Unity engine's core (UnityEngine.CoreModule), which can't be had here: GameObjects and
// their components, coroutine yields, time, PlayerPrefs, Debug, Random, JsonUtility and Application, with
// only the members the game's scripts call. UnityPlayer.cs beside it plays the player loop and renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine {
	public class Object {
		public string name;

		public static T FindObjectOfType<T> () where T : Object {
			return UnityPlayer.Components ().OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Does nothing here; in Unity it keeps the object when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) {
		}

		public override string ToString () {
			return name;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject (string sName) {
			name = sName;
			transform = AddComponent<Transform> ();
			UnityPlayer.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Unity sends Awake and OnEnable within AddComponent on an active object; here they wait
		/// for the next UnityPlayer frame.
		/// </summary>
		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			component.name = name;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : class {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T GetComponentInChildren<T> () where T : class {
			if (!activeInHierarchy) {
				return null;
			}
			return GetComponent<T> () ?? transform.children.Select (t => t.gameObject.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		}

		/// <summary>
		/// Deactivating sends no OnDisable here, unlike Unity.
		/// </summary>
		public void SetActive (bool bValue) {
			bool bWasActive = activeSelf;
			activeSelf = bValue;
			if (bValue && !bWasActive) {
				UnityPlayer.Enable (this, true);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : class {
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> () where T : class {
			return gameObject.GetComponentInChildren<T> ();
		}

		public override string ToString () {
			return name + " (" + GetType ().Name + ")";
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 eulerAngles;
		internal readonly List<Transform> children = new List<Transform> ();
		Transform tParent;

		public Transform parent {
			get { return tParent; }
			set {
				tParent?.children.Remove (this);
				tParent = value;
				tParent?.children.Add (this);
			}
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine (IEnumerator routine) {
			UnityPlayer.StartCoroutine (routine);
		}
	}

	public class Camera : Behaviour {
		/// <summary>
		/// Unity returns the first enabled camera tagged MainCamera; this takes the first Camera on
		/// any active object, ignoring tag and enabled.
		/// </summary>
		public static Camera main { get { return FindObjectOfType<Camera> (); } }
	}

	public class Animator : Behaviour {
		public static int StringToHash (string name) {
			return name.Aggregate (17, (iHash, c) => unchecked(iHash * 31 + c));
		}
	}

	public class Sprite : Object {
		public Sprite (string sName) {
			name = sName;
		}
	}

	public class Texture2D : Object {
		public readonly int width, height;

		public Texture2D (int width, int height) {
			this.width = width;
			this.height = height;
		}

		public override string ToString () {
			return "Texture2D " + width + "x" + height;
		}
	}

	public class SpriteRenderer : Behaviour {
		public Sprite sprite;
	}

	public class WaitForSeconds {
		internal readonly float fUntil;

		public WaitForSeconds (float seconds) {
			fUntil = Time.time + seconds;
		}
	}

	public class AsyncOperation {
		internal Task task;
		public bool isDone { get { return task.IsCompleted; } }
	}

	public static class Time {
		/// <summary>
		/// Fixed here; in Unity deltaTime is the measured length of the last frame.
		/// </summary>
		public const float deltaTime = 0.02f;
		public static float time { get; internal set; }
	}

	public static class Debug {
		public static void LogWarning (object message) {
			Console.WriteLine (message);
		}
	}

	public static class Random {
		static System.Random rng = new System.Random ();

		public static void InitState (int seed) {
			rng = new System.Random (seed);
		}

		/// <summary>
		/// Unity includes max in the float range; NextDouble stays below 1, so max is never
		/// returned here.
		/// </summary>
		public static float Range (float min, float max) {
			return min + (float)rng.NextDouble () * (max - min);
		}

		public static int Range (int min, int max) {
			return rng.Next (min, max);
		}
	}

	public static class JsonUtility {
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson (object obj) {
			return JsonSerializer.Serialize (obj, obj.GetType (), options);
		}

		public static T FromJson<T> (string json) {
			return JsonSerializer.Deserialize<T> (json, options);
		}
	}

	public enum RuntimePlatform {
		Android
	}

	public static class Application {
		/// <summary>
		/// Always Android here, whatever machine runs it.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void OpenURL (string url) {
			Console.WriteLine ("Application.OpenURL opens " + url);
		}
	}

	/// <summary>
	/// Kept in the file that UNITY_PLAYERPREFS names (playerprefs.json in the working folder by default), so
	/// that a second start sees the values of the first, as on a phone.
	/// </summary>
	public static class PlayerPrefs {
		static string Path { get { return Environment.GetEnvironmentVariable ("UNITY_PLAYERPREFS") ?? "playerprefs.json"; } }

		static Dictionary<string, string> Load () {
			return File.Exists (Path) ? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (Path)) : new Dictionary<string, string> ();
		}

		static void Change (Action<Dictionary<string, string>> change) {
			Dictionary<string, string> prefs = Load ();
			change (prefs);
			File.WriteAllText (Path, JsonSerializer.Serialize (prefs));
		}

		public static bool HasKey (string key) {
			return Load ().ContainsKey (key);
		}

		public static string GetString (string key) {
			return Load ().GetValueOrDefault (key, "");
		}

		public static int GetInt (string key) {
			return int.TryParse (GetString (key), out int iValue) ? iValue : 0;
		}

		public static void SetString (string key, string value) {
			Change (prefs => prefs [key] = value);
		}

		public static void SetInt (string key, int value) {
			SetString (key, value.ToString ());
		}

		public static void DeleteKey (string key) {
			Change (prefs => prefs.Remove (key));
		}
	}
}

// Stand-in for the Unity player and its renderer, which can't be had here. The player loop sends the
// scripts Awake, OnEnable, Start, Update and OnGUI as Unity does and steps their coroutines, one frame of
// Time.deltaTime game time each, paced to real time; the renderer prints the scene as text, each active
// object with its components, whether each is enabled, and their public fields, as the inspector shows them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine {
	public static class UnityPlayer {
		class Routine {
			internal IEnumerator e;
			internal Func<bool> ready;
			internal int iFrame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static readonly HashSet<Component> awoken = new HashSet<Component> (), started = new HashSet<Component> ();
		static readonly Stopwatch clock = Stopwatch.StartNew ();
		static int frameCount;

		/// <summary>A new start of the game: an empty scene at time 0.</summary>
		public static void Reset () {
			objects.Clear ();
			routines.Clear ();
			awoken.Clear ();
			started.Clear ();
			frameCount = 0;
			Time.time = 0;
		}

		internal static List<Component> Components () {
			return objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).ToList ();
		}

		static List<MonoBehaviour> Scripts () {
			return Components ().OfType<MonoBehaviour> ().Where (b => b.enabled).ToList ();
		}

		/// <summary>Awake (once) and OnEnable for the scripts of an object that has just become active, and its children.</summary>
		internal static void Enable (GameObject o, bool bReactivated) {
			if (!o.activeInHierarchy) {
				return;
			}
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour> ().ToList ()) {
				bool bNew = awoken.Add (b);
				if (bNew) {
					Send (b, "Awake");
				}
				if ((bNew || bReactivated) && b.enabled) {
					Send (b, "OnEnable");
				}
			}
			foreach (Transform t in o.transform.children.ToList ()) {
				Enable (t.gameObject, bReactivated);
			}
		}

		static void Send (MonoBehaviour b, string sMessage) {
			MethodInfo m = b.GetType ().GetMethod (sMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			try {
				if (m?.Invoke (b, null) is IEnumerator e) {
					StartCoroutine (e);
				}
			} catch (TargetInvocationException ex) {
				Console.WriteLine (ex.InnerException);
			}
		}

		internal static void StartCoroutine (IEnumerator e) {
			Routine r = new Routine { e = e };
			if (Step (r)) {
				routines.Add (r);
			}
		}

		/// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
		static bool Step (Routine r) {
			try {
				if (!r.e.MoveNext ()) {
					return false;
				}
			} catch (Exception ex) {
				Console.WriteLine (ex);
				return false;
			}
			object yielded = r.e.Current;
			r.iFrame = frameCount;
			if (yielded is WaitForSeconds w) {
				r.ready = () => Time.time >= w.fUntil;
			} else if (yielded is AsyncOperation op) {
				r.ready = () => op.isDone;
			} else {
				r.ready = () => true;
			}
			return true;
		}

		public static void Frame () {
			while (clock.Elapsed.TotalSeconds < frameCount * Time.deltaTime) {
				Thread.Sleep (1);
			}
			if (frameCount == 0) {
				clock.Restart ();
			}
			Time.time = frameCount * Time.deltaTime;
			foreach (GameObject o in objects.Where (o => o.transform.parent == null).ToList ()) {
				Enable (o, false);
			}
			List<MonoBehaviour> scripts = Scripts ();
			foreach (MonoBehaviour b in scripts.Where (b => started.Add (b))) {
				Send (b, "Start");
			}
			foreach (MonoBehaviour b in scripts) {
				Send (b, "Update");
			}
			foreach (Routine r in routines.ToList ()) {
				if (r.iFrame < frameCount && r.ready () && !Step (r)) {
					routines.Remove (r);
				}
			}
			GUILayout.lines.Clear ();
			foreach (MonoBehaviour b in Scripts ()) {
				Send (b, "OnGUI");
			}
			frameCount++;
		}

		public static void Run (int iFrames) {
			for (int i = 0; i < iFrames; i++) {
				Frame ();
			}
		}

		/// <summary>The device's touch: a click on the GUI button with this label, seen on the next frame.</summary>
		public static void Click (string sLabel) {
			GUILayout.sClick = sLabel;
		}

		public static string Screen () {
			StringBuilder sb = new StringBuilder ("== screen after " + frameCount + " frames (" + Time.time.ToString ("F2") + " s) ==\n");
			foreach (GameObject o in objects.Where (o => o.transform.parent == null)) {
				Print (sb, o, "");
			}
			foreach (string sLine in GUILayout.lines) {
				sb.Append ("GUI: " + sLine + "\n");
			}
			return sb.ToString ();
		}

		static void Print (StringBuilder sb, GameObject o, string sIndent) {
			if (!o.activeSelf) {
				sb.Append (sIndent + o.name + " (inactive)\n");
				return;
			}
			sb.Append (sIndent + o.name + "\n");
			foreach (Component c in o.components) {
				sb.Append (sIndent + "  " + c.GetType ().Name + (c is Behaviour b ? (b.enabled ? " (on)" : " (off)") : ""));
				foreach (FieldInfo f in c.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
					sb.Append (" " + f.Name + "=" + Value (f.GetValue (c)));
				}
				sb.Append ("\n");
			}
			foreach (Transform t in o.transform.children) {
				Print (sb, t.gameObject, sIndent + "  ");
			}
		}

		static string Value (object value) {
			if (value == null) {
				return "None";
			}
			if (value is Array a) {
				return "[" + string.Join (", ", a.Cast<object> ().Select (Value)) + "]";
			}
			return value.ToString ();
		}
	}
}

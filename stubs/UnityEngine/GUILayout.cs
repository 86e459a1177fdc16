// Stand-in for Unity's immediate-mode GUI layout: labels and buttons become lines of the screen that
// UnityPlayer prints, and a button answers true on the frame after a click on its label.
using System.Collections.Generic;

namespace UnityEngine {
	public static class GUILayout {
		internal static readonly List<string> lines = new List<string> ();
		internal static string sClick;
		static bool bHorizontal;

		public static void Label (string text) {
			if (bHorizontal) {
				lines [lines.Count - 1] += (lines [lines.Count - 1] == "" ? "" : " | ") + text;
			} else {
				lines.Add (text);
			}
		}

		public static bool Button (string text) {
			Label ("[" + text + "]");
			bool bClicked = sClick == text;
			if (bClicked) {
				sClick = null;
			}
			return bClicked;
		}

		public static void BeginHorizontal () {
			lines.Add ("");
			bHorizontal = true;
		}

		public static void EndHorizontal () {
			bHorizontal = false;
		}
	}
}

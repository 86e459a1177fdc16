// Stand-in for Unity's UI package (UnityEngine.UI): the components the game's scripts set, drawn by
// UnityPlayer's renderer as their fields.
namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Sprite sprite;
	}

	public class RawImage : Behaviour {
		public Texture2D texture;
	}

	public class Text : Behaviour {
		public string text;
	}

	public class Button : Behaviour {
	}
}

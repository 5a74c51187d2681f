// Stand-in for Unity's UI (UnityEngine.UI): only the state that src/ sets and reads; nothing is drawn.
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color;
	}

	public class Text : Behaviour
	{
		public string text;
		public int fontSize;
	}

	public class Button : Behaviour { }

	public class ScrollRect : Behaviour
	{
		public Vector2 normalizedPosition;
	}
}

// Stand-in for the Unity engine's immediate-mode GUI, not the engine: nothing is rendered; what each
// frame draws is kept as text in Engine.Drawn, and a button is pressed by a tap that begins in it.
using System.Linq;

namespace UnityEngine
{
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();

		public static void Label(Rect position, string text)
		{
			// Text faded out to nothing is not seen.
			if (skin.label.normal.textColor.a > 0) Engine.Drawn.Add(text);
		}

		public static bool Button(Rect position, Texture image) { return Pressed(position, "[" + image.name + "]"); }

		public static bool Button(Rect position, string text) { return Pressed(position, "[" + text.Trim() + "]"); }

		public static bool Button(Rect position, GUIContent content) { return Button(position, content.text); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }

		private static bool Pressed(Rect position, string shown)
		{
			Engine.Drawn.Add(shown);
			// Touches count up from the bottom, GUI rects down from the top.
			return Engine.touches.Any(t => t.phase == TouchPhase.Began && position.Contains(new Vector2(t.position.x, Screen.height - t.position.y)));
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle();
	}

	public class GUIStyle
	{
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIStyleState
	{
		public Color textColor = Color.white;
	}

	public class GUIContent
	{
		public string text;
		public Texture image;
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	/// <summary>
	/// The loop calls OnGUI once a frame, as that frame's repaint.
	/// </summary>
	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
	}

	public enum EventType { Layout, Repaint }

	public class GUIText : Component { }

	/// <summary>
	/// Blank placeholder art: a name and a size.
	/// </summary>
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object { }
}

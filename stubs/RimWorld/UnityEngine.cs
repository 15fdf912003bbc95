// Stand-in for Unity's UnityEngine: colours, rects, textures and the IMGUI events that windows answer; drawing does nothing.
using StbImageSharp;

namespace UnityEngine
{
public struct Color(float r, float g, float b, float a = 1f)
{
	public float r = r, g = g, b = b, a = a;
	public static Color white => new(1f, 1f, 1f);
	public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
}
public struct Vector2(float x, float y) { public float x = x, y = y; public static Vector2 zero => default; }
public struct Rect(float x, float y, float width, float height)
{
	public float x = x, y = y, width = width, height = height;
	public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
}
public static class Mathf { public static int RoundToInt(float f) => (int)Math.Round(f); }
public class Texture2D(int width, int height)
{
	public int width = width, height = height;
	byte[] rgba = new byte[width * height * 4];
	public Texture2D(ImageResult image) : this(image.Width, image.Height) => rgba = image.Data;
	// The image's rows are stored top first; Unity counts them from the bottom.
	public Color GetPixel(int x, int y)
	{
		// Out-of-range coordinates are always clamped here; Unity clamps or repeats them by the
		// texture's wrap mode.
		int i = ((height - 1 - Math.Clamp(y, 0, height - 1)) * width + Math.Clamp(x, 0, width - 1)) * 4;
		return new(rgba[i] / 255f, rgba[i + 1] / 255f, rgba[i + 2] / 255f, rgba[i + 3] / 255f);
	}
}
public enum EventType { Repaint, MouseDown, KeyDown }
public class Event { public EventType type; public Vector2 mousePosition; public char character; public static Event current = new(); }
public class GUIStyle { }
public class GUISkin { public GUIStyle label = new(); }
public static class GUI
{
	public static Color color;
	public static GUISkin skin = new();
	static Stack<Vector2> outerMousePositions = new();
	internal static bool Clicked(Rect r) => Event.current.type == EventType.MouseDown && r.Contains(Event.current.mousePosition);
	public static void Label(Rect position, string text) { }
	public static void Box(Rect position, Texture2D image) { }
	public static void DrawTexture(Rect position, Texture2D image) { }
	public static bool RepeatButton(Rect position, Texture2D image, GUIStyle style) => Clicked(position);
	/// <summary>
	/// Edits with no keyboard focus, on any KeyDown whose mouse position is inside the field:
	/// backspace drops the last character and any other key is appended. Unity edits the focused
	/// field at its cursor.
	/// </summary>
	public static string TextField(Rect position, string text) => Event.current.type != EventType.KeyDown || !position.Contains(Event.current.mousePosition) ? text
		: Event.current.character != '\b' ? text + Event.current.character : text.Length > 0 ? text[..^1] : text;
	// Inside a group or a scroll view, the mouse position is counted from its corner.
	public static void BeginGroup(Rect position) => Enter(position.x, position.y);
	public static void EndGroup() => Event.current.mousePosition = outerMousePositions.Pop();
	public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { Enter(position.x - scrollPosition.x, position.y - scrollPosition.y); return scrollPosition; }
	public static void EndScrollView() => EndGroup();
	static void Enter(float x, float y) { var p = Event.current.mousePosition; outerMousePositions.Push(p); Event.current.mousePosition = new(p.x - x, p.y - y); }
}
}

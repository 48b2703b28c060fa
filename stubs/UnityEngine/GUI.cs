// Stand-in for the Unity engine (not Unity's code): IMGUI (GUI, GUILayout and their types); each call adds a line to the host's screen.
namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static GUISkin skin { get; set; }

		public static bool Button(Rect position, string text)
		{
			return Host.Button(text);
		}

		public static void Label(Rect position, string text)
		{
			Host.Line("Label: " + text);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Host.Line("Label: " + text);
		}

		public static void Box(Rect position, Texture image, GUIStyle style)
		{
			Host.Line("Box: " + (image ? image.name : "(texture)"));
		}

		public static void Box(Rect position, GUIContent content)
		{
			Host.Line("Box: " + content.text);
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			return Host.TextField(text, maxLength);
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Host.Line("Window: " + text);
			func(id);
			return clientRect;
		}

		/// <summary>
		/// Returns the scroll position unchanged, so content never scrolls in this stub; in Unity
		/// the returned position follows the user's scrolling.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}
	}

	public static class GUILayout
	{
		/// <summary>
		/// These layout calls do nothing and the options are dropped, whereas Unity arranges the
		/// controls placed between them.
		/// </summary>
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return Host.Button(text);
		}

		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options)
		{
			return Host.Button(image ? image.name : "(texture)");
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
			Host.Line("Label: " + text);
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			return Host.TextField(text, -1);
		}

		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption();
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			return scrollPosition;
		}

		public static void EndScrollView() { }
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
	}

	public class ScriptableObject : Object
	{
	}

	public sealed class GUISkin : ScriptableObject
	{
	}
}

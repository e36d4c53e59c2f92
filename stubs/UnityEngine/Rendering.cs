// Stand-in for Unity's rendering (renderers, materials, shaders, textures, sprites, meshes, cameras, particles,
// the render and quality settings, the screen) and its immediate-mode GUI, written for this game's headless build.
// Nothing is drawn: each keeps its state. The screen is a 1080 x 1920 portrait phone; a camera maps screen points
// to the world with its perspective (field of view, the screen's aspect) and its transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		// the same shader for the same name, as the build holds one of each
		public static Shader Find(string name)
		{
			Shader shader;
			if (!s_shaders.TryGetValue(name, out shader))
				s_shaders[name] = shader = new Shader { name = name };
			return shader;
		}
		// no shader runs here to read globals
		public static void SetGlobalFloat(string name, float value) { }
		public static void SetGlobalMatrix(string name, Matrix4x4 value) { }
	}

	public class Material : Object
	{
		[SerializeField] Shader m_Shader;
		[SerializeField] Color m_Color = Color.white;

		public Material(Shader shader) { m_Shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			m_Shader = source.m_Shader;
			m_Color = source.m_Color;
			name = source.name;
		}
		Material() { }

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		Texture2D() { }
	}

	public sealed class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { name = texture != null ? texture.name : "" };
		}
	}

	public class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];

		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
	}

	public sealed class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;
		[NonSerialized] bool m_instanced;

		// the filter's own copy of its mesh, made on first use, as in Unity
		public Mesh mesh
		{
			get
			{
				if (!m_instanced)
				{
					Mesh copy = new Mesh { name = m_Mesh != null ? m_Mesh.name + " Instance" : "Mesh" };
					if (m_Mesh != null)
						copy.vertices = m_Mesh.vertices;
					m_Mesh = copy;
					m_instanced = true;
				}
				return m_Mesh;
			}
			set { m_Mesh = value; m_instanced = true; }
		}
	}

	public class Renderer : Component
	{
		[SerializeField] Material[] m_Materials = new Material[0];
		[NonSerialized] bool m_instanced;

		// the renderer's own copy of its first material, made on first use, as in Unity
		public Material material
		{
			get
			{
				if (!m_instanced)
					SetFirst(m_Materials.Length > 0 && m_Materials[0] != null ? new Material(m_Materials[0]) : new Material(Shader.Find("Standard")));
				return m_Materials[0];
			}
			set { SetFirst(value); }
		}
		void SetFirst(Material material)
		{
			if (m_Materials.Length == 0)
				m_Materials = new Material[1];
			m_Materials[0] = material;
			m_instanced = true;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public sealed class TextMesh : Component
	{
		[SerializeField] string m_Text = "";

		public string text { get { return m_Text; } set { m_Text = value; } }
	}

	public sealed class Camera : Behaviour
	{
		[SerializeField] float m_FieldOfView = 60f;
		[SerializeField] float m_NearClipPlane = 0.3f;
		[SerializeField] float m_FarClipPlane = 1000f;

		// the first enabled camera tagged "MainCamera"
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera"))
						return c;
				return null;
			}
		}

		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
		public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// camera space looks down -z, as in Unity
		public Matrix4x4 cameraToWorldMatrix { get { return Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1f, 1f, -1f)); } }
		public Matrix4x4 worldToCameraMatrix { get { return cameraToWorldMatrix.inverse; } }

		// a screen point (pixels, z = distance from the camera) to the world, through the perspective frustum
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = 2f * position.z * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = new Vector3((position.x / Screen.width - 0.5f) * h * aspect, (position.y / Screen.height - 0.5f) * h, position.z);
			return transform.position + transform.rotation * local;
		}
	}

	public sealed class ParticleSystem : Component
	{
		[SerializeField] float m_StartSpeed = 5f;
		[SerializeField] float m_StartLifetime = 5f;

		public float startSpeed { get { return m_StartSpeed; } set { m_StartSpeed = value; } }
		public float startLifetime { get { return m_StartLifetime; } set { m_StartLifetime = value; } }

		public void Play() { }
		public void Stop() { }
		// no particles are simulated here
		public void Emit(int count) { }
	}

	public static class RenderSettings
	{
		public static float fogStartDistance { get; set; } = 0f;
		public static float fogEndDistance { get; set; } = 300f;
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public static class QualitySettings
	{
		static readonly string[] s_names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

		public static string[] names { get { return (string[])s_names.Clone(); } }
		public static int GetQualityLevel() { return 0; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class Gizmos
	{
		// the editor's scene view draws gizmos; there is none here
		public static void DrawIcon(Vector3 center, string name) { }
	}

	[Serializable]
	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	[Serializable]
	public class GUIStyle
	{
		[SerializeField] GUIStyleState m_Normal = new GUIStyleState();

		public GUIStyleState normal { get { return m_Normal; } set { m_Normal = value; } }
		public int fontSize { get; set; }
	}

	// immediate-mode GUI (OnGUI, sent each frame): nothing is drawn, but the labels, buttons, sliders, toggles and text
	// fields of the frame are kept (Drawn, stand-in only) for the device's stand-in to show; a button answers true in the
	// frame the device presses it (Press, stand-in only), a slider, toggle or text field the value the device set for it
	// (Set, stand-in only), else the value it was given
	public static class GUI
	{
		public struct Control
		{
			public Rect rect;
			public string text;
			public bool button;
			public object value; // a slider's (float), toggle's (bool) or text field's (string)
		}

		static readonly List<Control> s_drawn = new List<Control>(), s_drawing = new List<Control>();
		static Control? s_press, s_set;

		// the controls drawn in the last frame, in drawing order
		public static IList<Control> Drawn { get { return s_drawn.AsReadOnly(); } }

		// the device presses a drawn button: it answers true in the next frame
		public static void Press(Control button) { s_press = button; }

		// the device sets a drawn slider, toggle or text field: it answers that value (fitted to it) in the next frame
		public static void Set(Control field, object value) { s_set = new Control { rect = field.rect, value = value }; }

		// the engine's frame: before and after OnGUI is sent
		internal static void BeginFrame() { s_drawing.Clear(); }
		internal static void EndFrame()
		{
			s_drawn.Clear();
			s_drawn.AddRange(s_drawing);
			s_press = s_set = null;
		}

		internal static bool Draw(Rect position, string text, bool button)
		{
			Control control = new Control { rect = position, text = text, button = button };
			s_drawing.Add(control);
			return button && s_press.HasValue && s_press.Value.Equals(control);
		}

		static T Field<T>(Rect position, T value, Func<T, T> fit)
		{
			if (s_set.HasValue && s_set.Value.rect.Equals(position))
				value = fit((T)s_set.Value.value);
			s_drawing.Add(new Control { rect = position, value = value });
			return value;
		}

		public static void Label(Rect position, string text) { Draw(position, text, false); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw(position, text, false); }
		public static bool Button(Rect position, string text) { return Draw(position, text, true); }
		public static bool Toggle(Rect position, bool value, string text) { return Field(position, value, v => v); }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return Field(position, value, v => Mathf.Clamp(v, leftValue, rightValue)); }
		public static string TextField(Rect position, string text, int maxLength) { return Field(position, text, v => v.Length > maxLength ? v.Substring(0, maxLength) : v); }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void Space(float pixels) { }
		public static void Label(string text, GUIStyle style) { GUI.Draw(default(Rect), text, false); }
		public static bool Button(string text) { return GUI.Draw(default(Rect), text, true); }
		public static string TextArea(string text, GUIStyle style) { return text; }
	}
}

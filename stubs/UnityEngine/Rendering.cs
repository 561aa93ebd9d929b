// Engine stand-in (UnityEngine.Camera, Renderer, MeshRenderer, Material, Shader, Texture, Texture2D, RenderTexture, Mesh, MeshFilter,
// Light, lightmaps and light probes, RenderSettings, QualitySettings, Graphics, GUI, GUITexture, StaticBatchingUtility, TextMesh,
// ParticleSystem and their enums): rendering keeps its values and draws nothing; camera projections are computed from a plain
// perspective model of a full-screen camera; textures hold real pixels and encode real PNGs.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum FilterMode { Bilinear = 1 }
	public enum TextureWrapMode { Clamp = 1 }
	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }
	public enum RenderTextureFormat { Default = 7 }
	public enum QualityLevel { }

	public class Camera : Behaviour
	{
		/// <summary>Near clip plane distance (Unity's default).</summary>
		const float NearClipPlane = 0.3f;

		public float fieldOfView = 60f;

		/// <summary>The first enabled camera tagged "MainCamera" on an active object, else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera[] all = allCameras;
				foreach (Camera c in all)
					if (c.gameObject.tag == "MainCamera") return c;
				return all.Length > 0 ? all[0] : null;
			}
		}

		/// <summary>The enabled cameras of active objects, in creation order.</summary>
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (GameObject go in Host.objects.ToArray())
					if (!go.destroyed && go.activeInHierarchy)
						foreach (Component c in go.components)
							if (c is Camera && !c.destroyed && ((Camera)c).enabled) list.Add((Camera)c);
				return list.ToArray();
			}
		}

		/// <summary>The whole screen (no caller sets a viewport rect or a target texture).</summary>
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

		/// <summary>Draws nothing; reports success for a cubemap target.</summary>
		public bool RenderToCubemap(RenderTexture cubemap) { return cubemap != null && cubemap.isCubemap; }

		/// <summary>Half the view height at camera distance z.</summary>
		float HalfHeight(float z) { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z; }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(l.z);
			if (h == 0f) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3(0.5f + l.x / (2f * h * aspect), 0.5f + l.y / (2f * h), l.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z);
			Vector3 l = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
			return transform.position + transform.rotation * l;
		}

		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }

		/// <summary>z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }

		/// <summary>From the near plane, through the point.</summary>
		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 o = ViewportToWorldPoint(new Vector3(v.x, v.y, NearClipPlane));
			return new Ray(o, o - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Transform lightProbeAnchor;
		Material[] _materials = new Material[0];
		[NonSerialized] bool[] _owned = new bool[0];

		public Material sharedMaterial
		{
			get { return _materials.Length > 0 ? _materials[0] : null; }
			set { if (_materials.Length == 0) { _materials = new Material[] { value }; _owned = new bool[1]; } else { _materials[0] = value; Owned()[0] = false; } }
		}

		/// <summary>This renderer's own copy of its first material (made on first use, as Unity does; a blank one when it has none).</summary>
		public Material material { get { return materials.Length > 0 ? _materials[0] : null; } }

		public Material[] materials
		{
			get
			{
				if (_materials.Length == 0) { _materials = new Material[] { new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" } }; _owned = new bool[1]; }
				bool[] owned = Owned();
				for (int i = 0; i < _materials.Length; i++)
					if (!owned[i])
					{
						Material m = _materials[i];
						_materials[i] = m == null ? null : new Material(m) { name = m.name + " (Instance)" };
						owned[i] = true;
					}
				return (Material[])_materials.Clone();
			}
		}

		bool[] Owned()
		{
			if (_owned == null || _owned.Length != _materials.Length) _owned = new bool[_materials.Length];
			return _owned;
		}
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		Shader() { }

		/// <summary>A named placeholder (the same one for the same name).</summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!found.TryGetValue(name, out s)) found[name] = s = new Shader { name = name };
			return s;
		}

		public bool isSupported { get { return true; } }
	}

	/// <summary>Properties kept by name; color is "_Color", mainTexture "_MainTex".</summary>
	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue = -1;

		Material() : this(Shader.Find("Diffuse")) { }
		public Material(Shader shader) { this.shader = shader; name = ""; }

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			foreach (KeyValuePair<string, object> p in source.props) props[p.Key] = p.Value;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string name, Color c) { props[name] = c; }
		public Color GetColor(string name) { object v; return props.TryGetValue(name, out v) && v is Color ? (Color)v : (v is Vector4 ? (Color)(Vector4)v : Color.white); }
		public void SetFloat(string name, float f) { props[name] = f; }
		public void SetVector(string name, Vector4 v) { props[name] = v; }
		public void SetTexture(string name, Texture t) { props[name] = t; }
	}

	public class Texture : Object
	{
		internal int _width, _height;

		public virtual int width { get { return _width; } }
		public virtual int height { get { return _height; } }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format;

		Texture2D() : this(1, 1) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			_width = width; _height = height;
			this.format = format;
			name = "";
			pixels = new Color[width * height];
		}

		/// <summary>Bilinear sample at normalized (u, v), repeated (wrap mode Repeat, as no caller sets another).</summary>
		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * _width - 0.5f, fy = v * _height - 0.5f;
			int x0 = Mathf.FloorToInt(fx), y0 = Mathf.FloorToInt(fy);
			float tx = fx - x0, ty = fy - y0;
			Color a = Color.Lerp(Texel(x0, y0), Texel(x0 + 1, y0), tx), b = Color.Lerp(Texel(x0, y0 + 1), Texel(x0 + 1, y0 + 1), tx);
			return Color.Lerp(a, b, ty);
		}

		Color Texel(int x, int y)
		{
			x = ((x % _width) + _width) % _width; y = ((y % _height) + _height) % _height;
			return pixels[y * _width + x];
		}

		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < _width && y < _height) pixels[y * _width + x] = c; }
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public void Apply() { }

		/// <summary>Copies the rect of the active render target into the texture at (destX, destY): nothing is drawn,
		/// so the pixels read are opaque black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}

		/// <summary>A real PNG of the pixels (RGB for RGB24, else RGBA), rows top first.</summary>
		public byte[] EncodeToPNG()
		{
			bool alpha = format != TextureFormat.RGB24;
			int bpp = alpha ? 4 : 3;
			byte[] raw = new byte[_height * (1 + _width * bpp)];
			int k = 0;
			for (int y = _height - 1; y >= 0; y--)
			{
				raw[k++] = 0;
				for (int x = 0; x < _width; x++)
				{
					Color c = pixels[y * _width + x];
					raw[k++] = Byte(c.r); raw[k++] = Byte(c.g); raw[k++] = Byte(c.b);
					if (alpha) raw[k++] = Byte(c.a);
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, _width); BigEndian(ihdr, 4, _height);
			ihdr[8] = 8; ihdr[9] = (byte)(alpha ? 6 : 2);
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte Byte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }

		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int j = 0; j < 8; j++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			BigEndian(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		public bool isCubemap;

		/// <summary>The current render target (null: the screen).</summary>
		public static RenderTexture active;

		RenderTexture() : this(256, 256, 0) { }
		public RenderTexture(int width, int height, int depth)
		{
			_width = width; _height = height;
			name = "";
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public Mesh() { name = ""; }

		/// <summary>A copy of the vertex positions, as in Unity; assign to change them.</summary>
		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }

		public void RecalculateBounds()
		{
			if (_vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(_vertices[0], Vector3.zero);
			foreach (Vector3 v in _vertices) b.Encapsulate(v);
			bounds = b;
		}

		internal Mesh Copy()
		{
			return new Mesh { name = name + " Instance", _vertices = (Vector3[])_vertices.Clone(), triangles = (int[])triangles.Clone(), bounds = bounds };
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		[NonSerialized] bool owned;

		/// <summary>This filter's own copy of the mesh (made on first use, as Unity does).</summary>
		public Mesh mesh
		{
			get
			{
				if (sharedMesh != null && !owned) { sharedMesh = sharedMesh.Copy(); owned = true; }
				return sharedMesh;
			}
			set { sharedMesh = value; owned = true; }
		}
	}

	public class Light : Behaviour { }

	public class LightProbes : Object { }

	public class LightmapData
	{
		public Texture2D lightmapFar;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
		public static LightProbes lightProbes;
	}

	public static class RenderSettings
	{
		public static Color fogColor = Color.gray;
		public static float fogDensity = 0.01f;
	}

	/// <summary>Nothing is drawn, and no caller reads the level back: setting it changes nothing.</summary>
	public static class QualitySettings
	{
		public static void SetQualityLevel(int index) { }
	}

	/// <summary>Draws nothing.</summary>
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void BlitMultiTap(Texture source, RenderTexture dest, Material mat, params Vector2[] offsets) { }
	}

	/// <summary>Immediate-mode GUI: draws nothing.</summary>
	public static class GUI
	{
		public static void Label(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class GUISkin : Object { }
	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement { }

	/// <summary>Nothing to combine: the objects stay as they are.</summary>
	public static class StaticBatchingUtility
	{
		public static void Combine(GameObject staticBatchRoot) { }
		public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	/// <summary>Keeps its settings; simulates no particles.</summary>
	public class ParticleSystem : Component
	{
		public float startSize = 1f;
		public float startLifetime = 5f;
		public Color startColor = Color.white;

		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color color) { }
	}

	/// <summary>Not a Unity type: puts the static state of physics, rendering, audio and Random back to its start (for Host.Reset).</summary>
	internal static class EngineStatics
	{
		internal static void Reset()
		{
			Physics.Reset();
			Random.seed = 0;
			RenderTexture.active = null;
			LightmapSettings.lightmaps = new LightmapData[0];
			LightmapSettings.lightProbes = null;
			RenderSettings.fogColor = Color.gray;
			RenderSettings.fogDensity = 0.01f;
			AudioListener.volume = 1f;
		}
	}
}

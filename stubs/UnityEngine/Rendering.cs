// Stand-in for the Unity engine (UnityEngine): cameras, renderers, materials, textures, meshes and lights as plain data holders (no renderer). Not the real engine; see README.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; }
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture { get; set; }
		public Rect pixelRect { get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } }
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect { get { return pixelHeight > 0 ? pixelWidth / pixelHeight : 1f; } }

		// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras) if (c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		/// <summary>
		/// Unity gives the camera that is rendering at the moment, and null outside rendering; this
		/// stub always gives Camera.main.
		/// </summary>
		public static Camera current { get { return main; } }
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> r = new List<Camera>();
				foreach (Object o in FindObjectsOfType(typeof(Camera))) if (((Camera)o).enabled) r.Add((Camera)o);
				return r.ToArray();
			}
		}
		public static int allCamerasCount { get { return allCameras.Length; } }

		// Viewport (0..1, z = distance along the view) from world, by a plain pinhole projection.
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float halfH = orthographic ? orthographicSize : Math.Max(local.z, 1e-6f) * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (!orthographic && local.z <= 0) halfH = -Math.Max(-local.z, 1e-6f) * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float halfW = halfH * aspect;
			return new Vector3(0.5f + local.x / (2f * halfW), 0.5f + local.y / (2f * halfH), local.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float halfH = orthographic ? orthographicSize : v.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float halfW = halfH * aspect;
			Vector3 local = new Vector3((v.x - 0.5f) * 2f * halfW, (v.y - 0.5f) * 2f * halfH, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			Vector3 far = ViewportToWorldPoint(new Vector3(v.x, v.y, farClipPlane));
			return new Ray(near, far - near);
		}
		/// <summary>
		/// Draws nothing, unlike Unity, which renders the camera's view at once.
		/// </summary>
		public void Render() { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always a new shader with the given name, even for names no shader has; Unity returns
		/// null for a shader it can't find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { return name.GetHashCode(); }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			if (source == null) return;
			shader = source.shader;
			name = source.name;
			foreach (KeyValuePair<string, object> kv in source.props) props[kv.Key] = kv.Value;
			renderQueue = source.renderQueue;
		}
		public Shader shader { get; set; }
		public int renderQueue { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		T Get<T>(string key, T fallback) { object v; return props.TryGetValue(key, out v) && v is T ? (T)v : fallback; }
		/// <summary>
		/// True for any name; Unity answers by the material's shader, so an unknown name gives
		/// false there.
		/// </summary>
		public bool HasProperty(string name) { return true; }
		public void SetColor(string name, Color value) { props[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetFloat(string name, float value) { props[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetInt(string name, int value) { props[name] = (float)value; }
		public int GetInt(string name) { return (int)Get(name, 0f); }
		public void SetVector(string name, Vector4 value) { props[name] = value; }
		public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
		public void SetTexture(string name, Texture value) { props[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void SetTextureOffset(string name, Vector2 v) { props[name + "_ST_offset"] = v; }
		public Vector2 GetTextureOffset(string name) { return Get(name + "_ST_offset", Vector2.zero); }
		public void SetTextureScale(string name, Vector2 v) { props[name + "_ST_scale"] = v; }
		public Vector2 GetTextureScale(string name) { return Get(name + "_ST_scale", Vector2.one); }
		public void CopyPropertiesFromMaterial(Material m) { foreach (KeyValuePair<string, object> kv in m.props) props[kv.Key] = kv.Value; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; } = 1;
	}

	public class RenderTexture : Texture
	{
		/// <summary>
		/// The depth-buffer argument is ignored.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;
		public TextureFormat format { get; private set; }
		/// <summary>
		/// Always one level, because the mipmap argument is ignored; Unity builds a mip chain when
		/// it is true.
		/// </summary>
		public int mipmapCount { get { return 1; } }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = Math.Max(0, width);
			this.height = Math.Max(0, height);
			this.format = format;
			pixels = new Color32[this.width * this.height];
		}
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }

		/// <summary>
		/// A new 4x4 texture on each read, so changing it affects no other caller; Unity returns
		/// one shared built-in texture.
		/// </summary>
		public static Texture2D whiteTexture { get { Texture2D t = new Texture2D(4, 4); t.Fill(Color.white); return t; } }
		public static Texture2D blackTexture { get { Texture2D t = new Texture2D(4, 4); t.Fill(Color.black); return t; } }
		void Fill(Color c) { for (int i = 0; i < pixels.Length; i++) pixels[i] = c; }

		int Index(int x, int y)
		{
			if (width == 0 || height == 0) return -1;
			x = wrapMode == TextureWrapMode.Clamp ? Mathf.Clamp(x, 0, width - 1) : ((x % width) + width) % width;
			y = wrapMode == TextureWrapMode.Clamp ? Mathf.Clamp(y, 0, height - 1) : ((y % height) + height) % height;
			return y * width + x;
		}
		public Color GetPixel(int x, int y) { int i = Index(x, y); return i < 0 ? Color.clear : (Color)pixels[i]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		/// <summary>
		/// Samples the nearest-below pixel without blending, unlike Unity, which filters
		/// bilinearly; for example, u = 0.6 on a width of 4 reads pixel 2.
		/// </summary>
		public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * width), (int)(v * height)); }
		public Color[] GetPixels()
		{
			Color[] r = new Color[pixels.Length];
			for (int i = 0; i < r.Length; i++) r[i] = pixels[i];
			return r;
		}
		public Color[] GetPixels(int x, int y, int w, int h)
		{
			Color[] r = new Color[w * h];
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j);
			return r;
		}
		public void SetPixels(Color[] colors) { for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = colors[i]; }
		public void SetPixels(int x, int y, int w, int h, Color[] colors)
		{
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, colors[j * w + i]);
		}
		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
		public void SetPixels32(Color32[] colors) { for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = colors[i]; }
		/// <summary>
		/// Does nothing, because the pixels already live in the array that GetPixel reads; Unity
		/// uploads the changes to the GPU.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int w, int h)
		{
			width = w; height = h;
			pixels = new Color32[w * h];
			return true;
		}
		public bool Resize(int w, int h, TextureFormat format, bool hasMipMap) { this.format = format; return Resize(w, h); }
		// The screen holds no picture here: reading it gives blank pixels.
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

		// A PNG of the pixels (8-bit RGBA, rows from the top as PNG wants).
		public byte[] EncodeToPNG() { return Png.Encode(width, height, pixels); }
		// Reads a PNG made by EncodeToPNG (or any 8-bit RGB/RGBA PNG); false if it can't.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			Color32[] px = Png.Decode(data, out w, out h);
			if (px == null) return false;
			width = w; height = h; pixels = px;
			return true;
		}
	}

	// A small PNG writer and reader (zlib through System.IO.Compression, CRC32 by hand).
	internal static class Png
	{
		static uint[] crcTable;
		static uint Crc(byte[] data, int start, int count)
		{
			if (crcTable == null)
			{
				uint[] t = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					t[n] = c;
				}
				crcTable = t;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
		static void BE(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
		static void Chunk(Stream s, string type, byte[] body)
		{
			byte[] buf = new byte[4 + body.Length];
			for (int i = 0; i < 4; i++) buf[i] = (byte)type[i];
			Array.Copy(body, 0, buf, 4, body.Length);
			BE(s, (uint)body.Length);
			s.Write(buf, 0, buf.Length);
			BE(s, Crc(buf, 0, buf.Length));
		}

		internal static byte[] Encode(int w, int h, Color32[] px)
		{
			MemoryStream outp = new MemoryStream();
			outp.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			MemoryStream ihdr = new MemoryStream();
			BE(ihdr, (uint)w); BE(ihdr, (uint)h);
			ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);   // 8 bits, RGBA, deflate, no filter method, no interlace
			Chunk(outp, "IHDR", ihdr.ToArray());
			MemoryStream raw = new MemoryStream();
			for (int y = h - 1; y >= 0; y--)   // Unity's row 0 is the bottom
			{
				raw.WriteByte(0);
				for (int x = 0; x < w; x++)
				{
					Color32 c = px[y * w + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			Chunk(outp, "IDAT", z.ToArray());
			Chunk(outp, "IEND", new byte[0]);
			return outp.ToArray();
		}

		internal static Color32[] Decode(byte[] data, out int w, out int h)
		{
			w = h = 0;
			try
			{
				if (data == null || data.Length < 8 || data[0] != 137 || data[1] != 80) return null;
				int pos = 8, colorType = 0, depth = 0;
				MemoryStream idat = new MemoryStream();
				while (pos + 8 <= data.Length)
				{
					int len = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
					string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
					int body = pos + 8;
					if (type == "IHDR")
					{
						w = (data[body] << 24) | (data[body + 1] << 16) | (data[body + 2] << 8) | data[body + 3];
						h = (data[body + 4] << 24) | (data[body + 5] << 16) | (data[body + 6] << 8) | data[body + 7];
						depth = data[body + 8]; colorType = data[body + 9];
					}
					else if (type == "IDAT") idat.Write(data, body, len);
					else if (type == "IEND") break;
					pos = body + len + 4;
				}
				int bpp = colorType == 6 ? 4 : colorType == 2 ? 3 : 0;
				if (depth != 8 || bpp == 0 || data[28] != 0) return null;   // only 8-bit RGB/RGBA, not interlaced
				idat.Position = 0;
				MemoryStream raw = new MemoryStream();
				using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
				byte[] r = raw.ToArray();
				int stride = w * bpp;
				byte[] prev = new byte[stride], cur = new byte[stride];
				Color32[] px = new Color32[w * h];
				for (int y = 0; y < h; y++)
				{
					int f = r[y * (stride + 1)];
					Array.Copy(r, y * (stride + 1) + 1, cur, 0, stride);
					for (int i = 0; i < stride; i++)
					{
						int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
						int add = f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? Paeth(a, b, c) : 0;
						cur[i] = (byte)(cur[i] + add);
					}
					for (int x = 0; x < w; x++)
						px[(h - 1 - y) * w + x] = new Color32(cur[x * bpp], cur[x * bpp + 1], cur[x * bpp + 2], bpp == 4 ? cur[x * bpp + 3] : (byte)255);
					byte[] t = prev; prev = cur; cur = t;
				}
				return px;
			}
			catch (Exception) { return null; }
		}
		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot };
		}
		/// <summary>
		/// The pixels-per-unit argument is ignored.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
	}

	public class Font : Object
	{
		public Material material { get; set; }
	}

	public class Mesh : Object
	{
		/// <summary>
		/// The arrays are handed out as stored, so writing into a returned array changes the mesh;
		/// Unity returns copies.
		/// </summary>
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
		public int vertexCount { get { return vertices.Length; } }
		public Bounds bounds { get; set; }
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
		/// <summary>
		/// Fills zero vectors; Unity computes the normals from the triangles.
		/// </summary>
		public void RecalculateNormals() { normals = new Vector3[vertices.Length]; }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// Gives the shared mesh itself, creating one if none is set. Unity gives this filter its
		/// own copy of the shared mesh, so here edits reach every filter that shares it.
		/// </summary>
		public Mesh mesh { get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		Material[] mats = new Material[0];
		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public int lightmapIndex { get; set; } = -1;
		public Vector4 lightmapScaleOffset { get; set; }
		public Vector4 lightmapTilingOffset { get; set; }
		/// <summary>
		/// Unity sets this only when some camera sees the renderer; here it only means enabled and
		/// active in the hierarchy.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		/// <summary>
		/// A zero-size box at the transform's position; Unity encloses the rendered geometry in
		/// world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = value != null ? (Material[])value.Clone() : new Material[0]; } }
		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
		}
		// As in Unity, reading material gives this renderer its own copy.
		public Material[] materials
		{
			get { for (int i = 0; i < mats.Length; i++) mats[i] = Own(mats[i]); return (Material[])mats.Clone(); }
			set { sharedMaterials = value; }
		}
		public Material material
		{
			get { if (mats.Length == 0) return null; mats[0] = Own(mats[0]); return mats[0]; }
			set { sharedMaterial = value; }
		}
		readonly HashSet<Material> own = new HashSet<Material>();
		Material Own(Material m)
		{
			if (m == null || own.Contains(m)) return m;
			Material copy = new Material(m) { name = m.name + " (Instance)" };
			own.Add(copy);
			return copy;
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}
	public class LineRenderer : Renderer
	{
		/// <summary>
		/// These ignore their arguments; Unity keeps them to draw the line.
		/// </summary>
		public void SetPosition(int index, Vector3 position) { }
		public void SetVertexCount(int count) { }
		public void SetWidth(float start, float end) { }
		public void SetColors(Color start, Color end) { }
	}
	public class TrailRenderer : Renderer
	{
		public float time { get; set; }
	}

	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public LightShadows shadows { get; set; }
		public int cullingMask { get; set; } = -1;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }
		/// <summary>
		/// Always false; Unity tests the point against the texture's screen rectangle.
		/// </summary>
		public bool HitTest(Vector3 screenPosition) { return false; }
	}

	public class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
		public Texture2D lightmapNear { get; set; }
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; }
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static Material skybox { get; set; }
	}

	public static class QualitySettings
	{
		static int level = 2;
		public static string[] names { get { return new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; }
		public static float shadowDistance { get; set; }
		public static int pixelLightCount { get; set; }
		public static int masterTextureLimit { get; set; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static Matrix4x4 matrix { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawRay(Ray r) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}

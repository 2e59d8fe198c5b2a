// Stand-in for UnityEngine's rendering and animation types (engine not rebuilt): renderers, materials, textures with pixels in memory, cameras with plain projection maths, particles, animation state holders, Screen.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1,
		Mirror = 2,
		MirrorOnce = 3
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		RGBA4444 = 13,
		BGRA32 = 14
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
		Landscape = 3
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public enum LightType
	{
		Spot = 0,
		Directional = 1,
		Point = 2,
		Area = 3
	}

	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8,
		Clamp = 1
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static float dpi { get; private set; } = 320f;
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; } = -2;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

		/// <summary>
		/// The new size is seen at once here; Unity switches resolution only when the current frame
		/// ends.
		/// </summary>
		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		// No shader files here: every name finds the one shader object of that name.
		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			Shader s;
			if (!shaders.TryGetValue(name, out s))
			{
				// Unity returns null for a shader name it does not have; here such a name gets a
				// new empty shader.
				s = new Shader();
				s.name = name;
				shaders[name] = s;
			}
			return s;
		}

		public static int PropertyToID(string name)
		{
			return name.GetHashCode();
		}
	}

	// Properties are kept in a list of values, so that a copy made by Instantiate owns its own.
	public class Material : Object
	{
		struct Property
		{
			public string Name;
			public int Kind;
			public Vector4 Value;
			public Texture Texture;
		}

		const int ColorKind = 0;
		const int FloatKind = 1;
		const int VectorKind = 2;
		const int TextureKind = 3;
		const int OffsetKind = 4;
		const int ScaleKind = 5;

		List<Property> properties = new List<Property>();

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;

		public Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			properties = new List<Property>(source.properties);
		}

		int IndexOf(string propertyName, int kind)
		{
			return properties.FindIndex(p => p.Kind == kind && p.Name == propertyName);
		}

		void Set(string propertyName, int kind, Vector4 value, Texture texture)
		{
			Property p = new Property();
			p.Name = propertyName;
			p.Kind = kind;
			p.Value = value;
			p.Texture = texture;
			int i = IndexOf(propertyName, kind);
			if (i >= 0)
				properties[i] = p;
			else
				properties.Add(p);
		}

		bool TryGet(string propertyName, int kind, out Property p)
		{
			int i = IndexOf(propertyName, kind);
			p = i >= 0 ? properties[i] : new Property();
			return i >= 0;
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public Vector2 mainTextureScale
		{
			get { return GetTextureScale("_MainTex"); }
			set { SetTextureScale("_MainTex", value); }
		}

		public bool HasProperty(string propertyName)
		{
			// Only properties that were set are found here, while Unity asks the shader, so a
			// shader property that was never set reads as missing in this stub.
			return properties.Exists(p => p.Name == propertyName);
		}

		public void SetColor(string propertyName, Color value) { Set(propertyName, ColorKind, value, null); }
		public Color GetColor(string propertyName) { Property p; return TryGet(propertyName, ColorKind, out p) ? (Color)p.Value : Color.white; }
		public void SetFloat(string propertyName, float value) { Set(propertyName, FloatKind, new Vector4(value, 0f, 0f, 0f), null); }
		public float GetFloat(string propertyName) { Property p; return TryGet(propertyName, FloatKind, out p) ? p.Value.x : 0f; }
		public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
		public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
		public void SetVector(string propertyName, Vector4 value) { Set(propertyName, VectorKind, value, null); }
		public Vector4 GetVector(string propertyName) { Property p; return TryGet(propertyName, VectorKind, out p) ? p.Value : Vector4.zero; }
		public void SetTexture(string propertyName, Texture value) { Set(propertyName, TextureKind, Vector4.zero, value); }
		public Texture GetTexture(string propertyName) { Property p; return TryGet(propertyName, TextureKind, out p) ? p.Texture : null; }
		public void SetTextureOffset(string propertyName, Vector2 value) { Set(propertyName, OffsetKind, new Vector4(value.x, value.y, 0f, 0f), null); }
		public Vector2 GetTextureOffset(string propertyName) { Property p; return TryGet(propertyName, OffsetKind, out p) ? new Vector2(p.Value.x, p.Value.y) : Vector2.zero; }
		public void SetTextureScale(string propertyName, Vector2 value) { Set(propertyName, ScaleKind, new Vector4(value.x, value.y, 0f, 0f), null); }
		public Vector2 GetTextureScale(string propertyName) { Property p; return TryGet(propertyName, ScaleKind, out p) ? new Vector2(p.Value.x, p.Value.y) : Vector2.one; }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			foreach (Property p in mat.properties)
			{
				Set(p.Name, p.Kind, p.Value, p.Texture);
			}
		}
	}

	public class Texture : Object
	{
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; } = 1;

		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	// Pixels are kept in memory, row by row from the bottom left as in Unity.
	public class Texture2D : Texture
	{
		Color[] pixels;
		int w;
		int h;

		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
		public int mipmapCount { get; private set; } = 1;

		public Texture2D()
			: this(0, 0)
		{
		}

		public Texture2D(int width, int height)
			: this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = Math.Max(0, width);
			h = Math.Max(0, height);
			this.format = format;
			mipmapCount = mipmap ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(w, h)), 2)) : 1;
			pixels = new Color[w * h];
			for (int i = 0; i < pixels.Length; i++)
			{
				pixels[i] = Color.white;
			}
		}

		public override int width
		{
			get { return w; }
			set { }
		}

		public override int height
		{
			get { return h; }
			set { }
		}

		int Wrap(int v, int size)
		{
			if (wrapMode == TextureWrapMode.Repeat)
			{
				v %= size;
				return v < 0 ? v + size : v;
			}
			return v < 0 ? 0 : v >= size ? size - 1 : v;
		}

		public Color GetPixel(int x, int y)
		{
			if (w == 0 || h == 0)
			{
				return Color.clear;
			}
			return pixels[Wrap(y, h) * w + Wrap(x, w)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= w || y >= h)
			{
				return;
			}
			pixels[y * w + x] = color;
		}

		public Color GetPixelBilinear(float u, float v)
		{
			if (w == 0 || h == 0)
			{
				return Color.clear;
			}
			float fx = u * w - 0.5f;
			float fy = v * h - 0.5f;
			int x0 = (int)Math.Floor(fx);
			int y0 = (int)Math.Floor(fy);
			float tx = fx - x0;
			float ty = fy - y0;
			Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
			Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
			return Color.Lerp(bottom, top, ty);
		}

		public Color[] GetPixels()
		{
			return (Color[])pixels.Clone();
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] result = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					result[j * blockWidth + i] = GetPixel(x + i, y + j);
				}
			}
			return result;
		}

		public void SetPixels(Color[] colors)
		{
			// Unity takes any array of at least width*height colours; this stub throws unless the
			// length is exactly width*height.
			if (colors == null || colors.Length != pixels.Length)
			{
				throw new ArgumentException("Array size must be at least width*height");
			}
			Array.Copy(colors, pixels, pixels.Length);
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					SetPixel(x + i, y + j, colors[j * blockWidth + i]);
				}
			}
		}

		public Color32[] GetPixels32()
		{
			Color32[] result = new Color32[pixels.Length];
			for (int i = 0; i < pixels.Length; i++)
			{
				result[i] = pixels[i];
			}
			return result;
		}

		public void SetPixels32(Color32[] colors)
		{
			if (colors == null || colors.Length != pixels.Length)
			{
				throw new ArgumentException("Array size must be at least width*height");
			}
			for (int i = 0; i < pixels.Length; i++)
			{
				pixels[i] = colors[i];
			}
		}

		// Nothing to upload to: the pixels already are the texture.
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false)
		{
		}

		public bool Resize(int width, int height)
		{
			w = Math.Max(0, width);
			h = Math.Max(0, height);
			pixels = new Color[w * h];
			return true;
		}

		// An 8-bit RGBA PNG of the pixels (top row first, as PNG stores them); empty for a texture without pixels.
		public byte[] EncodeToPNG()
		{
			if (w == 0 || h == 0)
			{
				return new byte[0];
			}
			byte[] raw = new byte[h * (1 + w * 4)];
			int k = 0;
			for (int y = h - 1; y >= 0; y--)
			{
				raw[k++] = 0;
				for (int x = 0; x < w; x++)
				{
					Color32 c = pixels[y * w + x];
					raw[k++] = c.r;
					raw[k++] = c.g;
					raw[k++] = c.b;
					raw[k++] = c.a;
				}
			}
			System.IO.MemoryStream packed = new System.IO.MemoryStream();
			using (System.IO.Compression.ZLibStream z = new System.IO.Compression.ZLibStream(packed, System.IO.Compression.CompressionLevel.Optimal, true))
			{
				z.Write(raw, 0, raw.Length);
			}
			byte[] header = new byte[13];
			WriteBigEndian(header, 0, w);
			WriteBigEndian(header, 4, h);
			header[8] = 8;
			header[9] = 6;
			System.IO.MemoryStream png = new System.IO.MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", packed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteBigEndian(byte[] b, int i, int v)
		{
			b[i] = (byte)(v >> 24);
			b[i + 1] = (byte)(v >> 16);
			b[i + 2] = (byte)(v >> 8);
			b[i + 3] = (byte)v;
		}

		static void WriteChunk(System.IO.Stream s, string type, byte[] data)
		{
			byte[] chunk = new byte[12 + data.Length];
			WriteBigEndian(chunk, 0, data.Length);
			for (int i = 0; i < 4; i++)
			{
				chunk[4 + i] = (byte)type[i];
			}
			Array.Copy(data, 0, chunk, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= chunk[i];
				for (int bit = 0; bit < 8; bit++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			WriteBigEndian(chunk, 8 + data.Length, (int)~crc);
			s.Write(chunk, 0, chunk.Length);
		}
	}

	public class Font : Object
	{
		public Material material { get; set; }
		public bool dynamic { get; set; } = true;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);

		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
			uv = new Vector2[0];
			colors = new Color[0];
		}

		public void RecalculateBounds()
		{
			if (vertices.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices)
			{
				b.Encapsulate(v);
			}
			bounds = b;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public class Renderer : Component
	{
		// The material copies that each renderer made for itself (kept outside the fields, so a copy of the renderer does not own them).
		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Material, Renderer> owners = new System.Runtime.CompilerServices.ConditionalWeakTable<Material, Renderer>();

		Material[] shared = new Material[0];

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		// Seen by a camera: enabled on an active object (no culling here).
		public bool isVisible
		{
			get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set
			{
				if (shared.Length == 0)
				{
					shared = new Material[1];
				}
				shared[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set
			{
				shared = value == null ? new Material[0] : (Material[])value.Clone();
			}
		}

		// As in Unity, reading material gives this renderer its own copies of its materials.
		public Material material
		{
			get
			{
				MakeInstances();
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				Own(value);
			}
		}

		public Material[] materials
		{
			get
			{
				MakeInstances();
				return sharedMaterials;
			}
			set
			{
				sharedMaterials = value;
				foreach (Material m in shared)
				{
					Own(m);
				}
			}
		}

		void Own(Material m)
		{
			if (m != null)
			{
				owners.AddOrUpdate(m, this);
			}
		}

		void MakeInstances()
		{
			if (shared.Length == 0)
			{
				shared = new Material[] { new Material(Shader.Find("Diffuse")) };
				shared[0].name = "Default-Material";
			}
			for (int i = 0; i < shared.Length; i++)
			{
				Renderer owner;
				if (shared[i] != null && !(owners.TryGetValue(shared[i], out owner) && owner == this))
				{
					Material m = new Material(shared[i]);
					m.name = shared[i].name + " (Instance)";
					shared[i] = m;
					Own(m);
				}
			}
		}

		// World bounds: the mesh bounds (a unit cube without a mesh) moved and scaled with the transform.
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				MeshFilter f = gameObject == null ? null : gameObject.GetComponent<MeshFilter>();
				Bounds local = f != null && f.mesh != null ? f.mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				if (t == null)
				{
					return local;
				}
				return new Bounds(t.TransformPoint(local.center), Vector3.Scale(local.size, Collider.Abs(t.lossyScale)));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}

	public class ParticleRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];

		public bool useWorldSpace { get; set; } = true;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;

		public int positionCount
		{
			get { return positions.Length; }
			set { Array.Resize(ref positions, Math.Max(0, value)); }
		}

		public void SetVertexCount(int count)
		{
			positionCount = count;
		}

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			return positions[index];
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public bool autodestruct { get; set; }

		/// <summary>
		/// This does nothing here; Unity removes every point of the trail.
		/// </summary>
		public void Clear()
		{
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

		// The camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				// Unity gives only an enabled camera; this stub also returns a disabled Camera on
				// an active object tagged MainCamera.
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public static Camera[] allCameras
		{
			get { return FindObjectsOfType<Camera>(); }
		}

		public Rect pixelRect
		{
			get
			{
				Rect r = rect;
				return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
			}
			set
			{
				rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height);
			}
		}

		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }

		public float aspect
		{
			get
			{
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
		}

		// Half extents of the view at distance z in front of the camera.
		Vector2 HalfExtents(float z)
		{
			float halfH = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(halfH * aspect, halfH);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfExtents(position.z);
			Vector3 local = new Vector3((position.x * 2f - 1f) * half.x, (position.y * 2f - 1f) * half.y, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfExtents(local.z);
			float vx = half.x != 0f ? local.x / half.x : 0f;
			float vy = half.y != 0f ? local.y / half.y : 0f;
			return new Vector3(vx * 0.5f + 0.5f, vy * 0.5f + 0.5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic)
			{
				return new Ray(near, transform.forward);
			}
			return new Ray(near, near - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		/// <summary>
		/// This draws nothing in this stub; Unity renders the camera's view at once.
		/// </summary>
		public void Render()
		{
		}
	}

	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
	}

	// No particles are simulated: play state and emitted counts are kept.
	public class ParticleSystem : Component
	{
		bool playing = true;
		bool paused;

		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float duration { get; set; } = 5f;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public float playbackSpeed { get; set; } = 1f;
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public int particleCount { get; private set; }

		public bool isPlaying { get { return playing && !paused; } }
		public bool isPaused { get { return paused; } }
		public bool isStopped { get { return !playing; } }

		public void Play()
		{
			playing = true;
			paused = false;
		}

		public void Play(bool withChildren)
		{
			Play();
			if (withChildren)
			{
				foreach (ParticleSystem p in Children())
				{
					p.Play();
				}
			}
		}

		public void Stop()
		{
			playing = false;
			paused = false;
		}

		public void Stop(bool withChildren)
		{
			Stop();
			if (withChildren)
			{
				foreach (ParticleSystem p in Children())
				{
					p.Stop();
				}
			}
		}

		public void Pause()
		{
			paused = true;
		}

		public void Clear()
		{
			particleCount = 0;
		}

		public void Clear(bool withChildren)
		{
			Clear();
			if (withChildren)
			{
				foreach (ParticleSystem p in Children())
				{
					p.Clear();
				}
			}
		}

		public void Emit(int count)
		{
			// Counts only grow until Clear here; in Unity, particles die when their lifetime runs
			// out, so particleCount falls.
			particleCount += Math.Max(0, count);
		}

		/// <summary>
		/// This does nothing here; Unity fast-forwards the system by t seconds.
		/// </summary>
		public void Simulate(float t)
		{
		}

		IEnumerable<ParticleSystem> Children()
		{
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true))
			{
				if (p != this)
				{
					yield return p;
				}
			}
		}
	}

	// The legacy particle emitter: emit flag, emission settings and emitted counts are kept.
	public class ParticleEmitter : Component
	{
		public bool enabled { get; set; } = true;
		public bool emit { get; set; } = true;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public float minEnergy { get; set; } = 3f;
		public float maxEnergy { get; set; } = 3f;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
		public Vector3 localVelocity { get; set; }
		public Vector3 worldVelocity { get; set; }
		public bool useWorldSpace { get; set; } = true;
		public int particleCount { get; private set; }

		public void Emit()
		{
			// This always adds minEmission, rounded; Unity emits a random count between
			// minEmission and maxEmission.
			particleCount += (int)Math.Round(minEmission);
		}

		public void Emit(int count)
		{
			particleCount += Math.Max(0, count);
		}

		public void ClearParticles()
		{
			particleCount = 0;
		}
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 30f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; } = true;

		/// <summary>
		/// This leaves the object untouched in this stub; Unity poses go as the clip stands at
		/// time.
		/// </summary>
		public void SampleAnimation(GameObject go, float time)
		{
		}
	}

	[Serializable]
	public class AnimationState
	{
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }

		public float length
		{
			get { return clip == null ? 0f : clip.length; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	// Legacy animation: states by name, Play/Stop set which is playing; no pose is computed.
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public AnimationCullingType cullingType { get; set; } = AnimationCullingType.BasedOnRenderers;

		// The clips are not rebuilt: a state that the game names exists, with a blank clip of that name.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = Find(name);
				if (s == null && !string.IsNullOrEmpty(name))
				{
					AnimationClip c = new AnimationClip();
					c.name = name;
					s = AddState(c, name);
				}
				return s;
			}
		}

		AnimationState Find(string name)
		{
			return states.Find(s => s.name == name);
		}

		AnimationState AddState(AnimationClip c, string name)
		{
			AnimationState s = new AnimationState();
			s.name = name;
			s.clip = c;
			s.wrapMode = c.wrapMode;
			states.Add(s);
			return s;
		}

		public void AddClip(AnimationClip c, string newName)
		{
			AnimationState s = Find(newName);
			if (s != null)
			{
				s.clip = c;
				return;
			}
			AddState(c, newName);
		}

		public void RemoveClip(string clipName)
		{
			states.RemoveAll(s => s.name == clipName);
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = Find(name);
			return s == null ? null : s.clip;
		}

		public int GetClipCount()
		{
			return states.Count;
		}

		public bool isPlaying
		{
			// No time passes for states here, so a played state stays enabled until it is stopped,
			// even a Once clip that Unity would end.
			get { return states.Exists(s => s.enabled); }
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return s != null && s.enabled;
		}

		public bool Play()
		{
			if (clip == null)
			{
				return false;
			}
			return Play(clip.name);
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		public bool Play(string animation, PlayMode mode)
		{
			// The indexer makes any missing state, so a name the object lacks still plays and
			// returns true, where Unity returns false.
			AnimationState s = this[animation];
			if (s == null)
			{
				return false;
			}
			foreach (AnimationState other in states)
			{
				if (other != s && (mode == PlayMode.StopAll || other.layer == s.layer))
				{
					other.enabled = false;
					other.time = 0f;
				}
			}
			s.enabled = true;
			s.weight = 1f;
			return true;
		}

		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			// fadeLength is ignored and the switch is immediate, while Unity blends the weights
			// over fadeLength seconds.
			Play(animation, mode);
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public void Stop(string name)
		{
			AnimationState s = Find(name);
			if (s != null)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public void Rewind()
		{
			foreach (AnimationState s in states)
			{
				s.time = 0f;
			}
		}

		public void Rewind(string name)
		{
			AnimationState s = Find(name);
			if (s != null)
			{
				s.time = 0f;
			}
		}

		/// <summary>
		/// This does nothing here; Unity applies the current animation states to the object.
		/// </summary>
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator()
		{
			return states.GetEnumerator();
		}
	}

	public struct AnimatorStateInfo
	{
		string m_Name;
		float m_NormalizedTime;

		internal AnimatorStateInfo(string name, float normalizedTime)
		{
			m_Name = name;
			m_NormalizedTime = normalizedTime;
		}

		public float normalizedTime { get { return m_NormalizedTime; } }

		public bool IsName(string name)
		{
			return m_Name == name || (m_Name != null && m_Name.EndsWith("." + name));
		}
	}

	// Keeps its parameters (triggers are bools that stay set until reset) and the state last played on each layer.
	public class Animator : Behaviour
	{
		struct Parameter
		{
			public string Name;
			public float Value;
		}

		struct LayerState
		{
			public int Layer;
			public string Name;
			public float Time;
		}

		List<Parameter> parameters = new List<Parameter>();
		List<LayerState> layers = new List<LayerState>();

		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }

		void Set(string name, float value)
		{
			Parameter p = new Parameter();
			p.Name = name;
			p.Value = value;
			int i = parameters.FindIndex(x => x.Name == name);
			if (i >= 0)
				parameters[i] = p;
			else
				parameters.Add(p);
		}

		float Get(string name)
		{
			int i = parameters.FindIndex(x => x.Name == name);
			return i >= 0 ? parameters[i].Value : 0f;
		}

		public void SetTrigger(string name) { Set(name, 1f); }
		public void ResetTrigger(string name) { Set(name, 0f); }
		public void SetBool(string name, bool value) { Set(name, value ? 1f : 0f); }
		public bool GetBool(string name) { return Get(name) != 0f; }
		public void SetFloat(string name, float value) { Set(name, value); }
		public float GetFloat(string name) { return Get(name); }
		public void SetInteger(string name, int value) { Set(name, value); }
		public int GetInteger(string name) { return (int)Get(name); }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			LayerState s = new LayerState();
			// Layer -1 becomes layer 0 here; Unity uses -1 to play the first state of that name on
			// any layer.
			s.Layer = layer < 0 ? 0 : layer;
			s.Name = stateName;
			s.Time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
			int i = layers.FindIndex(x => x.Layer == s.Layer);
			if (i >= 0)
				layers[i] = s;
			else
				layers.Add(s);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			// transitionDuration is ignored, so the state changes at once, while Unity blends into
			// it.
			Play(stateName, layer, normalizedTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			int i = layers.FindIndex(x => x.Layer == layerIndex);
			// Unity's normalizedTime grows as the state plays; here it stays at the value given to
			// Play.
			return i >= 0 ? new AnimatorStateInfo(layers[i].Name, layers[i].Time) : new AnimatorStateInfo(null, 0f);
		}
	}
}

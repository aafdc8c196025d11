// Stands in for the Unity engine: assets (textures, sprites, clips, materials, text) as blank placeholders, and Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Apply does nothing in this stub, unlike Unity, which uploads the pixel changes to the GPU;
	/// here GetPixel reads the bytes SetPixel wrote at once.
	/// </summary>
	public class Texture : Object
	{
		internal int m_iWidth, m_iHeight;
		public int width { get { return m_iWidth; } }
		public int height { get { return m_iHeight; } }
	}

	public enum TextureFormat { RGBA32 = 4 }

	// Pixels kept as raw RGBA32 bytes
	public sealed class Texture2D : Texture
	{
		byte[] m_aRaw;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			m_iWidth = width; m_iHeight = height; format = textureFormat;
			m_aRaw = new byte[Math.Max(0, width * height * 4)];
		}
		public TextureFormat format { get; private set; }
		public Color GetPixel(int x, int y)
		{
			if (m_iWidth <= 0 || m_iHeight <= 0) return default(Color);
			int i = (Math.Clamp(y, 0, m_iHeight - 1) * m_iWidth + Math.Clamp(x, 0, m_iWidth - 1)) * 4;
			return new Color(m_aRaw[i] / 255f, m_aRaw[i + 1] / 255f, m_aRaw[i + 2] / 255f, m_aRaw[i + 3] / 255f);
		}
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_iWidth || y >= m_iHeight) return;
			int i = (y * m_iWidth + x) * 4;
			m_aRaw[i] = B(color.r); m_aRaw[i + 1] = B(color.g); m_aRaw[i + 2] = B(color.b); m_aRaw[i + 3] = B(color.a);
		}
		static byte B(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }
		public byte[] GetRawTextureData() { return (byte[])m_aRaw.Clone(); }
		public void LoadRawTextureData(byte[] data)
		{
			if (data.Length < m_aRaw.Length) throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
			Array.Copy(data, m_aRaw, m_aRaw.Length);
		}
		/// <summary>
		/// Empty, so nothing is uploaded; the raw bytes are the only copy of the pixels.
		/// </summary>
		public void Apply() { }
	}

	public sealed class Sprite : Object
	{
		Texture2D m_tex;
		Rect m_rect;
		public Texture2D texture { get { return m_tex; } }
		public Rect rect { get { return m_rect; } }
		/// <summary>
		/// Unlike Unity, which gives bounds in world units (pixels divided by pixelsPerUnit, placed
		/// by the pivot), this stub keeps the rect's pixel size, centred on zero, because Create
		/// ignores pivot and pixelsPerUnit.
		/// </summary>
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(m_rect.width, m_rect.height, 0f)); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { m_tex = texture, m_rect = rect, m_strName = texture == null ? "" : texture.name };
		}
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		internal static Sprite Blank(string name, Texture2D sheet = null)
		{
			Texture2D t = sheet ?? new Texture2D(1, 1) { m_strName = name };
			return new Sprite { m_tex = t, m_rect = new Rect(0f, 0f, 1f, 1f), m_strName = name };
		}
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// Every name gives a new shader here, unlike Unity, which returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { m_strName = name }; }
	}

	public class Material : Object
	{
		Dictionary<string, object> m_props = new Dictionary<string, object>();
		public Shader shader { get; set; }
		public void SetColor(string name, Color color) { m_props[name] = color; }
		public void SetFloat(string name, float value) { m_props[name] = value; }
		public void SetTexture(string name, Texture value) { m_props[name] = value; }
	}

	public sealed class Font : Object { }

	public sealed class AudioClip : Object
	{
	}

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class TextAsset : Object
	{
		internal byte[] m_aBytes;
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_aBytes); } }
	}

	// Text and data from files under StandIn.ResourcesPath; art is a blank placeholder of the asked type
	public static class Resources
	{
		internal static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly string[] s_astrExt = { ".csv", ".txt", ".bytes", ".json" };
		// A sprite sheet or folder of art answers this many blank placeholders, named "<name>_<i>"
		const int SHEET_SIZE = 512;

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		/// <summary>
		/// Unity returns null for a path with no asset; this stub gives a blank of the asked type
		/// unless a typed TextAsset file is missing.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + (systemTypeInstance == null ? "" : systemTypeInstance.FullName);
			Object o;
			if (s_cache.TryGetValue(key, out o) && !Object.IsNull(o)) return o;
			o = Make(path, systemTypeInstance);
			if (o != null) s_cache[key] = o;
			return o;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> l = new List<T>();
			string dir = Path.Combine(StandIn.ResourcesPath ?? "", path);
			if (typeof(T) == typeof(TextAsset))
			{
				if (Directory.Exists(dir))
					foreach (string f in Directory.GetFiles(dir))
						l.Add((T)(Object)ReadText(f, Path.GetFileNameWithoutExtension(f)));
				return l.ToArray();
			}
			string name = Path.GetFileName(path);
			// The sprites of a sheet share its texture: a blank 1024x512 atlas
			Texture2D sheet = typeof(T) == typeof(Sprite) ? new Texture2D(1024, 512) { m_strName = name } : null;
			// Unity returns only the assets in that folder, so possibly none; this stub always
			// returns SHEET_SIZE blanks for art.
			for (int i = 0; i < SHEET_SIZE; i++) l.Add(sheet != null ? (T)(Object)Sprite.Blank(name + "_" + i, sheet) : (T)Make(name + "_" + i, typeof(T)));
			return l.ToArray();
		}

		/// <summary>
		/// Unity returns an AsyncOperation and frees assets; this stub returns nothing and frees
		/// nothing.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		static Object Make(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type == null || type == typeof(TextAsset) || type == typeof(Object))
			{
				foreach (string ext in s_astrExt)
				{
					string f = Path.Combine(StandIn.ResourcesPath ?? "", path + ext);
					if (File.Exists(f)) return ReadText(f, name);
				}
				if (type == typeof(TextAsset)) return null;
			}
			// Loaded without a type: the game's folders tell what the asset is
			if (type == null || type == typeof(Object))
			{
				string top = path.Split('/')[0].ToLowerInvariant();
				type = top == "texture" ? typeof(Texture2D) : top == "animationclip" ? typeof(AnimationClip) : top == "sound" ? typeof(AudioClip) : typeof(GameObject);
			}
			if (type == typeof(GameObject)) return new GameObject(name, true) { m_bBlank = true };
			if (type == typeof(Sprite)) return Sprite.Blank(name);
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1) { m_strName = name };
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name, true) { m_bBlank = true };
				return go.GetComponent(type) ?? go.AddComponent(type);
			}
			Object o = (Object)Activator.CreateInstance(type, true);
			o.m_strName = name;
			return o;
		}

		static TextAsset ReadText(string file, string name)
		{
			return new TextAsset { m_aBytes = File.ReadAllBytes(file), m_strName = name };
		}
	}
}

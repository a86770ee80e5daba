// Stand-in for the Unity engine: textures, sprites, audio clips and Resources loading from Engine.ResourcesFolder
// (PNG/JPG decoding by StbImageSharp; missing art gives blank placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32, RGBA32 }

	public class Texture2D : Object
	{
		int w, h;
		Color[] pixels;
		public Texture2D(int width, int height) { w = width; h = height; pixels = new Color[w * h]; }
		/// <summary>
		/// The format and the mipmap flag are ignored, and pixels are always kept as float Colors.
		/// Unity builds the texture in the given format.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
		public int width { get { return w; } }
		public int height { get { return h; } }

		// Bottom-left origin, row-major.
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > w || y + blockHeight > h)
				throw new ArgumentException("GetPixels: block out of range");
			Color[] res = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++) Array.Copy(pixels, (y + j) * w + x, res, j * blockWidth, blockWidth);
			return res;
		}
		public Color GetPixel(int x, int y) { return pixels[Math.Clamp(y, 0, h - 1) * w + Math.Clamp(x, 0, w - 1)]; }
		public void SetPixels(Color[] colors)
		{
			if (colors.Length != w * h) throw new ArgumentException("SetPixels: array size does not match the texture");
			pixels = (Color[])colors.Clone();
		}
		/// <summary>
		/// Apply does nothing here, because the pixel array that SetPixels replaces is the only
		/// copy and GetPixels reads it directly. In Unity, Apply uploads the pixels to the GPU.
		/// </summary>
		public void Apply() { }

		public bool LoadImage(byte[] data)
		{
			ImageResult img;
			try { img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			w = img.Width; h = img.Height;
			pixels = new Color[w * h];
			byte[] d = img.Data;
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					int i = ((h - 1 - y) * w + x) * 4; // image rows run top-down, ours bottom-up
					pixels[y * w + x] = new Color(d[i] / 255f, d[i + 1] / 255f, d[i + 2] / 255f, d[i + 3] / 255f);
				}
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; } // normalised
		public float pixelsPerUnit { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
		}

		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
				return new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0), size);
			}
		}
	}

	public class AudioClip : Object { }

	public static class Resources
	{
		static readonly string[] exts = { ".png", ".jpg", ".jpeg" };
		internal static Dictionary<string, Texture2D> cache = new Dictionary<string, Texture2D>();

		// Untyped load: the image at path as a Texture2D (a placeholder when missing).
		public static Object Load(string path) { return Texture(path); }

		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(Sprite)) return (T)(Object)SpriteOf(Texture(path));
			// Each call gives a new named clip, whether or not a sound exists at that path. Unity
			// returns null for a missing asset.
			if (typeof(T) == typeof(AudioClip)) return (T)(Object)new AudioClip { name = path };
			return Load(path) as T;
		}

		// A folder gives one sprite per image file (sorted by file name), an image file one sprite, else none.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			// Any type but Sprite yields an empty array. Unity's LoadAll returns every asset of
			// the asked type.
			if (typeof(T) != typeof(Sprite) || Engine.ResourcesFolder == null) return list.ToArray();
			string dir = Path.Combine(Engine.ResourcesFolder, path);
			if (Directory.Exists(dir))
			{
				List<string> files = new List<string>(Directory.GetFiles(dir));
				files.RemoveAll(f => Array.IndexOf(exts, Path.GetExtension(f).ToLowerInvariant()) < 0);
				files.Sort((a, b) => string.CompareOrdinal(Path.GetFileName(a), Path.GetFileName(b)));
				foreach (string f in files) list.Add((T)(Object)SpriteOf(FromFile(f)));
			}
			else if (FileOf(path) != null) list.Add((T)(Object)SpriteOf(Texture(path)));
			return list.ToArray();
		}

		static string FileOf(string path)
		{
			if (Engine.ResourcesFolder == null) return null;
			foreach (string e in exts) { string f = Path.Combine(Engine.ResourcesFolder, path + e); if (File.Exists(f)) return f; }
			return null;
		}

		static Texture2D Texture(string path)
		{
			string f = FileOf(path);
			// A path with no matching image gives a blank 8x8 texture named after the path.
			// Unity's Resources.Load returns null instead.
			return f != null ? FromFile(f) : new Texture2D(8, 8) { name = Path.GetFileName(path) };
		}

		static Texture2D FromFile(string file)
		{
			string full = Path.GetFullPath(file);
			if (!cache.TryGetValue(full, out Texture2D t))
			{
				t = new Texture2D(8, 8) { name = Path.GetFileNameWithoutExtension(file) };
				t.LoadImage(File.ReadAllBytes(full));
				cache[full] = t;
			}
			return t;
		}

		static Sprite SpriteOf(Texture2D t)
		{
			Sprite s = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
			s.name = t.name;
			return s;
		}

		internal static Sprite BlankSprite(string name) { return SpriteOf(new Texture2D(8, 8) { name = name }); }
	}
}

// Stand-in for the Unity engine: Application, PlayerPrefs, Time, Screen, Cursor, Input, Debug, Physics2D,
// Camera, SpriteRenderer and AudioSource, all plain and fed by the Engine class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

	public static class Application
	{
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static int targetFrameRate { get; set; }
		public static void LoadLevel(string name) { Engine.pendingScene = name; } // carried out at the end of the frame
		public static void Quit() { Engine.QuitRequested = true; }
		/// <summary>
		/// The link is only logged, never opened, unlike Unity. The tests read these log lines to
		/// see which address was asked for.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	// Values kept as JSON in Engine.PlayerPrefsFile, written on every Set.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> values;
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(Engine.PlayerPrefsFile) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Engine.PlayerPrefsFile)) : new Dictionary<string, string>();
				return values;
			}
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		public static void Save() { File.WriteAllText(Engine.PlayerPrefsFile, JsonSerializer.Serialize(Values)); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Screen
	{
		public static int width { get { return Engine.ScreenWidth; } }
		public static int height { get { return Engine.ScreenHeight; } }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public enum CursorMode { Auto, ForceSoftware }

	/// <summary>
	/// Does nothing, so the cursor never changes. Unity replaces the cursor with the texture.
	/// </summary>
	public static class Cursor { public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { } }

	public enum KeyCode
	{
		None, Space, Return, Escape, KeypadEnter,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	// Reports only what the host feeds through Engine.
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
		public static bool GetKey(KeyCode key) { return Engine.keysHeld.Contains(key) || Engine.keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return Engine.mouse[button]; }
		public static Vector3 mousePosition { get { return Engine.MousePosition; } }
		public static Touch[] touches { get { return Engine.Touches ?? new Touch[0]; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log("" + message); }
		public static void LogError(object message) { Engine.Log("Error: " + message); }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
	}

	public static class Physics2D
	{
		// Only the point query (zero direction) is used: the first active enabled collider containing origin.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			foreach (GameObject g in Engine.SceneObjects())
				foreach (Collider2D c in g.GetComponents<Collider2D>())
					if (c.enabled && g.activeInHierarchy && c.OverlapPoint(origin)) return new RaycastHit2D { collider = c, point = origin };
			return new RaycastHit2D();
		}
	}

	public abstract class Collider2D : Behaviour { public abstract bool OverlapPoint(Vector2 point); }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one, offset;
		public override bool OverlapPoint(Vector2 p)
		{
			Vector2 c = (Vector2)transform.position + offset;
			return Math.Abs(p.x - c.x) <= size.x / 2 && Math.Abs(p.y - c.y) <= size.y / 2;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		// The first enabled camera in the scene; a blank "Main Camera" is made when there is none.
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.SceneObjects())
					foreach (Camera c in g.GetComponents<Camera>()) if (c.enabled) return c;
				// Unity returns null when no camera is found. Here each call without a camera adds
				// a new object to the scene.
				return new GameObject("Main Camera").AddComponent<Camera>();
			}
		}

		// Orthographic: world = camera position + (screen - screen centre) * world units per pixel.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float k = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, c.z + p.z);
		}
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Only logs the clip's name, and plays no sound as Unity would. A null clip logs "Sound: "
		/// with nothing after it.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { Debug.Log("Sound: " + clip?.name); }
	}
}

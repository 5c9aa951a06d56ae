// Stand-in for Unity's plain values and static services (Unity is not rebuilt): vectors, colours, time,
// random numbers, the log, keys, the application, saved preferences, resources and sound.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
	}

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3();
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	// Keeps the Euler angles it was made from.
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum KeyCode { None, Escape, Menu }

	public static class Input
	{
		// The key that the host pressed for this frame.
		public static KeyCode pressed;
		public static bool GetKeyDown(KeyCode key) { return key == pressed; }
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		public static bool quitRequested;
		public static void Quit() { quitRequested = true; }
	}

	// Kept in a plain text file, one key=value a line.
	public static class PlayerPrefs
	{
		public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		static Dictionary<string, int> Read()
		{
			Dictionary<string, int> prefs = new Dictionary<string, int>();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					string[] kv = line.Split('=');
					prefs[kv[0]] = int.Parse(kv[1]);
				}
			return prefs;
		}

		public static bool HasKey(string key) { return Read().ContainsKey(key); }

		public static int GetInt(string key)
		{
			int value;
			Read().TryGetValue(key, out value);
			return value;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	// The game's resources folder is copied beside the build as Resources/.
	public static class Resources
	{
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			return Directory.Exists(folder) && Directory.GetFiles(folder, path + ".*").Length > 0 ? new AudioClip { name = path } : null;
		}
	}

	public class AudioClip : Object
	{
	}

	public class Camera : Component
	{
		public int pixelWidth, pixelHeight;
	}

	// There is no sound device: each sound is printed as a line naming the clip and its volume.
	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop, playOnAwake = true, isPlaying;

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Sound(clip, 1, ""); }

		public void Play()
		{
			isPlaying = true;
			Sound(clip, volume, loop ? " loop" : "");
		}

		public void PlayOneShot(AudioClip clip)
		{
			isPlaying = true;
			Sound(clip, volume, "");
		}

		public void Stop() { isPlaying = false; }

		static void Sound(AudioClip clip, float volume, string loop)
		{
			Console.WriteLine("sound " + clip.name + " " + volume.ToString(CultureInfo.InvariantCulture) + loop);
		}
	}
}

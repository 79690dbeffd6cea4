// Stand-in for the Unity engine (not Unity itself): time, keys, random numbers, the console,
// saved settings kept in memory, and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { G, R, S, U, UpArrow, DownArrow }

	/// <summary>The host presses and releases keys; GetKeyDown holds for the frame after a press.</summary>
	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static void Press(KeyCode key) { if(held.Add(key)) down.Add(key); }
		public static void Release(KeyCode key) { held.Remove(key); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Reset() { held.Clear(); down.Clear(); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) { random = new System.Random(seed); }
		/// <summary>
		/// Never returns 1, unlike Unity's inclusive Random.value, and a seed gives a different
		/// sequence from Unity's.
		/// </summary>
		public static float value { get { return (float) random.NextDouble(); } }
		public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static Vector2 insideUnitCircle
		{
			get {
				float angle = value * 2 * Mathf.PI, radius = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory only and cleared by Host.Reset; Unity writes PlayerPrefs to disk, so they
		/// outlast the process.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return ints.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
	}

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public class HideInInspector : Attribute { }
	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

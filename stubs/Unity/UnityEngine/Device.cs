// Stand-in for Unity's engine: Time, Debug, Screen, Application, SystemInfo, Handheld and their enums.
using System;

namespace UnityEngine {
	public static class Time {
		public static float time { get { return (float)(Engine.inFixedStep ? Engine.fixedTime : Engine.time); } }
		public static float deltaTime { get { return Engine.inFixedStep ? Engine.fixedDeltaTime : Engine.deltaTime; } }
		public static float fixedTime { get { return (float)Engine.fixedTime; } }
		public static float fixedDeltaTime { get { return Engine.fixedDeltaTime; } set { Engine.fixedDeltaTime = value; } }
		public static float unscaledTime { get { return (float)Engine.realTime; } }
		public static float unscaledDeltaTime { get { return Engine.unscaledDeltaTime; } }
		public static float realtimeSinceStartup { get { return (float)Engine.realTime; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
		public static int frameCount { get { return Engine.frameCount; } }
	}

	// Log prints to standard output; warnings, errors and exceptions to standard error.
	public static class Debug {
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Engine.LogException(exception); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Screen {
		/// <summary>
		/// Settable here, unlike Unity's read-only Screen.width and Screen.height.
		/// </summary>
		public static int width { get; set; } = 1334;
		public static int height { get; set; } = 750;
		public static float dpi { get { return 326f; } }
		public static int sleepTimeout { get; set; }
		public static bool fullScreen { get; set; } = true;
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class Application {
		/// <summary>
		/// These are fixed values: whatever machine runs this, the platform reads Android, never
		/// the editor, and the device is a handheld with network access.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string version { get { return "1.0"; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static int targetFrameRate { get; set; } = 30;
		public static bool runInBackground { get; set; }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		/// <summary>
		/// This is the working directory, not a per-application data folder as in Unity.
		/// </summary>
		public static string persistentDataPath { get { return Environment.CurrentDirectory; } }
		public static void OpenURL(string url) { Console.WriteLine("[device] open URL " + url); }
		public static void CaptureScreenshot(string filename) { Console.WriteLine("[device] screenshot " + filename); }
		/// <summary>
		/// Only prints; unlike Unity's Quit, the process goes on running.
		/// </summary>
		public static void Quit() { Console.WriteLine("[device] quit"); }
	}

	public static class SystemInfo {
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string operatingSystem { get { return "Android OS 7.0 / API-24"; } }
		public static string deviceModel { get { return "Handheld"; } }
		public static string deviceName { get { return "Handheld"; } }
		public static string deviceUniqueIdentifier { get { return "0000000000000000"; } }
	}

	public static class Handheld {
		public static void Vibrate() { Console.WriteLine("[device] vibrate"); }
	}
}

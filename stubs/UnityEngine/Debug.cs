// Stand-in for Unity's UnityEngine.Debug: writes to the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);

		// The engine's own error messages (SendMessage without receiver, unknown level...).
		internal static void LogError(object message) => Console.WriteLine("Error: " + message);
	}
}

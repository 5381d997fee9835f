/*
 * Sends log text to Unity's Debug console through static methods, all gated by one shared
 * DebugVersion flag, so setting it to false silences every Log and LogError call in the process.
 */
using System;
using UnityEngine;

namespace PNet
{
	/// <summary>
	/// For Debug.Log management.If true will print log,false will shut down
	/// </summary>
	public class NetLog
	{
		/// <summary>
		/// Defaults to true, so output is on until a caller sets DebugVersion to false.
		/// </summary>
		private static bool m_bIsDebugVersion = true;
		public static bool DebugVersion{
			get { return m_bIsDebugVersion;}
			set{ m_bIsDebugVersion = value; }
		}

		public static void Log(object message)
		{
			if (DebugVersion)
				UnityEngine.Debug.Log (message);
		}
		
		public static void Log(object message, UnityEngine.Object contexts)
		{
			if (DebugVersion)
				UnityEngine.Debug.Log (message,contexts);
		}

		public static void LogError(object message)
		{
			if (DebugVersion)
			{
				// Error lines get the local time in front, in the form "time : message".
				UnityEngine.Debug.LogError(DateTime.Now.ToString()+ " : " + message);
			}
		}
		
		public static void LogError(object message, UnityEngine.Object contexts)
		{
			if (DebugVersion)
			{
				UnityEngine.Debug.LogError(DateTime.Now.ToString()+ " : " + message,contexts);
			}
		}

		public static void LogWarning(object message)
		{
		}
		
		public static void LogWarning(object message, UnityEngine.Object contexts)
		{
		}
	}
}

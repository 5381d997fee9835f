/*
 * Wraps Unity's Debug logging behind static switches. The object-message overloads print only
 * while DebugVersion is true, and it is false by default. Log(string, int) and LogInfo filter on a
 * current level and a current type instead. The single-argument Log and LogError put DateTime.Now
 * in front of the message. The overloads that take a context object pass it to Unity unchanged and
 * add no timestamp.
 */
using UnityEngine;
using System;

public class HLog
{
    static bool m_bIsDebugVersion = false;
    /// <summary>
    /// An instance property over a static field, so setting it on any instance changes the level
    /// that every call to the static Log(string, int) compares against.
    /// </summary>
    public int LogLevel
    {
        set
        {
            m_currentLogLevel = value;
        }
        get
        {
            return m_currentLogLevel;
        }
    } 
    
    static int m_currentLogLevel = 49;

    static eLogInfo m_currentLogType = eLogInfo.ERRORS;

    public static bool DebugVersion
    {
        set
        {
            m_bIsDebugVersion = value;
        }
        get
        {
            return m_bIsDebugVersion;
        }
    }

    public static void Log(string text, int iLevelID)
    {
        // Prints only on an exact match with the current level, which is 49 unless changed. Any
        // lower or higher level prints nothing.
        if (iLevelID == m_currentLogLevel) Debug.Log(text);
        return;
    }
    public static void LogInfo(string text, eLogInfo type)
    {
        // Depends on the numeric order of eLogInfo: a type that compares at or above the current
        // one, ERRORS at first, is printed.
        if (m_currentLogType <= type) Debug.Log(text);
    }

    /// <summary>
    /// 仅用于临时调试
    /// </summary>
    /// <param name="message"></param>
    public static void Log(object message)
    {
        if ( DebugVersion ) 
            Debug.Log(DateTime.Now.ToString()  + " : " + message);
    }
    public static void Log(object message, UnityEngine.Object contexts)
    {
        if (DebugVersion) Debug.Log(message, contexts);
    }
    /// <summary>
    /// 仅用于临时调试
    /// </summary>
    /// <param name="message"></param>
    public static void LogError(object message)
    {
        if (DebugVersion) 
            Debug.LogError(DateTime.Now.ToString() + " : " + message);
    }
    public static void LogError(object message, UnityEngine.Object contexts)
    {
        if (DebugVersion) Debug.LogError(message, contexts);
    }
    /// <summary>
    /// 仅用于临时调试
    /// </summary>
    /// <param name="message"></param>
    public static void LogWarning(object message)
    {
        if (DebugVersion) Debug.LogWarning(message);
    }
    public static void LogWarning(object message, UnityEngine.Object contexts)
    {
        if (DebugVersion) Debug.LogWarning(message, contexts);
    }
}

/*
 * Keeps frame timing from the system clock: each Update call stores the milliseconds elapsed since
 * the previous call, in seconds and scaled by Unity's timeScale, which DeltaTime returns until the
 * next call.
 */
using System;

public class TTime
{
    public static uint m_lastTime;
    public static float m_deltaTime;

    public static uint SystemMSTime
    {
        get
        {
            DateTime now = DateTime.Now;
            return (uint)(now.Ticks / TimeSpan.TicksPerMillisecond);
        }
    }
    public static float DeltaTime
    {
        get
        {
            return m_deltaTime;
        }
    }

    public static void Update()
    {
        uint curTime = SystemMSTime;
        m_deltaTime = ((float)(curTime - m_lastTime)) / 1000.0f * UnityEngine.Time.timeScale;
        m_lastTime = curTime;
    }
}

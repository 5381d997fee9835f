/*
 * Provides a base step type with an empty FixedUpdate hook. Its delay subclass adds each step's
 * delta in whole milliseconds until the requested time has passed.
 */
using UnityEngine;

public class myYieldInstruction
{
    public virtual void FixedUpdate(float delta)
    {
    }
}

public class myDelaySeconds:myYieldInstruction
{
    private int m_startMS;
    private int m_delayMS;
    private int m_elapsedMS;
    public myDelaySeconds(float seconds)
    {
        m_startMS = 0;
        // 0.5 seconds becomes 500 ms, so with 0.05-second steps IsDone turns true after the tenth
        // FixedUpdate.
        m_delayMS = Mathf.RoundToInt(seconds * 1000);
        m_elapsedMS = 0;
    }
    public override void FixedUpdate(float delta)
    {
        m_elapsedMS += Mathf.RoundToInt(delta * 1000);
    }

    public bool IsDone()
    {
        return m_startMS + m_delayMS <= m_elapsedMS;
    }
}

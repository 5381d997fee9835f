// Stands in for the Unity 4 yield instructions a coroutine may return: YieldInstruction, Coroutine, WaitForSeconds,
// WaitForEndOfFrame, WaitForFixedUpdate. EngineLoop resumes the coroutine when the instruction is met.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal string m_methodName;
        internal IEnumerator m_routine;
        internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;          // what the coroutine waits for
        internal float m_resumeTime;     // WaitForSeconds: Time.time to resume at
        internal int m_frame;            // frame the wait began
        internal bool m_done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}

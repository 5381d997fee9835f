// Stands in for UnityEngine.AsyncOperation (Unity 4): a background operation a coroutine can yield; isDone/progress.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool m_isDone;
        internal float m_progress;

        public bool isDone { get { return m_isDone; } }
        public float progress { get { return m_isDone ? 1f : m_progress; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            m_progress = 1f;
            m_isDone = true;
        }
    }
}

using System.Collections.Generic;

/// <summary>
/// First-in first-out queue of state machine events; Pop returns null when empty.
/// </summary>
public class EventQueue
{
    private Queue<SEvent> m_queue = new Queue<SEvent>();

    public void Push(SEvent evt)
    {
        if (evt != null)
        {
            m_queue.Enqueue(evt);
        }
    }

    public SEvent Pop()
    {
        if (m_queue.Count == 0)
        {
            return null;
        }
        return m_queue.Dequeue();
    }

    public int Count
    {
        get { return m_queue.Count; }
    }

    public void OnDestroy()
    {
        m_queue.Clear();
    }
}

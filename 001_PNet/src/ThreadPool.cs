/*
 * Runs queued delegates on a small set of worker threads that share one lazily created singleton.
 * RunTask enqueues a delegate and its argument array under a mutex and signals an auto-reset
 * event. A worker then wakes, dequeues one pair, passes the signal on if more work remains,
 * releases the mutex and invokes the delegate outside the lock. Start must run before any task
 * executes. Joins sets a shared exit flag, waits for every worker and closes the mutex.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections;

/// <summary>
/// 线程池
/// </summary>
public class ThreadPool
{
    public delegate void ThreadTask(object[] objs);

    static ThreadPool m_Instance;
    
    private List<Thread> m_TaskTheads = new List<Thread>();
    private Queue<ThreadTask> m_TaskQueue = new Queue<ThreadTask>();
    private Queue<object[]> m_TaskParams = new Queue<object[]>();
    bool m_canExitThread;
    Mutex m_TaskQueueMutex = new Mutex();
    AutoResetEvent m_EventNotify = new AutoResetEvent(false);

    public static ThreadPool Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new ThreadPool();
            }
            return m_Instance;
        }
    }

    public void Start(int maxThreads)
    {
        // Clamps the thread count to 1..4, so Start(0) creates 1 thread and Start(8) creates 4.
        maxThreads = Math.Min(4, Math.Max(1, maxThreads));
        for (int i = 0; i < maxThreads; ++i)
        {
            Thread tr = new Thread(new ThreadStart(ThreadRun));
            m_TaskTheads.Add(tr);
        }

        foreach (Thread tr in m_TaskTheads)
        {
            // Only unstarted threads are started, so threads added by an earlier Start call are
            // not started a second time.
            if ((tr.ThreadState & ThreadState.Unstarted) != 0)
            {
                tr.Start();
            }
        }
    }

    public void Joins()
    {
        // Each worker sees this flag at its next loop check, at most about one 40 ms wait later,
        // so the Join calls below return.
        m_canExitThread = true;
        foreach (Thread tr in m_TaskTheads)
        {
            tr.Join();
        }
        m_TaskTheads.Clear();
        m_TaskQueue.Clear();
        m_TaskQueueMutex.Close();
    }

    void ThreadRun()
    {
        while (!m_canExitThread)
        {
			// 暂时不考虑线程堆积过多的情况，实际游戏IO线程处理不应该有线程堆积过多的情况。
			if (!m_EventNotify.WaitOne(40))
			{
                // The 40 ms timeout lets an idle worker recheck the exit flag even when no task
                // arrives.
                continue;
			}

			m_TaskQueueMutex.WaitOne();
			ThreadTask threadTask = null;
			object[] objet = null;
			if (m_TaskQueue.Count > 0)
			{
				// The two queues are dequeued together under the mutex, so each delegate receives
				// the arguments that were enqueued with it.
				threadTask = m_TaskQueue.Dequeue();
				objet = m_TaskParams.Dequeue();
			}
			
			// Thread will block for 40ms, it means when something was loaded completely, we need 40*x ms to know it;
			if (m_TaskQueue.Count > 0)
			{
				// An AutoResetEvent releases only one waiter per Set, so the event is signalled
				// again here to wake another worker for the tasks still queued.
				m_EventNotify.Set();
			}
			m_TaskQueueMutex.ReleaseMutex();

			if (threadTask != null)
			{
				// The task runs after the mutex is released, so a long task does not block RunTask
				// or the other workers.
				threadTask.Invoke(objet);
			}

			Thread.Sleep(0);
        }
    }

    public void RunTask(ThreadTask task, params object[] objs)
    {
        m_TaskQueueMutex.WaitOne();
        m_TaskQueue.Enqueue(task);
        m_TaskParams.Enqueue(objs);
        m_EventNotify.Set();
        m_TaskQueueMutex.ReleaseMutex();            
    }
}

/*
 * Drives fixed-step updates for registered FixedUpdateLimitBehaviour objects from one singleton,
 * using a millisecond clock measured from construction. Add queues objects and Remove only flags
 * them. Each Update starts queued objects, then runs up to 30 independent steps paced by the
 * timeScale-scaled local clock and up to 30 fixed steps, and finally drops flagged objects. In
 * manual mode the fixed steps are also limited by a budget of time pieces fed through
 * AddTimePieces, whose counters and lag values are shared under a wait lock. Setting
 * AutoAddTimePieces picks the mode and restarts every clock at the current time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Threading;

//管理系统中的Mono对象
public class BehaviourMgr
{
    private static BehaviourMgr m_Instance;
    /// <summary>
    /// Objects that receive steps, keyed by their sequence ID; a removed entry stays here until the
    /// final sweep of Update finds it flagged.
    /// </summary>
    List<KeyValuePair<int, FixedUpdateLimitBehaviour>> m_MonoPools = new List<KeyValuePair<int, FixedUpdateLimitBehaviour>>();
    /// <summary>
    /// Objects registered since the last Update; they are started and moved into m_MonoPools at the
    /// start of the next Update, which keeps additions made during stepping out of the loops over
    /// the pool.
    /// </summary>
    List<KeyValuePair<int, FixedUpdateLimitBehaviour>> m_AddPendding = new List<KeyValuePair<int, FixedUpdateLimitBehaviour>>();
    /// <summary>
    /// Last issued ID; ResetMonoObjId rewrites it, so later IDs continue from the given value.
    /// </summary>
    int m_monoObjSeq = 0;

    private uint temptime;
    /// <summary>
    /// Milliseconds since m_StartTime up to which fixed steps have run; it advances by
    /// uFixedDeltaTime for each executed step.
    /// </summary>
    private uint m_FixedTime
    {
        get
        {
            return temptime;
        }
        set
        {
            temptime = value;
        }
    }
    /// <summary>
    /// Same kind of clock for the independent steps, which are paced only by the scaled local clock
    /// and never by time pieces.
    /// </summary>
    private uint m_IndependenceFixedTime;
    uint m_StartTime;
    /// <summary>
    /// Accumulated milliseconds taken from the clock by Time.timeScale below 1, or added when it is
    /// above 1; Update never resets it, so the whole total is applied each frame.
    /// </summary>
    float m_SkipTime;
    /// <summary>
    /// Measured lag of arriving time pieces against 400 ms each; m_fFixedErrorTime is the part
    /// already applied to hold the fixed clock back.
    /// </summary>
    float m_fErrorTime;
    float m_fFixedErrorTime;
    uint m_PreUpdateTime = 0;
    /// <summary>
    /// Nominal length of one time piece in milliseconds, used both to count pieces from server
    /// timestamps and to turn pieces into step budget.
    /// </summary>
    readonly float m_expectbaseTimePieceStep = 400f;
    readonly float m_oriTimePieceStep = 400.2f;

    int m_iLastServerFixedTime = 0;
    /// <summary>
    /// Budget of fixed steps in manual mode; m_reserveLoops of it is always held back and never
    /// spent.
    /// </summary>
    float m_totalCanExecuteLoops = 0;
    readonly float m_reserveLoops = 3f;
    uint m_totalTimePieces = 0;//读取服务器时间片

    /// <summary>
    /// Weighted running average of the step lengths reported with usable pieces, with
    /// m_iTotalWeight as its weight; each mode change resets it to 400.2.
    /// </summary>
    float m_TimePieceStep = 400f;
    uint m_iTotalWeight = 0;
    readonly uint m_oriTotalWeight = 10;
    uint m_iTotalGotTimePieces = 0;
    /// <summary>
    /// The lag is only measured after more than this many pieces have been counted from server
    /// timestamps.
    /// </summary>
    readonly uint m_iCacheWeight = 2;
    bool m_autoAddTimePieces = true;
    /// <summary>
    /// Clock reading when manual mode was entered; piece arrival times are measured from it.
    /// </summary>
    uint m_FirstTimePieceTime;
    uint m_lastTimePieceTime;
    public static float fixedTime  
    {
        get
        {
            if (m_Instance == null)
            {
                // Touches Instance only to create the singleton before m_Instance is read.
                Instance.ToString();
            }
            // Converts the fixed clock from milliseconds to seconds.
            return (float)m_Instance.m_FixedTime / 1000f;
        }
    }
    #region SingleTon

    private BehaviourMgr()
    {
        // Ticks are 100 ns, so dividing by 10000 gives milliseconds; the uint cast keeps only the
        // low 32 bits, and later readings subtract this value with the same wrap.
        m_StartTime = (uint)(DateTime.Now.Ticks / 10000);
        m_PreUpdateTime = 0;
    }

    public static BehaviourMgr Instance
    {
        get
        {
            if (object.ReferenceEquals(m_Instance, null))
            {
                m_Instance = new BehaviourMgr();
            }

            return m_Instance;
        }
    }
    #endregion


    /// <summary>
    /// 注册Mono对象到Mgr中
    /// </summary>
    public void Add(FixedUpdateLimitBehaviour monoObj)
    {
        if (monoObj != null)
        {
            // IDs start at 1 and only grow unless ResetMonoObjId rewinds the counter.
            monoObj.MonoObjID = (++m_monoObjSeq);
            // Clearing the flag lets a previously removed object register again.
            monoObj.MarkRemoved = false;

            m_AddPendding.Add(new KeyValuePair<int,FixedUpdateLimitBehaviour>(monoObj.MonoObjID, monoObj));
        }
    }

    public void ResetMonoObjId( int seq )
    {
        m_monoObjSeq = seq;
    }

    /// <summary>
    /// 从Mgr移除Mono对象
    /// </summary>
    public void Remove(FixedUpdateLimitBehaviour monoObj)
    {
        // Only flags the object: it stops receiving steps at once and leaves the pool at the end
        // of the next Update, so a removal made during stepping does not disturb the loops.
        if (monoObj != null)
        {
            if (!monoObj.MarkRemoved)
            {
                monoObj.MarkRemoved = true;
            }
        }
    }

    /// <summary>
    /// Mutual exclusion on an AutoResetEvent that starts signalled: Lock waits for the signal and
    /// consumes it, Unlock restores it, so only one holder at a time. It is not reentrant, so a
    /// holder that locks again blocks.
    /// </summary>
    class WaitLock
    {
        private AutoResetEvent m_LockEvent = new AutoResetEvent(true);

        public WaitLock()
        {
        }

        public void Destroy()
        {
            m_LockEvent = null;
        }

        public bool Lock()
        {
            bool retValue = m_LockEvent.WaitOne();
            return retValue;
        }
        public bool Lock(int ms)
        {
            bool retValue = m_LockEvent.WaitOne(ms);
            return retValue;
        }
        public void Unlock()
        {
            m_LockEvent.Set();

        }
    }

    WaitLock m_TimePiecesLock = new WaitLock();
    
    /// <summary>
    /// Adds received time pieces and updates the step average and lag. With a positive server
    /// timer, iCount is replaced by the timer gap: last 800 and timer 2000 give 1200 / 400 = 3
    /// pieces, and a timer not past the last one is only logged. Otherwise iCount is used as given
    /// and the last server time advances by 400.
    /// </summary>
    public void AddTimePieces(uint iCount, int iServerTimer,float fixedTimePieceStep,bool canUsing,int iNetTime)
    {
        if (iServerTimer > 0)
        {
            int iDeltaServerTimer = iServerTimer - m_iLastServerFixedTime;
            if (iDeltaServerTimer > 0)
            {
                iCount = (uint)(Mathf.RoundToInt(iDeltaServerTimer / m_expectbaseTimePieceStep));
                m_TimePiecesLock.Lock();
                if (canUsing)
                {
                    // Weighted average: weight 10, step 400, reported 410 and count 1 give (410 +
                    // 4000) / 11 ≈ 400.9.
                    m_TimePieceStep = (fixedTimePieceStep + m_TimePieceStep * m_iTotalWeight) / (m_iTotalWeight + iCount);
                    m_iTotalWeight += iCount;
                }
                m_iTotalGotTimePieces += iCount;
                m_totalTimePieces += iCount;
                m_iLastServerFixedTime = iServerTimer;

                uint CurrentTime = (uint)(DateTime.Now.Ticks / 10000);
                CurrentTime -= m_StartTime;
                // Time since manual mode began, in ms.
                m_lastTimePieceTime = CurrentTime - m_FirstTimePieceTime;

                if (m_iTotalGotTimePieces > m_iCacheWeight)
                {
                    // Positive when pieces arrive later than 400 ms each: 7 pieces over 3000 ms
                    // give 3000 - 2800 = 200. Zeroing the applied part lets Update apply the new
                    // lag in full.
                    m_fErrorTime = m_lastTimePieceTime - m_iTotalGotTimePieces * m_expectbaseTimePieceStep;
                    m_fFixedErrorTime = 0;
                }
                m_TimePiecesLock.Unlock();
            }
            else
            {
                HLog.LogWarning("iServerTimer :" + iServerTimer + " m_iLastServerFixedTime:" + m_iLastServerFixedTime);
            }
        }
        else
        {
            m_TimePiecesLock.Lock();
            if (canUsing)
            {
                m_TimePieceStep = (fixedTimePieceStep + m_TimePieceStep * m_iTotalWeight) / (m_iTotalWeight + iCount);
                m_iTotalWeight += iCount;
            }
            m_iTotalGotTimePieces += iCount;
            m_totalTimePieces += iCount;

            m_iLastServerFixedTime += (int)m_expectbaseTimePieceStep;

            uint CurrentTime = (uint)(DateTime.Now.Ticks / 10000);
            CurrentTime -= m_StartTime;
            m_lastTimePieceTime = CurrentTime - m_FirstTimePieceTime;

            {
                // This branch measures against m_iTotalWeight, the count of usable pieces, rather
                // than all pieces counted.
                m_fErrorTime = m_lastTimePieceTime - m_iTotalWeight * m_expectbaseTimePieceStep;
                m_fFixedErrorTime = 0;
            }
            m_TimePiecesLock.Unlock();
        }
    }

    /// <summary>
    /// True lets the scaled local clock alone pace fixed steps; false makes fixed steps wait for
    /// time-piece budget. Either assignment restarts all clocks at the current time and clears the
    /// averaging and lag state.
    /// </summary>
    public bool AutoAddTimePieces
    {
        get
        {
            return m_autoAddTimePieces;
        }
        set
        {
            if (value)
            {
                uint CurrentTime = (uint)(DateTime.Now.Ticks / 10000);
                CurrentTime -= m_StartTime; 
                m_autoAddTimePieces = true;
                m_SkipTime = 0;
                m_fErrorTime = 0;
                m_fFixedErrorTime = 0;
                m_PreUpdateTime = CurrentTime;
                m_FixedTime = CurrentTime;
                m_IndependenceFixedTime = CurrentTime;
                m_TimePieceStep = m_oriTimePieceStep;
                m_iTotalWeight = 0;
                m_iLastServerFixedTime = 0;
                m_iTotalGotTimePieces = 0;
            }
            else
            {
                // Entering manual mode also drops any budget and unspent pieces, and marks now as
                // the start for piece timing.
                m_totalCanExecuteLoops = 0;
                
                m_TimePiecesLock.Lock();
                m_totalTimePieces = 0;
                m_TimePiecesLock.Unlock();

                m_autoAddTimePieces = false;
                m_TimePieceStep = m_oriTimePieceStep;
                m_iTotalWeight = 0;
                uint CurrentTime = (uint)(DateTime.Now.Ticks / 10000);
                m_SkipTime = 0;
                m_fErrorTime = 0;
                m_fFixedErrorTime = 0;
                CurrentTime -= m_StartTime;
                m_PreUpdateTime = CurrentTime;
                m_FixedTime = CurrentTime;
                m_IndependenceFixedTime = CurrentTime;
                m_iLastServerFixedTime = 0;
                m_FirstTimePieceTime = CurrentTime;
                m_lastTimePieceTime = CurrentTime;
                m_iTotalGotTimePieces = 0;
            }
        }
    }

    public void Update()
    {
        // Starts and pools objects queued since the last call, skipping any removed before they
        // started.
        for (int i = 0; i < m_AddPendding.Count; i++)
        {
            KeyValuePair<int, FixedUpdateLimitBehaviour> monoCon = m_AddPendding[i];

            if (monoCon.Value.MarkRemoved)
            {
                continue;
            }

            monoCon.Value.TStart();
            m_MonoPools.Add(monoCon);            
        }
        m_AddPendding.Clear();

        uint CurrentTime = (uint)(DateTime.Now.Ticks / 10000);
        // Scales real elapsed time by timeScale: 100 ms at 0.5 adds 50 ms of skip, at 1 adds none,
        // and above 1 goes negative and moves the clock ahead.
        m_SkipTime += (CurrentTime - m_StartTime - m_PreUpdateTime) * (1-Time.timeScale);
        int iDeltaSkipTime = Mathf.FloorToInt(m_SkipTime);
        m_PreUpdateTime = CurrentTime - m_StartTime;

        // The whole accumulated skip is applied, giving a clock that runs at timeScale speed.
        if (iDeltaSkipTime > 0)
        {
            CurrentTime = CurrentTime - m_StartTime - (uint)iDeltaSkipTime;
        }
        else if (iDeltaSkipTime < 0 )
        {
            CurrentTime = CurrentTime - m_StartTime + (uint)(-iDeltaSkipTime);
        }
        else
        {
            CurrentTime -= m_StartTime;
        }
        

        uint excuteTimes = 0;
        uint currentNeed = 0;
        uint loops = 0;
        int iCurrentNeed = 0;
        // A zero step length would divide by zero below, so no steps run.
        if (GlobalDef.uFixedDeltaTime == 0)
        {
            return;
        }
        // Pulls the independent clock back if it is ahead, as happens when the skip total grows,
        // so the unsigned difference below cannot wrap.
        if (m_IndependenceFixedTime > CurrentTime)
        {
            m_IndependenceFixedTime = CurrentTime;
        }
        // Whole steps due: 100 ms with a 33 ms step gives 3, and the 1 ms remainder carries over
        // because the clock advances by whole steps. The cap of 30 leaves any excess for later
        // Updates.
        loops = (CurrentTime - m_IndependenceFixedTime) / GlobalDef.uFixedDeltaTime;
        if ( loops > 30 )
        {
            loops = 30;
        }


        

        if (m_autoAddTimePieces)
        {
            // In automatic mode both step kinds run the same count.
            excuteTimes = loops;
            currentNeed = loops;
        }
        else
        {

            m_TimePiecesLock.Lock();
            // Applies the part of the lag not yet applied, in whole milliseconds. A positive part
            // holds the fixed clock back; a negative one, when more was applied than is now
            // measured, moves it forward.
            if (m_fErrorTime > 0)
            {
                iDeltaSkipTime = Mathf.FloorToInt(m_fErrorTime - m_fFixedErrorTime);
            }
            else
            {
                iDeltaSkipTime = 0;
            }

            m_fFixedErrorTime += iDeltaSkipTime;
            
            if (iDeltaSkipTime > 0)
            {
                int iOutOfFixedTime = (int)(CurrentTime - m_FixedTime);//超出逻辑帧时间
                if (iDeltaSkipTime > iOutOfFixedTime)//如果修正缓冲时间，大于未修正的时间
                {
                    // The correction is capped at the unstepped time, and the excess is returned
                    // so a later frame can apply it.
                    m_fFixedErrorTime -= iDeltaSkipTime - iOutOfFixedTime;
                    iDeltaSkipTime = iOutOfFixedTime;//设置缓冲时间，为未修正的时间
                }
                //控制每帧逻辑段总耗时在缓冲时间字有效范围内，避免并发问题，导致逻辑段循环过多。
                CurrentTime -= (uint)iDeltaSkipTime;
            }
            else if (iDeltaSkipTime < 0)
            {
                CurrentTime += (uint)(-iDeltaSkipTime);
            }
            

            int iNeed = (int)(CurrentTime - m_FixedTime);
            // Negative need counts as zero; need is the number of whole steps the fixed clock is
            // behind.
            currentNeed = (uint)(Mathf.Max(iNeed,0f) / GlobalDef.uFixedDeltaTime) ;
            iCurrentNeed = (int)currentNeed;

            int iExcuteTimes = 0;
            if (currentNeed > 30)
            {
                currentNeed = 30;
            }
            m_TimePiecesLock.Unlock();

            // At most 6 pieces a frame become budget. With a 50 ms step each piece is 400 / 50 = 8
            // steps, so 6 pieces give 48.
            if (m_totalTimePieces > 0)
            {
                m_TimePiecesLock.Lock();
                if (m_totalTimePieces > 6)
                {
                    m_totalCanExecuteLoops += 6 * m_expectbaseTimePieceStep / GlobalDef.uFixedDeltaTime;
                    m_totalTimePieces -= 6;
                }
                else
                {
                    m_totalCanExecuteLoops += m_totalTimePieces * m_expectbaseTimePieceStep / GlobalDef.uFixedDeltaTime;
                    m_totalTimePieces = 0;
                }
                m_TimePiecesLock.Unlock();
            }

            excuteTimes = currentNeed;
            // Spends only what exceeds the 3-step reserve: budget 5 and need 4 run 2.
            if (m_totalCanExecuteLoops - m_reserveLoops < excuteTimes)
            {
                excuteTimes = (uint)(Mathf.Max(m_totalCanExecuteLoops - m_reserveLoops, 0f));
            }
            // The correction for steps not run is handed back in proportion: correction 10, need 4
            // and 2 run return 10 * 2 / 4 = 5 ms.
            if (iCurrentNeed > 0)
            {
                m_TimePiecesLock.Lock();
                iExcuteTimes = (int)(iCurrentNeed - excuteTimes);
                m_fFixedErrorTime -= (float)iDeltaSkipTime * iExcuteTimes / iCurrentNeed;
                m_TimePiecesLock.Unlock();
            }
            
            m_totalCanExecuteLoops -= excuteTimes;
        }

        // Interleaves one independent and one fixed step per pass until both counts are used. A
        // fixed step runs only while budget remains, and m_FixedTime advances only for steps run,
        // so unmet need stays for the next Update.
        while (loops > 0 || currentNeed > 0)
        {
           if ( !m_autoAddTimePieces && (excuteTimes < currentNeed) )
           {
               // When budget falls short, queued pieces are converted one at a time, and any steps
               // beyond the need go back to the budget.
               while (m_totalTimePieces > 0 && excuteTimes < currentNeed)
                {
                 
                   m_TimePiecesLock.Lock();
                   m_totalCanExecuteLoops += m_expectbaseTimePieceStep / GlobalDef.uFixedDeltaTime;
                   m_totalTimePieces--;

                    uint borrowLoop = (uint)(Mathf.Max( m_totalCanExecuteLoops - m_reserveLoops,0f ));
                    m_TimePiecesLock.Unlock();

                    excuteTimes += borrowLoop;
                   m_totalCanExecuteLoops -= borrowLoop;

                   if (excuteTimes > currentNeed)
                   {
                       m_totalCanExecuteLoops += (excuteTimes - currentNeed);
                       excuteTimes = currentNeed;
                   }
               }
           }
            if (loops > 0)
            {
                IndependenceFixedUpdate(GlobalDef.fixedDeltaTime);
                m_IndependenceFixedTime += GlobalDef.uFixedDeltaTime;

                loops--;
            }

            if (currentNeed > 0)
            {
                if (excuteTimes > 0)
                {
                    FixedUpdate(GlobalDef.fixedDeltaTime);
                    m_FixedTime += GlobalDef.uFixedDeltaTime;
                    excuteTimes--;
                }
                currentNeed--;
            }
        }

        // Removes flagged objects; i-- stops the entry shifted into slot i by RemoveAt from being
        // skipped.
        for (int i = 0; i < m_MonoPools.Count; i++)
        {
            if (m_MonoPools[i].Value.MarkRemoved)
            {
                m_MonoPools.RemoveAt(i);
                i--;
            }
        }
    }

    private void IndependenceFixedUpdate(float delta)
    {
        for (int i = 0; i < m_MonoPools.Count; i++)
        {
            KeyValuePair<int, FixedUpdateLimitBehaviour> monoCon = m_MonoPools[i];

            if (monoCon.Value.MarkRemoved)
            {
                continue;
            }

            monoCon.Value.TIndependenceFixedUpdate(delta);
        }
    }

    /// <summary>
    /// Steps each live object, then advances both coroutine systems by the same delta.
    /// </summary>
    private void FixedUpdate(float delta)
    {
        for (int i = 0; i < m_MonoPools.Count; i++)
        {
            KeyValuePair<int, FixedUpdateLimitBehaviour> monoCon = m_MonoPools[i];

            if (monoCon.Value.MarkRemoved)
            {
                continue;
            }
            
            monoCon.Value.TFixedUpdate(delta);
        }

        CoroutineLite.FixedUpdate(delta);
        CoroutineLiteForMessage.FixedUpdate(delta);
    }

    public uint PreUpdateTime
    {
        get
        {
            return m_PreUpdateTime;
        }
    }

    public uint StartTime
    {
        get
        {
            return m_StartTime;
        }
    }

    public int GameFixedTime
    {
        get;
        set;
    }
}

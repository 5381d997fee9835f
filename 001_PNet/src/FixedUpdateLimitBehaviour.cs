/*
 * Base class for objects stepped by BehaviourMgr: Awake registers the object, OnDestroy flags it
 * for removal, and subclasses override TStart, TFixedUpdate and TIndependenceFixedUpdate, which
 * the manager calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class FixedUpdateLimitBehaviour : MonoBehaviour
{
    private int m_SkipFrame = 0;

    private bool m_SkipFixedUpdate = true;

    /// <summary>
    /// Static, so pausing affects every instance at once.
    /// </summary>
    private static bool m_isPaused = false;

    public static bool  Paused
    {
        get
        {
            return m_isPaused;
        }
        set
        {
            m_isPaused = value;
        }
    }
    
    public bool SkipFixedUpdate
    {
        get
        {
            return m_SkipFixedUpdate;
        }
        set
        {
            m_SkipFixedUpdate = value;
        }
    }

    public int SkipFixedUpdateFrame
    {
        get
        {
            return m_SkipFrame;
        }
    }
    /// <summary>
    /// Returns false while paused, without touching the counter. Otherwise it returns true on every
    /// call when skipping is off. When skipping is on, the first call returns true; with
    /// FIXEDUPDATE_SKIP_FRAME 3, later calls then return false, false, true.
    /// </summary>
    public bool TryFixedUpdate()
    {
        if (FixedUpdateLimitBehaviour.Paused)
        {
            return false;
        }
        m_SkipFrame--;
        if (!SkipFixedUpdate || m_SkipFrame <= 0)
        {
            m_SkipFrame = GlobalDef.FIXEDUPDATE_SKIP_FRAME;
            return true;
        }
        return false;
    }

    public int MonoObjID
    {
        get;
        set;
    }

    public bool MarkRemoved
    {
        get;
        set;
    }

    virtual public void Awake()
    {
        BehaviourMgr.Instance.Add( this );
    }

    virtual public void OnDestroy()
    {
        BehaviourMgr.Instance.Remove(this);
    }

    virtual public void Start()
    {

    }

    virtual public void TStart()
    {

    }

    virtual public void TFixedUpdate(float delta)
    {
    }

    virtual public void TIndependenceFixedUpdate(float delta)
    {

    }
}

using UnityEngine;

/// <summary>
/// One layer (track) of a skill show: it enters at its start time and leaves at its end time
/// (0: at the end of the show), counted from the show's start. m_iType: 0 event, 1 effect,
/// 2 sound, 3 animation.
/// </summary>
public class JnShowLayer
{
    public static bool m_SHOW_EFFECT = true;    //是否显示特效

    protected JnShow m_Show;
    public int m_iType = -1;
    public float m_fStartTime;
    public float m_fEndTime;
    public bool m_JNShowBreak = false;          //被打断
    protected Vector3 m_targetPosition;

    protected float m_fShowTime;
    protected float m_fElapsed;
    protected bool m_bEntered = false;
    protected bool m_bLeft = false;
    protected bool m_bDisposed = false;

    public JnShowLayer(JnShow show)
    {
        m_Show = show;
    }

    public Vector3 TargetPosition
    {
        get { return m_targetPosition; }
        set { m_targetPosition = value; }
    }

    /// <summary>
    /// Setting it (at the show's start) rewinds the layer.
    /// </summary>
    public float ShowTime
    {
        get { return m_fShowTime; }
        set
        {
            m_fShowTime = value;
            m_fElapsed = 0.0f;
            m_bEntered = false;
            m_bLeft = false;
            m_bDisposed = false;
            m_JNShowBreak = false;
        }
    }

    /// <summary>
    /// A disposed layer no longer updates; one that is showing leaves first.
    /// </summary>
    public bool Disposed
    {
        get { return m_bDisposed; }
        set
        {
            if (value && !m_bDisposed && m_bEntered && !m_bLeft)
            {
                m_bLeft = true;
                OnLeaveShow();
            }
            m_bDisposed = value;
        }
    }

    /// <summary>
    /// Reads "开始时间:s" and "结束时间:s" lines; returns how many it read.
    /// </summary>
    public virtual int Initialize(string[] str_params)
    {
        int FieldCount = 0;
        foreach (string line in str_params)
        {
            string[] val = line.Split(':');
            if (val.Length < 2)
                continue;
            if (val[0].Trim() == "开始时间")
            {
                m_fStartTime = float.Parse(val[1]);
                ++FieldCount;
            }
            if (val[0].Trim() == "结束时间")
            {
                m_fEndTime = float.Parse(val[1]);
                ++FieldCount;
            }
        }
        return FieldCount;
    }

    public virtual void Initialize(JnShowDataLayer layerData)
    {
        m_fStartTime = layerData.m_StartTime;
        m_fEndTime = layerData.m_EndTime;
    }

    public virtual void OnEnterShow()
    {
    }

    public virtual void OnUpdateShow()
    {
    }

    public virtual void OnLeaveShow()
    {
    }

    public virtual void Destroy()
    {
        Disposed = true;
    }

    /// <summary>
    /// Seconds until the layer's end; 0 once past it.
    /// </summary>
    public float GetLeftEndTime()
    {
        return Mathf.Max(0.0f, m_fEndTime - m_fElapsed);
    }

    /// <summary>
    /// Steps the layer on the battle clock (BehaviourMgr.fixedTime).
    /// </summary>
    public void Update()
    {
        if (m_bDisposed)
            return;
        m_fElapsed = BehaviourMgr.fixedTime - m_fShowTime;
        Step();
    }

    /// <summary>
    /// Steps the layer by one logic frame, faster or slower with the unit's attack speed
    /// (fThinkBeilv 1: normal).
    /// </summary>
    public void Update(float fThinkBeilv)
    {
        if (m_bDisposed)
            return;
        m_fElapsed += GlobalDef.UerFixedDeltaTime * fThinkBeilv;
        Step();
    }

    private void Step()
    {
        if (!m_bEntered && m_fElapsed >= m_fStartTime)
        {
            m_bEntered = true;
            OnEnterShow();
        }
        if (m_bEntered && !m_bLeft)
        {
            if ((m_fEndTime > 0.0f && m_fElapsed >= m_fEndTime) || m_JNShowBreak)
            {
                m_bLeft = true;
                OnLeaveShow();
            }
            else
            {
                OnUpdateShow();
            }
        }
    }
}

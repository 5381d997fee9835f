using UnityEngine;

/// <summary>
/// Event layer of a skill show. At its start time it fires its event: Close ends the show, OnAttack
/// resolves the attack on the targets (GeneralAttackTrack.OnAttack), Invisible hides the unit until
/// the layer leaves. ResultOK only marks the time the result is known.
/// </summary>
public class JnShowLayerEvent : JnShowLayer
{
    public JnShowEventType m_EventType = JnShowEventType.Close;

    public JnShowLayerEvent(JnShow show) : base(show)
    {
        m_iType = 0;
    }

    /// <summary>
    /// Reads "事件类型:name", a name of JnShowDataLayer.JnShowEventNames.
    /// </summary>
    public override int Initialize(string[] str_params)
    {
        int FieldCount = base.Initialize(str_params);
        foreach (string line in str_params)
        {
            string[] val = line.Split(':');
            if (val.Length > 1 && val[0].Trim() == "事件类型")
            {
                int index = System.Array.IndexOf(JnShowDataLayer.JnShowEventNames, val[1].Trim());
                if (index >= 0)
                {
                    m_EventType = (JnShowEventType)index;
                }
                ++FieldCount;
            }
        }
        return FieldCount;
    }

    public override void Initialize(JnShowDataLayer layerData)
    {
        base.Initialize(layerData);
        m_EventType = layerData.m_EventType;
    }

    public override void OnEnterShow()
    {
        base.OnEnterShow();
        switch (m_EventType)
        {
            case JnShowEventType.Close:
                m_Show.Stop();
                break;
            case JnShowEventType.OnAttack:
                GeneralAttackTrack trick = m_Show.AttackTrick as GeneralAttackTrack;
                if (trick != null)
                {
                    trick.OnAttack();
                }
                break;
            case JnShowEventType.Invisible:
                SetRenderersEnabled(false);
                break;
        }
    }

    public override void OnLeaveShow()
    {
        base.OnLeaveShow();
        if (m_EventType == JnShowEventType.Invisible)
        {
            SetRenderersEnabled(true);
        }
    }

    private void SetRenderersEnabled(bool bEnabled)
    {
        if (m_Show.gameobject == null)
        {
            return;
        }
        foreach (Renderer r in m_Show.gameobject.GetComponentsInChildren<Renderer>())
        {
            r.enabled = bEnabled;
        }
    }
}

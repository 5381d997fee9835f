using UnityEngine;

/// <summary>
/// Sound layer of a skill show: at its start it plays one of its clips, picked by the clips' rates,
/// and stops it when it leaves if the sound loops or is to stop with the show.
/// </summary>
public class JnShowLayerSound : JnShowLayer
{
    public JnShowDataLayer m_data = null;
    private AudioSource m_source = null;

    public JnShowLayerSound(JnShow show) : base(show)
    {
        m_iType = 2;
    }

    public override void Initialize(JnShowDataLayer layerData)
    {
        base.Initialize(layerData);
        m_data = layerData;
    }

    /// <summary>
    /// The clip index by the rates: a clip with rate 30 of a total 100 plays 30 times in 100.
    /// </summary>
    public int PickClip(int iRandom)
    {
        int iTotal = 0;
        foreach (int rate in m_data.m_soundClipRates)
        {
            iTotal += Mathf.Max(rate, 0);
        }
        if (iTotal <= 0)
        {
            return m_data.m_soundClipNames.Count > 0 ? 0 : -1;
        }
        int value = iRandom % iTotal;
        for (int i = 0; i < m_data.m_soundClipRates.Count; i++)
        {
            value -= Mathf.Max(m_data.m_soundClipRates[i], 0);
            if (value < 0)
            {
                return i;
            }
        }
        return -1;
    }

    public override void OnEnterShow()
    {
        base.OnEnterShow();
        if (m_data == null || AudioManager.Instance == null)
        {
            return;
        }
        int index = PickClip(InGameTools.SelfRandomRange(0, 9999));
        if (index < 0 || index >= m_data.m_soundClipNames.Count || string.IsNullOrEmpty(m_data.m_soundClipNames[index]))
        {
            return;
        }
        float fVolume = index < m_data.m_soundClipVolumes.Count ? m_data.m_soundClipVolumes[index] : 1.0f;
        m_source = AudioManager.Instance.PlaySound(m_Show.gameobject, m_data.m_soundClipNames[index], m_data.m_isSoundLoop, fVolume);
        if (m_source != null && m_data.m_isFadeIn)
        {
            AudioManager.Instance.FadeSound(m_Show.gameobject, m_source, true, m_data.m_fFadeInTime);
        }
    }

    public override void OnLeaveShow()
    {
        base.OnLeaveShow();
        if (m_source != null && (m_data.m_isSoundLoop || m_data.m_stopShowEnd) && AudioManager.Instance != null)
        {
            AudioManager.Instance.StopSound(m_source, m_data.m_isFadeOut, m_data.m_fStartFadeOutTime);
        }
        m_source = null;
    }
}

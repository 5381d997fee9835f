using PNet;
using UnityEngine;

/// <summary>
/// Keeps a PVP result that the server sends when the match breaks off (opponent lost, room
/// result). The result may arrive before the battle HUD is up; the HUD polls Update each frame and
/// ends the game with the kept result once the game has begun.
/// </summary>
public class OnlinePVPException
{
    private static OnlinePVPException m_instance = null;
    public static OnlinePVPException Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new OnlinePVPException();
            }
            return m_instance;
        }
    }

    private bool m_bGameBegin;
    private bool m_bLost;
    private PVP_RESULT_TYPE m_result;
    private PVPGameRewardInfo m_rewardInfo;

    public void Reset()
    {
        m_bGameBegin = false;
        m_bLost = false;
        m_rewardInfo = new PVPGameRewardInfo();
    }

    public void SetGameBegin()
    {
        m_bGameBegin = true;
    }

    public void SetLost(PVP_RESULT_TYPE result, PVPGameRewardInfo reward_info)
    {
        m_bLost = true;
        m_result = result;
        m_rewardInfo = reward_info;
    }

    public void Update(GameObject hud)
    {
        if (!m_bGameBegin || !m_bLost)
        {
            return;
        }
        m_bLost = false;
        FightHUD fightHud = hud.GetComponent<FightHUD>();
        if (fightHud != null)
        {
            fightHud.OnTimeOutResult(m_result, m_rewardInfo);
        }
    }
}

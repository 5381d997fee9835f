using System.Collections.Generic;

/// <summary>
/// Plays a PvP robot's seat. It saves coins until it can pay twice its dearest soldier, then sends
/// the soldiers of its slots in turn while it can pay; a hit on its crystal makes it attack at
/// once. Like the local HUD it pays when it asks, and HeadquarterController refunds a robot's
/// soldier that finds no spawn point.
/// </summary>
public class RobotPlayer
{
    private const float THINK_TIME = 1.0f;       //秒

    private HiccupPlayer m_player;
    private eRobotStateType m_state = eRobotStateType.eHoldMoney;
    private List<RobotStatechangeSignal> m_signals = new List<RobotStatechangeSignal>();
    private float m_fThinkTimer;
    private int m_iNextSlot;
    private bool m_isStarted = false;

    public int Rank { get; set; }

    public RobotPlayer(HiccupPlayer player)
    {
        m_player = player;
    }

    public void Start()
    {
        m_state = eRobotStateType.eHoldMoney;
        m_signals.Clear();
        m_fThinkTimer = THINK_TIME;
        m_iNextSlot = 0;
        m_isStarted = true;
    }

    public void pushSignal(RobotStatechangeSignal signal)
    {
        if (signal != null)
        {
            m_signals.Add(signal);
        }
    }

    public void Update(float fDelta)
    {
        if (!m_isStarted)
        {
            return;
        }
        for (int i = m_signals.Count - 1; i >= 0; i--)
        {
            RobotStatechangeSignal signal = m_signals[i];
            signal.m_fDelay -= fDelta;
            if (signal.m_fDelay <= 0)
            {
                if (signal.m_From == m_state)
                {
                    m_state = signal.m_To;
                }
                m_signals.RemoveAt(i);
            }
        }
        m_fThinkTimer -= fDelta;
        if (m_fThinkTimer > 0)
        {
            return;
        }
        m_fThinkTimer = THINK_TIME;
        Think();
    }

    private void Think()
    {
        if (!GameController.Instance.CanPlay)
        {
            return;
        }
        HeadquarterController hq = GameController.Instance.GetHeaderquarter(m_player.Party, m_player.Seat);
        SoldierBaseInfo[] slots = m_player.SoldierBaseInfo_Array_Conf;
        if (hq == null || hq.IsDie || slots == null)
        {
            return;
        }
        int iMinCost = int.MaxValue;
        int iMaxCost = 0;
        foreach (SoldierBaseInfo info in slots)
        {
            int cost = GetCost(info);
            if (cost >= 0)
            {
                iMinCost = System.Math.Min(iMinCost, cost);
                iMaxCost = System.Math.Max(iMaxCost, cost);
            }
        }
        if (iMinCost == int.MaxValue)
        {
            return;
        }
        if (m_state == eRobotStateType.eHoldMoney)
        {
            if (hq.Coins >= iMaxCost * 2)
            {
                m_state = eRobotStateType.eAttack;
            }
            return;
        }
        if (hq.Coins < iMinCost)
        {
            m_state = eRobotStateType.eHoldMoney;
            return;
        }
        // The next affordable slot in turn.
        for (int n = 0; n < slots.Length; n++)
        {
            int idx = (m_iNextSlot + n) % slots.Length;
            int cost = GetCost(slots[idx]);
            if (cost >= 0 && cost <= hq.Coins)
            {
                m_iNextSlot = idx + 1;
                if (hq.NetCreateSoldier(idx, idx, true))
                {
                    hq.Coins -= cost;
                }
                return;
            }
        }
    }

    /// <summary>
    /// The coins a slot's soldier costs; -1 for an empty slot.
    /// </summary>
    private int GetCost(SoldierBaseInfo info)
    {
        if (info.soldier_id <= 0)
        {
            return -1;
        }
        SoldierBaseAttributeTemplate template = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(info.soldier_id);
        if (template == null)
        {
            return -1;
        }
        return template.money_create_soldier;
    }
}

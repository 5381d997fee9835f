using System;
using System.Collections.Generic;
using PNet;
using UnityEngine;

/// <summary>
/// The battle's event relay. Player input in a battle (produce a soldier, cast a skill, loading
/// progress, a base destroyed) is sent as a NetEvent rather than applied at once: a local battle
/// hands it straight back to itself, a networked one sends it to the game server and applies it
/// when the server relays it. Received events are applied in order each frame. It also ticks the
/// battle's fixed-step clock (BehaviourMgr) and keeps the battle time in milliseconds.
/// </summary>
public class NetEventManager : MonoBehaviour
{
    private const int MAX_SEAT = 4;
    private const int MESSAGE_ID_OFFSET = 10;

    // Server time in milliseconds from the last time piece of a networked match.
    public static int ServerTimePiece;

    private static NetEventManager m_instance = null;
    public static NetEventManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject("NetEventManager");
                m_instance = go.AddComponent<NetEventManager>();
                DontDestroyOnLoad(go);
            }
            return m_instance;
        }
    }

    // True when the battle runs on this device alone, so events are applied here.
    public bool IsLocal = true;
    public bool IsUseUnityNetwork;
    public bool IsUseSelfMasterServer;
    // Events waiting for the Unity network view to send them.
    public Queue<NetEvent> SendPending = new Queue<NetEvent>();
    // Sums of soldier positions and hit points, compared between the clients of a match.
    public float SumX;
    public float SumY;
    public float SumHp;

    private Queue<NetEvent> m_received = new Queue<NetEvent>();
    private float[] m_loadSteps = new float[MAX_SEAT];
    private bool[] m_loadCompleted = new bool[MAX_SEAT];

    /// <summary>
    /// Battle time in milliseconds, on the fixed-step clock.
    /// </summary>
    public int curTime
    {
        get { return Mathf.FloorToInt(BehaviourMgr.fixedTime * 1000f); }
    }

    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
    }

    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    void Update()
    {
        BehaviourMgr.Instance.Update();
        while (m_received.Count > 0)
        {
            Apply(m_received.Dequeue());
        }
    }

    public void ResetNetEvent()
    {
        m_received.Clear();
        SendPending.Clear();
        for (int i = 0; i < MAX_SEAT; i++)
        {
            m_loadSteps[i] = 0f;
            m_loadCompleted[i] = false;
        }
        SumX = 0f;
        SumY = 0f;
        SumHp = 0f;
    }

    public void SendNetEvent(NetEvent evt)
    {
        SendNetEvent(evt, null, false);
    }

    public void SendNetEvent(NetEvent evt, IPNetPlayer player)
    {
        SendNetEvent(evt, player, false);
    }

    public void SendNetEvent(NetEvent evt, bool isRobot)
    {
        SendNetEvent(evt, null, isRobot);
    }

    /// <summary>
    /// A robot's events never leave this device: the robot is played here.
    /// </summary>
    public void SendNetEvent(NetEvent evt, IPNetPlayer player, bool isRobot)
    {
        evt.endPlayer = player;
        // In a networked battle, the seat it comes from: the robot's (played here) or this device's player's.
        if (isRobot || !IsLocal)
        {
            evt.sendSeat = (byte)(isRobot ? GameController.Instance.RobotSeat : pNet.Instance.GetLocalPlayer().GetSeat());
        }
        evt.timeSendMS = curTime;
        evt.timeMS = evt.timeSendMS;
        if (IsLocal || isRobot)
        {
            RecvNetEvent(evt);
        }
        else
        {
            SendRealNetEvent(evt);
        }
    }

    /// <summary>
    /// Sends the event to the server whatever the mode of the battle.
    /// </summary>
    public void SendRealNetEvent(NetEvent evt)
    {
        if (IsUseUnityNetwork)
        {
            SendPending.Enqueue(evt);
            return;
        }
        pNetStream stream = new pNetStream();
        evt.Serialize(stream, null);
        byte[] data = stream.ToArray();
        pNet.Instance.SendData(data, data.Length, 0);
    }

    public void RecvNetEvent(NetEvent evt)
    {
        m_received.Enqueue(evt);
    }

    /// <summary>
    /// A relayed event from the server: the message id sits after the packet header.
    /// </summary>
    public void NotifyDataRecieved(IPNetPlayer playerFrom, byte[] data, int length)
    {
        if (data == null || length <= MESSAGE_ID_OFFSET + 2)
        {
            return;
        }
        int msgId = BitConverter.ToUInt16(data, MESSAGE_ID_OFFSET);
        NetEvent evt = NetEvent.CreateNetEvent(msgId);
        pNetStream stream = new pNetStream();
        stream.Write(data, MESSAGE_ID_OFFSET, Math.Min(length, data.Length) - MESSAGE_ID_OFFSET);
        stream.Position = 0;
        evt.Deserialize(stream, null);
        evt.endPlayer = playerFrom;
        RecvNetEvent(evt);
    }

    public float getPlayerLoadStepBySeat(int seat)
    {
        if (seat < 0 || seat >= MAX_SEAT)
        {
            return 0f;
        }
        return m_loadSteps[seat];
    }

    /// <summary>
    /// Every seat of the battle has reported its loading done.
    /// </summary>
    public bool IsLoadCompleted()
    {
        int players = Mathf.Min(GameController.Instance.MaxPlayers, MAX_SEAT);
        if (players <= 0)
        {
            return false;
        }
        for (int i = 0; i < players; i++)
        {
            if (!m_loadCompleted[i] && m_loadSteps[i] < 1f)
            {
                return false;
            }
        }
        return true;
    }

    public void OnOppoentLost()
    {
        GameController.Instance.PvpOpponentLost = true;
    }

    private void Apply(NetEvent evt)
    {
        if (evt is NetEventTimePiece)
        {
            ServerTimePiece = (int)((NetEventTimePiece)evt).m_uCurTime;
            BehaviourMgr.Instance.AddTimePieces(1, ServerTimePiece, 400f, true, evt.timeMS);
        }
        else if (evt is NetEventLoadStep)
        {
            NetEventLoadStep step = (NetEventLoadStep)evt;
            if (step.sendSeat < MAX_SEAT)
            {
                m_loadSteps[step.sendSeat] = step.m_fLoadStep;
            }
        }
        else if (evt is NetEventLoadComplete)
        {
            if (evt.sendSeat < MAX_SEAT)
            {
                m_loadCompleted[evt.sendSeat] = true;
            }
        }
        else if (evt is NetEventGameProduceSoldier)
        {
            ProduceSoldier((NetEventGameProduceSoldier)evt);
        }
        else if (evt is NetEventGameSkillPlay)
        {
            PlaySkill((NetEventGameSkillPlay)evt);
        }
        else if (evt is NetEventHQDieMessage)
        {
            NetEventHQDieMessage die = (NetEventHQDieMessage)evt;
            HeadquarterController hq = GameController.Instance.GetHeaderquarter(die.m_iParty, die.m_iSeat);
            if (hq != null)
            {
                hq.IsRealDie = true;
            }
            GameController.Instance.OnGameEndConditionCheck(NewAILevelTemplate.eWinCondition.eDestroyCrystal, 0, die.m_iParty, die.m_iSeat);
        }
        else if (evt is NetEventInGameGrowUpMessage)
        {
            NetEventInGameGrowUpMessage grow = (NetEventInGameGrowUpMessage)evt;
            HeadquarterController hq = GameController.Instance.GetHeaderquarter(grow.m_iParty, grow.m_iSeat);
            InGameGrowUpTemplate template = GameConf.Instance.GetInGameGrowUpTemplateByID(grow.m_iGrowUpTemplateID);
            if (hq != null && template != null)
            {
                hq.OnInGameGrowUp(grow.m_iIndex, template);
            }
        }
        else if (evt is NetEventExchangeResourceMessage)
        {
            NetEventExchangeResourceMessage exchange = (NetEventExchangeResourceMessage)evt;
            HeadquarterController from = GameController.Instance.GetHeaderquarter(exchange.m_iParty, exchange.m_iSeatFrom);
            HeadquarterController to = GameController.Instance.GetHeaderquarter(exchange.m_iParty, exchange.m_iSeatTo);
            if (from != null)
            {
                from.RealCoin -= exchange.m_iCoin;
            }
            if (to != null)
            {
                to.RealCoin += exchange.m_iCoin;
                to.Coins += exchange.m_iCoin;
            }
        }
        else if (evt is NetEventPlayerConf)
        {
            ApplyPlayerConf((NetEventPlayerConf)evt);
        }
        else if (evt is NetEventEndPlaying)
        {
            // A networked battle is over (GameController.GameEnd): its play ends (HUD_Callback shows the result).
            pNet.Instance.EndGame();
        }
        else
        {
            HLog.Log("NetEventManager: event " + evt.nID + " from seat " + evt.sendSeat);
        }
    }

    /// <summary>
    /// A networked battle's player, seated blank (GameController.PreparePlayers), takes the
    /// line-up its seat sends (PVPScreenCallback, LoadingCallback): soldiers, skills, items,
    /// equipment, and its hero's hit points by its level and gifts.
    /// </summary>
    private void ApplyPlayerConf(NetEventPlayerConf evt)
    {
        HiccupPlayer player = GameController.Instance.getPlayerBySeat(evt.sendSeat);
        if (player == null)
        {
            return;
        }
        for (int i = 0; i < evt.SoldierIDs.Length; i++)
        {
            player.SoldierBaseinfo(i, evt.SoldierIDs[i]);
        }
        player.SelectedJinengs.Clear();
        player.SelectedJinengs.AddRange(evt.JinengIDs);
        evt.DaoJuIDs.CopyTo(player.ItemID_Array_Conf, 0);
        player.EquipList = evt.equipIDs;
        if (player.PNetPlayer != null)
        {
            player.ComputeOtherHeroHPByScience(player.PNetPlayer.GetPlayerGifts());
        }
        player.FillConfig = true;
    }

    /// <summary>
    /// A human player's event names the slot of the soldier in the squad; an AI's or the
    /// tutorial's names the NPC.
    /// </summary>
    private void ProduceSoldier(NetEventGameProduceSoldier evt)
    {
        HeadquarterController hq = GameController.Instance.GetHeaderquarter(evt.m_iParty, evt.m_iSeat);
        HiccupPlayer player = GameController.Instance.getPlayerBySeat(evt.m_iSeat);
        if (hq == null || player == null)
        {
            return;
        }
        if (GameController.Instance.IsTutorial || player is AIPlayerController)
        {
            hq.CreateSoldier(evt.m_iSoldierID, false, evt.m_isQueued == 1);
            return;
        }
        SoldierBaseInfo[] squad = GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen
            ? player.FuBen_SoldierBaseInfo_Array_Conf : player.SoldierBaseInfo_Array_Conf;
        if (evt.m_iSoldierID < 0 || evt.m_iSoldierID >= squad.Length)
        {
            return;
        }
        hq.CreateSoldier(squad[evt.m_iSoldierID], evt.m_iSoldierID, false, evt.m_SeriId);
    }

    private void PlaySkill(NetEventGameSkillPlay evt)
    {
        PlayerJinengTemplate template = GameConf.Instance.GetPlayerJinengByID(evt.m_iJineng);
        if (template == null)
        {
            return;
        }
        GameObject go = new GameObject("PlayerSkill_" + evt.m_iJineng);
        PlayerSkillController skill = go.AddComponent<PlayerSkillController>();
        skill.Init(template, evt.m_iParty, evt.m_iSeat, evt.m_iButtonID, false, new Point(evt.m_vPositionX, evt.m_vPositionZ));
        skill.ChoosedSoldierID = evt.m_iSoldierID;      // after Init: the setter reads the skill's template
        skill.CommonOperation();
    }
}

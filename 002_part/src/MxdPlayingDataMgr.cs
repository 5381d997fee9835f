/*
 * Keeps the in-progress state of one play session: a nine-slot lineup holding each deployed
 * soldier's cost and remaining HP, a team leader slot, a money budget, timed buffs and the current
 * big and small level configs. One lazily created instance is shared. Slots are emptied by setting
 * user_soldier_id to 0 rather than nulling them, so every slot object exists from construction on.
 * Money left is base plus VIP minus the summed slot costs. Setting CurrentBigLevel reloads
 * starting money and magic, while setting CurrentSmallLevel loads the level's magic group and
 * totals its weights for weighted random picks.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// One lineup slot; an id of 0 in its soldier info marks the slot as empty.
/// </summary>
public class ChuZhanSoldier{
	public int pos;
	public SoldierBaseInfo soldierbaseinfoIn9G;
	public int cost;
	public int remainBlood;
	public ChuZhanSoldier(){
		this.soldierbaseinfoIn9G = new SoldierBaseInfo();
	}
	public SoldierBaseInfo SoldierBaseInfoIn9G{
		get{
			return this.soldierbaseinfoIn9G;
		}
		set{
			this.soldierbaseinfoIn9G = value;
			// Assigning through the property refills HP to the soldier's base current_hp; writing
			// the field directly skips this.
			this.remainBlood = SoldierAttribute.GetBaseAttribute(this.soldierbaseinfoIn9G).current_hp;
		}
	}
};

public class MXDBuffInfo
{
	public int buffId;
	/// <summary>
	/// Number of battle ends the buff still lasts; OnOneBattleEndRefrushBuff lowers it by one each
	/// time.
	/// </summary>
	public int buffCntLeft;
	public JnBuffTemplate buffInfo;
	public string strMagicIcon;
	public MXDBuffInfo(int id, int cnt)
	{
		this.buffId = id;
		this.buffCntLeft = cnt;
		this.buffInfo = null;
		this.strMagicIcon = string.Empty;
	}
};

public class MxdPlayingDataMgr
{
	public ChuZhanSoldier[] m_ChuZhanJiuGong;
	/// <summary>
	/// Starting value only; replaced by the level's m_iOrignMoney whenever CurrentBigLevel is set
	/// to a non-null level.
	/// </summary>
	public int m_iMoneyBase = 1000;
	public int m_iMoneyVip;
	/// <summary>
	/// -1 means no leader; otherwise an index 0..8 into m_ChuZhanJiuGong.
	/// </summary>
	public int m_iTeamLeaderPos = -1;
	public int m_iMagicLeft = 10;
	protected ConfMxdSmallLevel m_CurrentSmallLevel;
	protected ConfMagicGroup m_CurrentMagicGroup;
	/// <summary>
	/// Sum of m_iMagicRandom over the current magic group, used as the upper bound of the random
	/// roll.
	/// </summary>
	protected int m_CurrentMagicGroupRandomValueTotal;
	public List<MXDBuffInfo> m_curBuffs = new List<MXDBuffInfo>();
	public int m_currentCheerUpTimes = 0;
	public int m_curCheerUpBuffID = 0;
	public int m_currentBigLevelDefficulty = 1;
	public ConfMxdBigLevel m_currentBigLevel;
	private int m_curBigLevel;
	private List<int> m_passedLevel = new List<int>();
	private Dictionary<int, int> m_bigLevelDif = new Dictionary<int, int>();
	public MxdPlayingDataMgr()
	{
		// Fills all nine slots up front so the index-based methods below can read any slot without
		// a null check.
		this.m_ChuZhanJiuGong = new ChuZhanSoldier[9];
		for(int i = 0;i < 9; i++)
		{
			this.m_ChuZhanJiuGong[i] = new ChuZhanSoldier();
		}
	}
	private static MxdPlayingDataMgr m_Instance = null;
	/// <summary>
	/// True when any occupied slot still has HP above zero; an all-empty or all-dead lineup gives
	/// false.
	/// </summary>
	public bool CanFight()
	{
		foreach(ChuZhanSoldier soldier in m_ChuZhanJiuGong)
		{
			if(soldier != null && soldier.soldierbaseinfoIn9G.user_soldier_id != 0 && soldier.remainBlood > 0){
				return true;
			}
		}
		return false;
	}

	
	public List<MXDBuffInfo> GetCurrentBuffList()
	{
		return this.m_curBuffs;
	}
	
	/// <summary>
	/// A buff id already present only gains turns, keeping its first template and icon; e.g. adding
	/// id 5 for 2 turns when it has 1 left gives 3.
	/// </summary>
	public void AddABuff(int buffid, int buffCnt, string buffIcon)
	{	
		foreach(MXDBuffInfo buff in m_curBuffs)
		{
			if(buff.buffId == buffid){
				buff.buffCntLeft += buffCnt;
				return;
			}
		}
		JnBuffTemplate buffTemplate = GameConf.Conf4Instance.GetJnBuffTemplateByID(buffid);
		MXDBuffInfo newBuff = new MXDBuffInfo(buffid, buffCnt);
		newBuff.buffInfo = buffTemplate;
		newBuff.strMagicIcon = buffIcon;
		m_curBuffs.Add(newBuff);
	}

	public void OnSmallLevelEnd()
	{
		OnOneBattleEndRefrushBuff();
	}
	
	public void OnOneBattleEndRefrushBuff()
	{
		int i = 0;
		// i only advances when nothing is removed, because RemoveAt shifts the next buff into slot
		// i. Example: counts [1,3] become [2] after one call.
		while(i < m_curBuffs.Count)
		{
			MXDBuffInfo buffInfo = m_curBuffs[i];
			buffInfo.buffCntLeft--;
			if(buffInfo.buffCntLeft == 0){
				m_curBuffs.RemoveAt(i);
			}else{
				i++;
			}
			
		}
	}

	/// <summary>
	/// Setting a non-null level resets base money and magic to its starting values; setting null
	/// keeps the old numbers.
	/// </summary>
	public ConfMxdBigLevel CurrentBigLevel{
		get{
			return this.m_currentBigLevel;
		}
		set{
			this.m_currentBigLevel = value;
			if(m_currentBigLevel != null)
			{
				this.m_iMoneyBase = m_currentBigLevel.m_iOrignMoney;
				this.m_iMagicLeft = m_currentBigLevel.m_iOrignLingjian;
			}
		}
	}
	public int BigLevel
	{
		get{return m_curBigLevel;}
		set{m_curBigLevel = value;}
	}
	public List<int> PassedSmallLevel
	{
		get{return m_passedLevel;}
		set{m_passedLevel = value;}
	}
	public Dictionary<int, int> BigLevelDifficulty
	{
		get{return m_bigLevelDif;}
		set{m_bigLevelDif = value;}
	}
	public ConfMxdSmallLevel CurrentSmallLevel{
		get{
			return this.m_CurrentSmallLevel;
		}
		set{
			this.m_CurrentSmallLevel = value;
			if(m_CurrentSmallLevel == null){
			   	m_CurrentMagicGroup = null;
			}else{
				// The weight total is recomputed on every set and stays 0 when the group is not
				// found.
				m_CurrentMagicGroup = GameConf.Conf3Instance.GetMxdMagicGroup(m_CurrentSmallLevel.m_iMagicGropeID);
				m_CurrentMagicGroupRandomValueTotal = 0;
				if(m_CurrentMagicGroup!= null){
					foreach(MagicItem item in m_CurrentMagicGroup.m_MagicGroup)
					{
						m_CurrentMagicGroupRandomValueTotal += item.m_iMagicRandom;
					}
				}
			}

		}
	}
	
	/// <summary>
	/// Weighted pick: the roll lies in 1..total since Random.Range's int upper bound is exclusive.
	/// Example weights [2,5,3], total 10, roll 7: running sums 2 then 7, stopping at index 1.
	/// </summary>
	public MagicItem GetCurrentLevelRendomMagic()
	{
		if(m_CurrentMagicGroup != null && m_CurrentMagicGroup.m_MagicGroup.Count > 0){
			int randomTarget  = UnityEngine.Random.Range(1, m_CurrentMagicGroupRandomValueTotal + 1);
			int randomResult = 0;
			int tmp = 0;
			for(; randomResult < m_CurrentMagicGroup.m_MagicGroup.Count; randomResult++){
				tmp += m_CurrentMagicGroup.m_MagicGroup[randomResult].m_iMagicRandom;
				if(tmp >= randomTarget)
				   break;
			}
			return m_CurrentMagicGroup.m_MagicGroup[randomResult];
		}
		return null;
	}
	
	public int MoneyUsed
	{
		get{
			int result = 0;
			for(int iter = 0 ; iter < 9; ++iter)
			{
				result += this.m_ChuZhanJiuGong[iter].cost;
			}
			return result;
		}
	}
	
	public int MoneyLeft
	{
		get{
			// Includes the VIP bonus, matching the budget check in addSoliderToBattle.
			return this.m_iMoneyVip + this.m_iMoneyBase - MoneyUsed;
		}
	}
	public static MxdPlayingDataMgr Instance{
		get{
			if(null == m_Instance)
			   m_Instance = new MxdPlayingDataMgr();
			return m_Instance;
		}
	}
	//0 index Start;
	public int addSoliderToBattle(SoldierBaseInfo soldier, int pos, int cost)
	{
		if(cost + MoneyUsed > m_iMoneyBase + m_iMoneyVip)
		{
			return -1;
		}
		if(pos < 9 && pos >= 0)
		{
			for(int i = 0; i< 9; i++)
			{
				if(this.m_ChuZhanJiuGong[i].soldierbaseinfoIn9G.user_soldier_id == soldier.user_soldier_id)
				{
					return -1;
				}
			}
			int ret = this.m_ChuZhanJiuGong[pos].soldierbaseinfoIn9G.user_soldier_id;
			this.m_ChuZhanJiuGong[pos].SoldierBaseInfoIn9G = soldier;
			this.m_ChuZhanJiuGong[pos].cost = cost;
			this.m_ChuZhanJiuGong[pos].pos = pos;
			return ret;
		}
		return -1;
	}

	/// <summary>
	/// Scans all nine slots starting at fromIndex and wrapping; fromIndex 7 checks 7, 8, 0..6.
	/// Returns the first empty slot, or -1 if none or fromIndex above 9.
	/// </summary>
	public int findNextSoldierToSet(int fromIndex)
	{
		if(fromIndex <= 9)
		{
			for(int ite = fromIndex; ite < fromIndex + 9 ;ite ++)
			{
				int index = ite;
				if(index > 8){
					index -= 9;
				}
				if(this.m_ChuZhanJiuGong[index].soldierbaseinfoIn9G.user_soldier_id == 0)
				{
					return index;
				}
			}
		}
		return -1;
		
	}
	
	public ChuZhanSoldier findSoldierIn9GById(int soldierid)
	{
		foreach(ChuZhanSoldier soldier in MxdPlayingDataMgr.Instance.m_ChuZhanJiuGong)
		{
			if(soldier != null)
			{
				if(soldier.SoldierBaseInfoIn9G.user_soldier_id == soldierid)
				{
					return soldier;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Clears id and cost but leaves remainBlood; also drops the leader mark if this slot held it.
	/// Returns the removed id, or -1 for a bad pos.
	/// </summary>
	public int removeSoldierFromBattle(int pos)
	{
		if(pos < 9 && pos >= 0)
		{
			int ret = this.m_ChuZhanJiuGong[pos].soldierbaseinfoIn9G.user_soldier_id;
			this.m_ChuZhanJiuGong[pos].soldierbaseinfoIn9G.user_soldier_id = 0;
			this.m_ChuZhanJiuGong[pos].cost = 0;
			if (pos == m_iTeamLeaderPos) {
				resetTeamLeader();
			}
			return ret;
		}
		return -1;		
	}

	/// <summary>
	/// Unlike removeSoldierFromBattle this also zeroes HP in every slot.
	/// </summary>
	public void removeAllSoldiersFromBattle()
	{
		for(int i = 0; i< 9; i++)
		{
			this.m_ChuZhanJiuGong[i].soldierbaseinfoIn9G.user_soldier_id = 0;
			this.m_ChuZhanJiuGong[i].remainBlood = 0;
			this.m_ChuZhanJiuGong[i].cost = 0;
		}
		this.resetTeamLeader();
	}

	public void removeAllBuffer()
	{
		this.m_currentCheerUpTimes = 0;
		this.m_curCheerUpBuffID = 0;
		this.m_curBuffs.Clear();
	}

	public int getSoldierFromBattle(int pos)
	{
		if(pos < 9 && pos >= 0)
		{
			return this.m_ChuZhanJiuGong[pos].soldierbaseinfoIn9G.user_soldier_id;
		}
		return -1;
	}
	public int getXiaoHaoFromBattle(int pos)
	{
		if(pos < 9 && pos >= 0)
		{
			return this.m_ChuZhanJiuGong[pos].cost;
		}
		return -1;
	}
	/// <summary>
	/// Moves the leader mark: the old leader's HP is reset to its base value, and the new one gets
	/// 1.5 times base, truncated; base 201 gives 301. Fails on a bad or empty slot.
	/// </summary>
	public bool setTeamLeader(int pos)
	{
		if(pos < 9 && pos >= 0)
		{
			if(this.m_ChuZhanJiuGong[pos].SoldierBaseInfoIn9G.user_soldier_id == 0)
			{
				return false;
			}
			if(this.m_iTeamLeaderPos >= 0)
			{
                this.m_ChuZhanJiuGong[this.m_iTeamLeaderPos].remainBlood = SoldierAttribute.GetBaseAttribute(this.m_ChuZhanJiuGong[this.m_iTeamLeaderPos].SoldierBaseInfoIn9G).current_hp;
			}
			this.m_iTeamLeaderPos = pos;
            this.m_ChuZhanJiuGong[pos].remainBlood = (int)(SoldierAttribute.GetBaseAttribute(this.m_ChuZhanJiuGong[pos].SoldierBaseInfoIn9G).current_hp * 1.5f);
			return true;
		}
		return false;
	}
	public int getTeamLeader()
	{
		if(this.m_iTeamLeaderPos < 0 || this.m_iTeamLeaderPos >= 9)
		{
			return -1;
		}
		return this.m_ChuZhanJiuGong[this.m_iTeamLeaderPos].soldierbaseinfoIn9G.user_soldier_id;
	}
	public int getTeamLeaderPos()
	{
		return this.m_iTeamLeaderPos;
	}
	public void resetTeamLeader()
	{
		this.m_iTeamLeaderPos = -1;
	}
	
	/// <summary>
	/// Picks the first occupied slot by index as leader.
	/// </summary>
	public bool setDefaultLeader()
	{
		for(int i = 0; i < 9;++i)
		{
			if(this.m_ChuZhanJiuGong[i].soldierbaseinfoIn9G.user_soldier_id > 0)
			{
				this.setTeamLeader(i);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Leaves HP and buffs untouched, unlike clearMxdInfo.
	/// </summary>
	public void reset()
	{
		for(int i = 0; i< 9; i++)
		{
			this.m_ChuZhanJiuGong[i].soldierbaseinfoIn9G.user_soldier_id = 0;
			this.m_ChuZhanJiuGong[i].cost = 0;
			this.m_iTeamLeaderPos = -1;
		}
	}

	/// <summary>
	/// Updates every slot holding that id; maxBlood is only logged.
	/// </summary>
	public void SetSoldierBlood(int soldierid, int maxBlood, int curBlood)
	{
		HLog.Log("[battle log]: SetSoldierBlood soldierid " + soldierid + ",maxblod " + maxBlood + ",currentblod " + curBlood );
		foreach(ChuZhanSoldier soldier in this.m_ChuZhanJiuGong)
		{
			if(soldier.SoldierBaseInfoIn9G.user_soldier_id == soldierid)
			{
				soldier.remainBlood = curBlood;
			}
		}
	}

	public void SetEnemySoldierCount(int iCount)
	{
	}



	public void InitSoldierInfos()
	{
	}

	/// <summary>
	/// Full session teardown: empties the lineup, clears buffs and passed levels, then returns the
	/// controller to normal play mode.
	/// </summary>
	public void clearMxdInfo()
	{
		removeAllSoldiersFromBattle();
		removeAllBuffer();
		PassedSmallLevel.Clear();
		GameController.Instance.gamePlayMode = GamePlayMode.eGPM_Normal;
	}
}

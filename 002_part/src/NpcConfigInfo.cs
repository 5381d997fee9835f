/*
 * Defines row objects for game configuration tables. Most constructors take a params object array
 * holding one table row and read it column by column with a running index, so the column order in
 * the data must match the read order exactly, and a column boxed as the wrong type makes the
 * unboxing cast throw. NPC attribute rows keep attack, defense and HP beside XOR-masked shadow
 * copies and check the pair on every read. Sound rows pick one clip with a random roll from 1 to
 * 100 over cumulative rate bands. Several classes load arrays from GameConf into static fields on
 * first access; the to-do list caches are built from one another and are cleared together by
 * ResetTodoList.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// NPC属性配置。
/// 人物信息：ID、战魂ID、战魂等级、战魂头像、HP、攻、防、人物名称，
/// 可操作战斗信息{种族ID、攻击类型、防御类型、速度[移动速度、攻击速度]、
/// 攻击加成[命中加成、闪避加成、暴击加成]、AI[AI_ID]、价格、体型[宽度、体积、是否Boss]、}
/// </summary>
[Serializable]
public class NPCAttributeTemplate
{
    /// <summary>
    /// XOR mask that produces the encrypt* shadow values for attack, defense and HP. The same key
    /// masks and unmasks, since (v ^ k) ^ k == v.
    /// </summary>
    private const int EncryptKey = 140313;

    /// <summary>
    /// 加密。
    /// </summary>
    public int encryptAttack
    {
        get;
        set;
    }

    /// <summary>
    /// Masked shadow of defense, written by the Defense setter; encryptAttack and encryptHP follow
    /// the same rule for their fields.
    /// </summary>
    public int encryptDefense
    {
        get;
        set;
    }

    public int encryptHP
    {
        get;
        set;
    }

    /// <summary>
    ///  设置加密数据
    /// </summary>
    public void SetEncryptData()
    {
        // Pushes the current raw fields through the property setters so each shadow becomes field
        // ^ EncryptKey. It is needed whenever the raw fields were set directly, or the next getter
        // read reports a mismatch.
        Attack = attack;
        Defense = defense;
        HP = health;
    }

    /// <summary>
    /// encrypted the attack data.
    /// </summary>
    public int Attack
    {
        // Returns attack only while it still equals its unmasked shadow. If the public field was
        // changed without the setter, for example attack raised from 100 to 9999 while
        // encryptAttack still holds 100 ^ EncryptKey, the getter logs an error, sends the player
        // name, player id and the altered value through PNet, and returns 100 from the shadow
        // instead.
        get
        {
            if (attack.Equals(encryptAttack ^ EncryptKey))
            {
                return attack;
            }
            else
            {
                HLog.LogError("encrypt attack data error!");
                string msg = string.Format("Watch out: user {0} ,player id = {1} wants modify npc soldier attack to {2}",
                    GameController.Instance.LocalPlayer.PlayerName, GameController.Instance.LocalPlayer.PlayerId, attack);
                // This report needs GameController.Instance.LocalPlayer to be available whenever a
                // mismatch is read.
                PNet.pNet.Instance.SendLogExceptionMsg(msg);
                return encryptAttack ^ EncryptKey;
            }
        }
        // Writing through the property keeps the field and the shadow in step; writing the public
        // field alone does not.
        set
        {
            attack = value;
            encryptAttack = value ^ EncryptKey;
        }
    }

    public int Defense
    {
        // Same check and report as Attack, applied to defense and encryptDefense.
        get
        {
            if (defense.Equals(encryptDefense ^ EncryptKey))
            {
                return defense;
            }
            else
            {
                HLog.LogError("encrypt defense data error!");
                string msg = string.Format("Watch out: user {0} ,player id = {1} wants modify npc soldier defense to {2}",
                   GameController.Instance.LocalPlayer.PlayerName, GameController.Instance.LocalPlayer.PlayerId, defense);
                PNet.pNet.Instance.SendLogExceptionMsg(msg);
                return encryptDefense ^ EncryptKey;
            }
        }
        set
        {
            defense = value;
            encryptDefense = value ^ EncryptKey;
        }
    }

    public int HP
    {
        // Same check and report as Attack, applied to health and encryptHP.
        get
        {
            if (health.Equals(encryptHP ^ EncryptKey))
            {
                return health;
            }
            else
            {
                HLog.LogError("encrypt HP data error!");
                string msg = string.Format("Watch out: user {0} ,player id = {1} wants modify npc soldier HP to {2}",
                  GameController.Instance.LocalPlayer.PlayerName, GameController.Instance.LocalPlayer.PlayerId, health);
                PNet.pNet.Instance.SendLogExceptionMsg(msg);
                return encryptHP ^ EncryptKey;
            }
        }
        set
        {
            health = value;
            encryptHP = value ^ EncryptKey;
        }
    }


    //人物信息`
    public int ID = -1;										//patterns ID
    public int soldier_id = -1;
    public int soldier_level = 1;
    public string soldierHeadName = string.Empty;			/// sprite name in Atlas.
    /// <summary>
    /// Raw values behind HP, Attack and Defense. Read and write them through those properties so
    /// the shadows stay in step.
    /// </summary>
    public int health;
    public int attack;
    public int defense;
    public string npc_name = "need name";				// npc名称
    // 可操作战斗信息
    public int soldier_race;									// 种族ID
    public AttackType attack_type;								// 近战或远程 【种族和攻击类型两个参数是给客户端加动作用的】
    public SoldierDefenseType defense_type;								// 防御类型(对应兵种的能力)【这个属性只用来显示】
    public int move_speed;									// 速度——移动速度
    public int attack_speed;									// 速度——攻击速度
    public int rate_hit;									// 攻击加成——命中加成
    public int rate_avoid;									// 攻击加成——闪避加成
    public int rate_boom;									// 攻击加成——暴击加成
    public int aiID;										// AI_ID
    public int price;										// 价格
    public int grid_size;									// 体型——宽度 // 体型是用网格数量来表示的
    public int is_boss;								// 体型——体型类型【0 = 普通；1 = Boss】【如果我们想添加更多Boss类型时，就把（0,1）扩展为（0,1,2,3,4 等）我这里先扩展成多类型的】【Boss类型是由美术加的，不是程序支持的】【要在代码里写判断，播放不同死亡声音和表情】【SoldierSoundType.SST_Death】
    public int body_scale;									// 体型——体积
    public int boss_info;

    /// <summary>
    /// Syncs the shadows with the field defaults, so the first getter read on a fresh instance
    /// passes the check.
    /// </summary>
    public NPCAttributeTemplate()
    {
        SetEncryptData();
    }
    /// <summary>
    /// Reads 22 columns in this fixed order, with HP before Attack and Defense. Those three go
    /// through the property setters so their shadows are filled. The enum columns arrive as int and
    /// are cast.
    /// </summary>
    public NPCAttributeTemplate(params object[] initobjs)
    {
        int i = 0;
        ID = (int)initobjs[i++];
        soldier_id = (int)initobjs[i++];
        soldier_level = (int)initobjs[i++];
        soldierHeadName = (string)initobjs[i++];
        HP = (int)initobjs[i++];
        Attack = (int)initobjs[i++];
        Defense = (int)initobjs[i++];
        npc_name = (string)initobjs[i++];
        soldier_race = (int)initobjs[i++];
        attack_type = (AttackType)(int)initobjs[i++];
        defense_type = (SoldierDefenseType)(int)initobjs[i++];
        move_speed = (int)initobjs[i++];
        attack_speed = (int)initobjs[i++];
        rate_hit = (int)initobjs[i++];
        rate_avoid = (int)initobjs[i++];
        rate_boom = (int)initobjs[i++];
        aiID = (int)initobjs[i++];
        price = (int)initobjs[i++];
        grid_size = (int)initobjs[i++];
        is_boss = (int)initobjs[i++];
        body_scale = (int)initobjs[i++];
        boss_info = (int)initobjs[i++];
    }

    /// <summary>
    /// Clone方法，把一个实例的信息拷贝到当前实例
    /// </summary>
    /// <param name="npcAtt"></param>
    public NPCAttributeTemplate(NPCAttributeTemplate npcAtt)
    {
        // HP, Attack and Defense are read through the source's getters, so a tampered source
        // yields its shadow-backed values and sends its report. The setters here then give this
        // copy fresh shadows.
        ID = npcAtt.ID;
        soldier_id = npcAtt.soldier_id;
        soldier_level = npcAtt.soldier_level;
        soldierHeadName = npcAtt.soldierHeadName;
        HP = npcAtt.HP;
        Attack = npcAtt.Attack;
        Defense = npcAtt.Defense;
        npc_name = npcAtt.npc_name;
        soldier_race = npcAtt.soldier_race;
        attack_type = npcAtt.attack_type;
        defense_type = npcAtt.defense_type;
        move_speed = npcAtt.move_speed;
        attack_speed = npcAtt.attack_speed;
        rate_hit = npcAtt.rate_hit;
        rate_avoid = npcAtt.rate_avoid;
        rate_boom = npcAtt.rate_boom;
        aiID = npcAtt.aiID;
        price = npcAtt.price;
        grid_size = npcAtt.grid_size;
        is_boss = npcAtt.is_boss;
        body_scale = npcAtt.body_scale;
        boss_info = npcAtt.boss_info;
    }

    public static SoldierBaseInfo GetSoldierBaseInfoFormNpc(NPCAttributeTemplate npcAtt)
    {
        // Keeps only soldier_id and the level; the level is cast to short.
        SoldierBaseInfo sbinfo = new SoldierBaseInfo
            {
                soldier_id = npcAtt.soldier_id,
                SoldierLevel = (short)npcAtt.soldier_level
            };
        return sbinfo;
    }

    public static NPCAttributeTemplate GetNpcTemplateFormSoldierAttribute(SoldierAttribute att)
    {
        // Builds an NPC row from a live soldier. HP comes from current_hp, price comes from
        // money_create_soldier, and grid_size comes from the soldier's base template. ID, name and
        // head sprite are reset to 0 or empty, and scale and the boss fields are reset to 0, so
        // the result is not a boss.
        NPCAttributeTemplate npcAtt = new NPCAttributeTemplate();
        npcAtt.ID = 0;
        npcAtt.soldier_id = att.soldier_id;
        npcAtt.soldier_level = att.SoldierLevel;
        npcAtt.soldierHeadName = string.Empty;
        npcAtt.npc_name = string.Empty;
        npcAtt.HP = att.current_hp;
        npcAtt.Attack = att.Attack;
        npcAtt.Defense = att.Defense;
        npcAtt.soldier_race = att.race_id;
        npcAtt.attack_type = att.attack_type;
        npcAtt.defense_type = att.defense_type;
        npcAtt.move_speed = att.move_speed;
        npcAtt.attack_speed = att.attack_speed;
        npcAtt.rate_hit = att.rate_hit;
        npcAtt.rate_avoid = att.rate_avoid;
        npcAtt.rate_boom = att.rate_boom;
        npcAtt.aiID = att.ai_ID;
        npcAtt.price = att.money_create_soldier;
        // Expects GameConf to hold a base template for att.soldier_id, because sbat is used
        // without a null check.
        SoldierBaseAttributeTemplate sbat = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(att.soldier_id);
        npcAtt.grid_size = sbat.width_body;
        npcAtt.body_scale = 0;
        npcAtt.is_boss = 0;
        npcAtt.boss_info = 0;
        return npcAtt;
    }

    public bool IsBoss
    {
        // Any positive is_boss counts as a boss, while setting true stores 1. A row with is_boss 3
        // reads as true, but assigning IsBoss = true turns it into 1.
        get { return is_boss > 0; }
        set { if (value) is_boss = 1; else is_boss = 0; }
    }
}

[Serializable]
public class BossInfoTemplate
{

	public int m_id;
	public int m_ComeOutDialog;
	public int m_DieDialog;
	public int m_loot_id;                           // 爆物掉落ID
    public float offset_x;
    public float offset_y;
	public float m_Scale = 1f;
	public float[] m_Rotation = new float[3];		// 模型旋转

	/// <summary>
	/// Reads eight columns: four ints, then scale, rotation and the x and y offsets. The last four
	/// are strings parsed with float.Parse, which uses the current culture's decimal separator.
	/// </summary>
	public BossInfoTemplate(params object[] initobjs)
	{
		int i = 0;
		m_id = (int)initobjs[i++];
		m_ComeOutDialog = (int)initobjs[i++];
		m_DieDialog = (int)initobjs[i++];
		m_loot_id = (int)initobjs[i++];
		
		string tmpString = (string)initobjs[i++];
		m_Scale = float.Parse(tmpString);
		
		string tmpString1 = (string)initobjs[i++];
		// Rotation is a comma list such as "0,90,0" that fills m_Rotation in order. Fewer than
		// three parts leave the remaining slots at 0, and more than three run past the three-slot
		// array.
		string[] arrString = tmpString1.Split(',');
		for (int j = 0; j < arrString.Length; j++)
		{
			m_Rotation[j] = float.Parse(arrString[j]);
		}

        string tmpStr = (string)initobjs[i++];
        offset_x = float.Parse(tmpStr);
        string tmpiStr = (string)initobjs[i++];
        offset_y = float.Parse(tmpiStr);
	}
}

[Serializable]
public class SoldierSkillListTemplate
{
    public int ID;
    public Celue[] CL;

    public SoldierSkillListTemplate(params object[] initobjs)
    {
        Init(initobjs);
    }

    /// <summary>
    /// Column 0 is the ID, and column 1 is skipped without being read. The remaining columns are
    /// (CelueID, Name) pairs.
    /// </summary>
    public void Init(params object[] initobjs)
    {
        int i = 0;
        ID = (int)initobjs[i++];

        i++;

        List<Celue> all = new List<Celue>();
        // The loop needs two columns left, so an unpaired last column is dropped. With 7 columns,
        // pairs come from columns 2-3 and 4-5, and column 6 is ignored.
        while (i < initobjs.Length - 1)
            all.Add(new Celue((int)initobjs[i++], (string)initobjs[i++]));
        CL = all.ToArray();
    }

    public bool IsContainCelID(int id)
    {
        // Linear scan for a matching CelueID; an empty CL gives false.
        if (CL.Length == 0)
            return false;
        for (int i = 0; i < CL.Length; i++)
        {
            if (id == CL[i].CelueID)
            {
                return true;
            }
        }
        return false;
    }

    [Serializable]
    public class Celue
    {
        public int CelueID = -1;
        public string Name = string.Empty;

        public Celue(params object[] initobjs)
        {
            Init(initobjs);
        }

        public Celue()
        {
        }

        /// <summary>
        /// Expects the id first and the name second. The parameterless constructor leaves CelueID
        /// at -1 and Name empty.
        /// </summary>
        public void Init(params object[] initobjs)
        {
            CelueID = (int)initobjs[0];
            Name = (string)initobjs[1];
        }
    }
}

/// <summary>
/// 某个朝向某个类型的声音配置
/// </summary>
[Serializable]
public class SoldierSoundConfigUnit
{
    public SoldierSoundType m_SoundType = SoldierSoundType.SST_NotValid;

    /// <summary>
    /// Parallel lists: the rate at index i is the chance, out of 100, of picking the name at index
    /// i. AddSound and the copy constructor append to both lists together so they stay the same
    /// length.
    /// </summary>
    public List<string> m_CanSelectSoundList = new List<string>();
    public List<int> m_CanSelectSoundRateList = new List<int>();

    public SoldierSoundConfigUnit(SoldierSoundType type)
    {
        m_SoundType = type;
    }

    /// <summary>
    /// Deep copy that can lowercase every sound name while copying each rate unchanged. It expects
    /// the source's two lists to have equal length.
    /// </summary>
    public SoldierSoundConfigUnit(bool isToLower, SoldierSoundConfigUnit unit)
    {
        m_SoundType = unit.m_SoundType;
        this.m_CanSelectSoundList = new List<string>();
        for (int i = 0; i < unit.m_CanSelectSoundList.Count; i++)
        {
            string sndName = unit.m_CanSelectSoundList[i];
            int sndRate = unit.m_CanSelectSoundRateList[i];
            if (isToLower)
                m_CanSelectSoundList.Add(sndName.ToLower());
            else
                m_CanSelectSoundList.Add(sndName);

            m_CanSelectSoundRateList.Add(sndRate);
        }
    }

    public void AddSound(string snd, int iRate)
    {
        m_CanSelectSoundList.Add(snd);
        m_CanSelectSoundRateList.Add(iRate);
    }

    public string GetSound()
    {
        if (m_CanSelectSoundList.Count > 0)
        {
            int idx = -1;
            // Range's int upper bound is exclusive, so the roll runs from 1 to 100.
            int nRand = UnityEngine.Random.Range(1, 101);
            int nRateEdge = 0;
            // 根据随机到的数找到该随机位置落在哪段触发概率区间上
            for (int i = 0; i < m_CanSelectSoundList.Count; i++)
            {
                // Walks cumulative bands. With rates [30, 70], rolls 1..30 pick index 0 and rolls
                // 31..100 pick index 1. A zero rate spans an empty band and is never picked.
                if (nRand > nRateEdge && nRand <= (nRateEdge + m_CanSelectSoundRateList[i]))
                {
                    idx = i;
                    break;
                }
                nRateEdge += m_CanSelectSoundRateList[i];
            }

            // Rates are used as given. If they sum below 100, for example [30, 50], rolls 81..100
            // match no band and reach this empty result.
            if (idx < 0)
                return string.Empty;

            return m_CanSelectSoundList[idx];
        }

        return string.Empty;
    }
}

/// <summary>
/// 每个兵种的声音配置文件
/// </summary>
[Serializable]
public class SoldierSoundConfig
{
    public int m_iSoldierID;

    public List<SoldierSoundConfigUnit> m_unitList = new List<SoldierSoundConfigUnit>();

    /// <summary>
    /// Column 0 is the soldier id. After it comes a token stream in which each boxed
    /// SoldierSoundType starts a new unit, and each following (string name, int rate) pair is added
    /// to the latest unit. For example, id, SST_Death, "a", 50, "b", 50 gives one death unit
    /// holding two sounds.
    /// </summary>
    public SoldierSoundConfig(params object[] initobjs)
    {
        int i = 0;
        m_iSoldierID = (int)initobjs[i++];

        SoldierSoundConfigUnit unit = null;
        while (i < initobjs.Length)
        {
            if (initobjs[i] is SoldierSoundType)
            {
                SoldierSoundType type = (SoldierSoundType)(int)initobjs[i++];
                unit = new SoldierSoundConfigUnit(type);
                m_unitList.Add(unit);
            }
            else if (initobjs[i] is string)
            {
                string strSnd = (string)initobjs[i++];
                int iRate = (int)initobjs[i++];
                // A name and rate pair that appears before any sound type has no unit to go to, so
                // it is dropped.
                if (unit != null)
                {
                    unit.AddSound(strSnd, iRate);
                }
            }
        }
    }

    /// <summary>
    /// Deep copy: each unit is rebuilt through the unit copy constructor, optionally lowercasing
    /// the names.
    /// </summary>
    public SoldierSoundConfig(bool isToLower, SoldierSoundConfig conf)
    {
        this.m_iSoldierID = conf.m_iSoldierID;
        this.m_unitList = new List<SoldierSoundConfigUnit>();
        foreach (SoldierSoundConfigUnit unit in conf.m_unitList)
        {
            this.m_unitList.Add(new SoldierSoundConfigUnit(isToLower, unit));
        }
    }

    /// <summary>
    /// Uses the first unit whose type matches, so any later unit of the same type is never
    /// consulted. A type with no unit gives an empty string.
    /// </summary>
    public string GetSound(SoldierSoundType type)
    {
		foreach (SoldierSoundConfigUnit unit in m_unitList)
		{
			if (unit.m_SoundType == type)
			{
				return unit.GetSound();
			}
		}

        return string.Empty;
    }

}

/// <summary>
/// UI声音配置单元, 音效资源名称 以及 QueueMusic使用的枚举类型
/// </summary>
[Serializable]
public class UISoundConfig
{
    public eUISoundType m_SoundType = eUISoundType.eUIST_NotValid;
    public string m_resName = string.Empty;

    /// <summary>
    /// The position in this array is the eUISoundType value, because the constructor casts the
    /// matching index to the enum. Reordering the entries therefore remaps the sounds.
    /// </summary>
    public static string[] UISoundTypeNames =new string[]
    {
        "新页面弹出",
        "弹出框弹出",
        "开始游戏点击",
        "进行匹配点击",
        "进入房间点击",
        "商城结账点击",
        "完成邀请点击",
        "PVP战斗胜利",	
        "PVP战斗失败",	
        "PVE战斗胜利",	
        "PVE战斗失败",
        "PVP抽奖",
        "PVE抽奖",
        "融合成功",
        "融合失败",
        "技能替换成功",
        "技能替换失败",
        "勾选点券",
        "页面关闭",
        "匹配到玩家",
        "在线奖励到期",
    };

    /// <summary>
    /// Takes (type name, resource name). The match is exact and case-sensitive. An unmatched name
    /// leaves m_SoundType at eUIST_NotValid but still stores the resource name.
    /// </summary>
    public UISoundConfig(params object[] paramlist)
    {
        string strTypeName = (string)paramlist[0];
        string strResName = (string)paramlist[1];

        for (int i = 0; i < UISoundConfig.UISoundTypeNames.Length; i++)
        {
            if (UISoundConfig.UISoundTypeNames[i].Equals(strTypeName))
            {
                m_SoundType = (eUISoundType)i;
                break;
            }
        }

        m_resName = strResName;
    }
}

/// <summary>
/// 所有人通用的, 武器发射子弹的音效配置表
/// </summary>
[Serializable]
public class OnAttackSoundConfig
{
    /// <summary>
    /// Column 0 is the weapon type as an int, and every later column is a sound group id kept in
    /// order. The Invalid assignment is overwritten at once by column 0.
    /// </summary>
    public OnAttackSoundConfig(params object[] idList)
    {
        m_weaponType = eWeaponType.WeaponType_Invalid;
        m_SoundIDs = new List<int>();
        this.m_weaponType = (eWeaponType)(int)idList[0];
        for (int i = 1; i < idList.Length; i++)
        {
            int tmpSoundID = (int)idList[i];
            m_SoundIDs.Add(tmpSoundID);
        }
    }

    public eWeaponType m_weaponType;
    public List<int> m_SoundIDs;
}

/// <summary>
/// 所有人通用的, 武器发射子弹的音效配置表
/// </summary>
[Serializable]
public class OnAttackSoundConfigUnit
{
    public int m_SoundGroupID;
    public List<string> m_CanSelectSoundList = new List<string>();
    public List<int> m_CanSelectSoundRateList = new List<int>();

    /// <summary>
    /// Reads (name, rate) pairs after the group id, then rescales the rates with Refresh.
    /// </summary>
    public OnAttackSoundConfigUnit(params object[] paramList)
    {
        m_SoundGroupID = (int)paramList[0];
        int i = 1;
        while (i < paramList.Length)
        {
            string sndName = (string)paramList[i++];
            int sndRate = (int)paramList[i++];
            // A pair with an empty name is skipped along with its rate, which keeps the two lists
            // aligned.
            if(sndName.Length > 0)
            {
                m_CanSelectSoundList.Add(sndName);
                m_CanSelectSoundRateList.Add(sndRate);
            }
        }

        Refresh();
    }

    /// <summary>
    /// Rescales the rates to rounded percentages of their sum, so rates 1 and 3 become 25 and 75.
    /// Rounding can leave the total short of 100: three rates of 1 each become 33, and TryGetSound
    /// then returns empty on a roll of 100. A second call changes the rates again unless they
    /// already sum to 100.
    /// </summary>
    public void Refresh()
    {
        int total = 0;
        for (int i = 0; i < m_CanSelectSoundRateList.Count; i++)
            total += m_CanSelectSoundRateList[i];

        for (int i = 0; i < m_CanSelectSoundRateList.Count; i++)
            m_CanSelectSoundRateList[i] = UnityEngine.Mathf.RoundToInt(((float)m_CanSelectSoundRateList[i] * 100 / total));
    }

    /// <summary>
    /// Same banded 1..100 roll as SoldierSoundConfigUnit.GetSound, applied to the rescaled rates.
    /// </summary>
    public string TryGetSound()
    {
        if (m_CanSelectSoundList.Count > 0)
        {
            int idx = -1;
            int nRand = UnityEngine.Random.Range(1, 101);
            int nRateEdge = 0;
            // 根据随机到的数找到该随机位置落在哪段触发概率区间上
            for (int i = 0; i < m_CanSelectSoundList.Count; i++)
            {
                if (nRand > nRateEdge && nRand <= (nRateEdge + m_CanSelectSoundRateList[i]))
                {
                    idx = i;
                    break;
                }
                nRateEdge += m_CanSelectSoundRateList[i];
            }

            if (idx < 0)
                return string.Empty;

            return m_CanSelectSoundList[idx];
        }

        return string.Empty;
    }
}

[Serializable]
public class StoneInfoTemplate
{
    public int stone_id;	//符文ID
    public string stone_name;	//符文名称
    public int stone_type;	//符文种类
    public int stone_level;	//符文等级
    public int money_type_buy;	//购买符文money类型
    public int money_value_buy;	//购买符文money值
    public int money_type_upgrade;	//升级符文money类型
    public int money_value_upgrade;	//升级符文money值
    public int count_upgrade_needed;	//升级需要符文个数
    public int fight_capacity;	//战魄
    public string stone_icon;	//icon"path(ui库里的路径)
    public string stone_description; //符文提示信息
    public float value_effect;  //buff效果数值
    /// <summary>
    /// Columns are read in a different order from the field declarations: fight_capacity comes
    /// before count_upgrade_needed, and the description comes before the icon. value_effect must be
    /// boxed as float, because unboxing any other numeric type throws.
    /// </summary>
    public StoneInfoTemplate(params object[] initobjs)
    {
        int i = 0;
        this.stone_id = (int)initobjs[i++];
        this.stone_name = (string)initobjs[i++];
        this.stone_type = (int)initobjs[i++];
        this.stone_level = (int)initobjs[i++];
        this.money_type_buy = (int)initobjs[i++];
        this.money_value_buy = (int)initobjs[i++];
        this.money_type_upgrade = (int)initobjs[i++];
        this.money_value_upgrade = (int)initobjs[i++];
        this.fight_capacity = (int)initobjs[i++];
        this.count_upgrade_needed = (int)initobjs[i++];
        this.stone_description = (string)initobjs[i++];
        this.stone_icon = (string)initobjs[i++];
        this.value_effect = (float)initobjs[i++];
    }
}

[Serializable]
public class SoldierTotemUpgradeInfo
{
    public int m_iTuTengID;
    public string m_strTuTengName;
    public int m_iSoldierID;
    public int m_iZhanHunID0;
    public int m_iZhanHunCount0;
    public int m_iZhanHunID1;
    public int m_iZhanHunCount1;
    public int m_iTargetSoldierID;
    public int m_iNeededPlayerLevel;

    public SoldierTotemUpgradeInfo()
    { 
    }

    /// <summary>
    /// Reads five columns: id, name, soldier id, target soldier id and required player level. The
    /// m_iZhanHun fields keep their default 0.
    /// </summary>
    public SoldierTotemUpgradeInfo(params object[] initobjs)
    {
        int i = 0;

        m_iTuTengID = (int)initobjs[i++];
        m_strTuTengName = (string)initobjs[i++];
        m_iSoldierID = (int)initobjs[i++];
        m_iTargetSoldierID = (int)initobjs[i++];
        m_iNeededPlayerLevel = (int)initobjs[i++];
    }

};

[System.Serializable]
public class Transition
{

    public Transition(string[] param)
    {
        Init(param);
    }

    private void Init(string[] param)
    {
        // Defaults used when a key is missing: FROM and TO read "Unkown", and each unset event
        // slot stays null.
        m_Events = new string[4];
        m_From = "Unkown";
        m_To = "Unkown";
        for (int i = 0; i < param.Length; i++)
        {
            // Splitting on '=' must give exactly two parts, so entries without '=' or with '='
            // inside the value are skipped. Spaces, commas and tabs are trimmed from both ends of
            // the key and the value. Keys are case-sensitive, unknown keys are ignored, and a
            // later duplicate key overwrites an earlier one.
            string[] keypair = param[i].Split('=');
            if (keypair.Length != 2)
                continue;
            string key = keypair[0].Trim(' ', ',', '\t');
            string val = keypair[1].Trim(' ', ',', '\t');
            if (key == "FROM")
                m_From = val;
            else if (key == "TO")
                m_To = val;
            else if (key == "EVENT")
                m_Events[0] = val;
            else if (key == "EVENT1")
                m_Events[1] = val;
            else if (key == "EVENT2")
                m_Events[2] = val;
            else if (key == "EVENT3")
                m_Events[3] = val;
        }
    }

    public string From { get { return m_From; } }
    public string To { get { return m_To; } }
    /// <summary>
    /// Shortcut to the EVENT slot; it is null when no EVENT key was given.
    /// </summary>
    public string Event { get { return m_Events[0]; } }
    /// <summary>
    /// Returns the internal array itself, so a caller that writes into it changes this transition.
    /// </summary>
    public string[] Events { get { return m_Events; } }

    private string m_From;
    private string m_To;
    private string[] m_Events;
}



[Serializable]
public class SubStoryTemplate
{
    public SUB_STORY_TYPE type;
    public int param_1;
    public int param_2;

    public SubStoryTemplate()
    {
        return;
    }
}

[Serializable]
public class StoryTemplate
{
    public int story_id;
    public STORY_CONDITION condition;
    public int condition_param;
    public int player_position;
    public int main_npc_id;
    public int follow_npc_id_1;
    public int follow_npc_id_2;
    public int npc_position;

    public List<SubStoryTemplate> sub_story_list = new List<SubStoryTemplate>();

    public StoryTemplate(params object[] initobjs)
    {
        Init(initobjs);
    }

    /// <summary>
    /// Reads eight fixed int columns, then up to 10 sub-stories of three columns each (type,
    /// param_1, param_2).
    /// </summary>
    public void Init(params object[] initobjs)
    {
        int i = 0;

        story_id = (int)initobjs[i++];
        condition = (STORY_CONDITION)(int)initobjs[i++];
        condition_param = (int)initobjs[i++];
        player_position = (int)initobjs[i++];
        main_npc_id = (int)initobjs[i++];
        follow_npc_id_1 = (int)initobjs[i++];
        follow_npc_id_2 = (int)initobjs[i++];
        npc_position = (int)initobjs[i++];

        for (int j = 0; j < 10; j++)
        {
            SubStoryTemplate sub_story = new SubStoryTemplate();
            sub_story.type = (SUB_STORY_TYPE)(int)initobjs[i++];
            // A DEF type ends the list after using only its own column. For example, two
            // sub-stories followed by DEF use 8 + 3 + 3 + 1 columns. A row with all 10 sub-stories
            // has no DEF terminator to read.
            if (sub_story.type == SUB_STORY_TYPE.DEF)
                break;
            sub_story.param_1 = (int)initobjs[i++];
            sub_story.param_2 = (int)initobjs[i++];
            sub_story_list.Add(sub_story);
        }
    }
}


[Serializable]
public class StoryRewardTemplate
{
    public int story_id;
    public int reward_id;
    public int reward_param;
    public PRODUCT_TYPE reward_type = PRODUCT_TYPE.DEF;

    public StoryRewardTemplate(params object[] initobjs)
    {
        Init(initobjs);
    }

    public void Init(params object[] initobjs)
    {
        int i = 0;

        // Column order is story id, reward type, reward id, reward param; the type comes before
        // the id, unlike the field order.
        story_id = (int)initobjs[i++];
        reward_type = (PRODUCT_TYPE)(int)initobjs[i++];
        reward_id = (int)initobjs[i++];
        reward_param = (int)initobjs[i++];

    }
}

[Serializable]
public class TaskTemplate
{
    public int task_id;
    public string task_name;
    public TASK_TYPE task_type;
    public int player_level_needed;
    public int pre_task_id;
    public int action_type;
    public int action_value_1;
    public int action_value_2;

    const int MAX_REWARD = 6;
    public int[] reward_type = new int[MAX_REWARD];
    public int[] reward_value_1 = new int[MAX_REWARD];
    public int[] reward_value_2 = new int[MAX_REWARD];

    public string task_request;
    public string task_description;

    public TaskTemplate(params object[] initobjs)
    {
        Init(initobjs);
    }

    /// <summary>
    /// Reads eight scalar columns, then three comma lists for reward_type, reward_value_1 and
    /// reward_value_2, then two text columns. Entry k of each list together describes reward k.
    /// </summary>
    public void Init(params object[] initobjs)
    {
        int i = 0;
        task_id = (int)initobjs[i++];
        task_name = (string)initobjs[i++];
        task_type = (TASK_TYPE)(int)initobjs[i++];
        player_level_needed = (int)initobjs[i++];
        pre_task_id = (int)initobjs[i++];
        action_type = (int)initobjs[i++];
        action_value_1 = (int)initobjs[i++];
        action_value_2 = (int)initobjs[i++];

        string tmp = (string)initobjs[i++];
        ParseStringToken(tmp, ref reward_type);
        tmp = (string)initobjs[i++];
        ParseStringToken(tmp, ref reward_value_1);
        tmp = (string)initobjs[i++];
        ParseStringToken(tmp, ref reward_value_2);

        task_request = (string)initobjs[i++];
        task_description = (string)initobjs[i++];
    }

    /// <summary>
    /// Uses at most MAX_REWARD (6) tokens and ignores any extras. int.TryParse writes 0 when it
    /// fails, so "3,5,x" gives [3, 5, 0, 0, 0, 0]. Slots past the last token keep their earlier
    /// values.
    /// </summary>
    private void ParseStringToken(string src, ref int[] result)
    {
        string[] tmp = src.Split(',');
        for (int j = 0; j < tmp.Length && j < MAX_REWARD; j++)
            int.TryParse(tmp[j], out result[j]);
    }
}

[Serializable]
public class TextMainTemplate
{
    public int indexID;
    public int textID;
    public int rate;
    public string strText = string.Empty;

    public TextMainTemplate(params object[] initobjs)
    {
        Init(initobjs);
    }

    public void Init(params object[] initobjs)
    {
        int i = 0;
        // Reads index id, text id, rate and text in that order.
        indexID = (int)initobjs[i++];
        textID = (int)initobjs[i++];
        rate = (int)initobjs[i++];
        strText = (string)initobjs[i++];
    }
}

/// <summary>
/// 权限表
/// </summary>
[Serializable]
public class UserPrivateLevel
{
    //权限等级，数组中的项目初始值必须从零开始
    public int m_UserPrivateLevel;
    //权限叠加值，如果VIP权限等级与排行榜的叠加后的结果一样就取其中的大的权限
    public int m_UserPrivate;

    public UserPrivateLevel(params object[] objs)
    {
        int i = 0;
        // Two int columns: the level first, then the privilege value.
        m_UserPrivateLevel = (int)objs[i++];
        m_UserPrivate      = (int)objs[i++];
    }

    private static UserPrivateLevel[] m_UserPrivateLevelPool = null;
    /// <summary>
    /// Loaded from GameConf on the first read and cached for later reads. If GameConf returns null,
    /// the next read fetches again.
    /// </summary>
    public static UserPrivateLevel[] UserPrivateLevelPool
    {
        get
        {
            if (m_UserPrivateLevelPool == null)
            {
                m_UserPrivateLevelPool = GameConf.Conf3Instance.GetUserPrivateLevelTemplate();
            }
            return m_UserPrivateLevelPool;
        }
    }
}

/// <summary>
/// 日常事件类型
/// </summary>
[Serializable]
public class TodoListEventType
{
    public TodoListEventType.EventType m_EventType;
    public TodoListEventType.EventParam1 m_EventParam1;
    public int m_Id;
    public string m_TypeName;
    public int m_EventTouchType;
    public int m_EventDataType;
    public int[] m_EventTouchParams = new int[5];

    public TodoListEventType(params object[] objs)
    {
        int i = 0;
        // Reads the event type and the second-level type as ints cast straight to the enums. The
        // third column is a label: "增量" sets m_EventDataType to 0, and any other text sets it to
        // 1.
        m_EventType   = (TodoListEventType.EventType)(int)objs[i++];
        m_EventParam1 = (TodoListEventType.EventParam1)(int)objs[i++];
        string dataType = (string)objs[i++];
        if (dataType == "增量")
            m_EventDataType = 0;
        else
            m_EventDataType = 1;
    }

    private static TodoListEventType[] m_TodoListEventTypes = null;

    /// <summary>
    /// 按类型名称获取触发ID。
    /// </summary>
    public static int GetTouchId(string typeName)
    {
        // Linear search of the cached table by exact, case-sensitive name. It returns the first
        // match's m_Id, or 0 when no name matches.
        foreach (TodoListEventType t in TodoListTouchTypes)
        {
            if (t.m_TypeName == typeName)
            {
                return t.m_Id;
            }
        }
        return 0;
    }

    public static TodoListEventType[] TodoListTouchTypes
    {
        get
        {
            if (m_TodoListEventTypes == null)
            {
                // Loaded from GameConf on the first read and cached; a null result is fetched
                // again on the next read.
                m_TodoListEventTypes = GameConf.Conf3Instance.GetTodoListEventTypeTemplate();
            }
            return m_TodoListEventTypes;
        }
    }

    /// <summary>
    /// 事件一级类型
    /// </summary>
	public enum EventType
	{
		/// <summary>
		/// These codes are the raw ints from the tables. The constructors cast them directly, so an
		/// unknown code still becomes an enum value that has no name.
		/// </summary>
		PVP 		= 1001,
		FuBen		= 1002,
		JingJi		= 1003,
		ChengZhang	= 1004,
		HuoDong		= 1005,
	}

    /// <summary>
    /// 事件2级类型
    /// </summary>
    public enum EventParam1
    {
        //PVP2级类型 
        JinxingPipeisai = 2001, //进行匹配赛
        JinxingFanjiansai = 2002, //进行反间赛

        //副本2级类型 
        Mizhongjing = 2003, //秘境精英
        HuodeHuobi = 2004, //获得货币
        XiaohaoHuobi = 2005, //消耗货币
        YongyouHuobi = 2006, //拥有货币
        HuodeWupin = 2007, //获得物品
        YongyouWupin = 2008, //拥有物品
        XiaohaoWupin = 2009, //消耗物品
        HuodeXiaobing = 2010, //获得小兵
        YongyouXiaobing = 2011, //拥有小兵
        TishengDengji = 2012, //提升等级
        Ronghe = 2013, //融合
        JinengTihuan = 2014, //技能替换
        KuocongBaibao = 2015, //扩充摆兵
        BaibaoZongshu = 2016, //摆兵总数
        TianjiaHaoyou = 2017, //添加好友
        HaoyouZongshu = 2018, //好友总数
        HechengXiaobing = 2019, //合成小兵

        //竞技2级类型 
        ShouShen = 2020, //兽神殿
        //成长2级类型 
        ZengzhiGongneng = 2021, //解锁功能
        TishengTequandengji = 2022, //提升特权等级
        //活动2级类型 
        DaodaJifen = 2023, //达到积分
        MofaXiulian = 2024, //魔法修炼
    }
}

[Serializable]
public class TodoListTemplate
{
	//根据时间刷新的模板
	private static TodoListTemplate[] m_DateEvents = null;
	//一生模板
	private static TodoListTemplate[] m_LifeoneEvents = null;
	//根据时间刷新的依据等级排序的模板
	private static TodoListTemplate[] m_LevelOrderDateEvents = null;
	//一生依据等级排序的模板
	private static TodoListTemplate[] m_LevelOrderLifeoneEvents = null;

    public int m_Id;
    public string m_Name;
    public int m_PrevId;
    public int m_NextId;
    public int m_MinLevel;
    public int m_MaxLevel;
    /// <summary>
    /// Splits rows between the cached lists: 1 goes to the time-refreshed list and 0 to the
    /// lifetime list; any other value goes to neither.
    /// </summary>
    public byte m_EventDateType;
    public byte m_EventLevel;
    public byte[] m_EventParams = new byte[4];
    public string m_EventTitle;
    public string m_Descript;
    public int m_EventValue;
    public TodoListEventType.EventType m_EventType;
    public TodoListEventType.EventParam1 m_EventParam1;
    public string m_EventParam2;
    public string m_EventParam3;
    public int m_EventParam4;
    public int m_ShowNumber;
    public int m_OpenURLId;

	/// <summary>
	/// 为TodoListTemplate建构函数。
	/// </summary>
	public TodoListTemplate(params object[] objs)
    {
        // Reads 23 columns in fixed order. The byte fields are cast from int, which in an
        // unchecked context keeps only the low 8 bits, so 300 becomes 44.
        int i = 0;
        m_Id            =  (int)objs[i++];
        m_Name          =  (string)objs[i++];
        m_PrevId        =  (int)objs[i++];
        m_NextId        =  (int)objs[i++];
        m_MinLevel      =  (int)objs[i++];
        m_MaxLevel      =  (int)objs[i++];
        m_EventDateType =  (byte)(int)objs[i++];
        m_EventLevel    =  (byte)(int)objs[i++];
        m_EventParams[0]=  (byte)(int)objs[i++];
        m_EventParams[1]=  (byte)(int)objs[i++];
        m_EventParams[2]=  (byte)(int)objs[i++];
        m_EventParams[3]=  (byte)(int)objs[i++];
		m_EventTitle    =  (string)objs[i++];
        m_Descript      =  (string)objs[i++];
        // The value is read as a full int, so values above 255 are kept whole.
        m_EventValue    =  (int)objs[i++];
        m_EventType      = (TodoListEventType.EventType)(int)objs[i++];
        m_EventParam1    = (TodoListEventType.EventParam1)(int)objs[i++];
        m_EventParam2    =  (string)objs[i++];
        m_EventParam3    =  (string)objs[i++];
        m_EventParam4    =  (int)objs[i++];
        m_ShowNumber     =  (int)objs[i++];
        m_OpenURLId      =  (int)objs[i++];
    }

    /// <summary>
    /// 按id来比较日常信息。
    /// </summary>
    public static int CompareTodoListById(TodoListTemplate temp, int id)
    {
        // Returns 1, -1 or 0 as temp.m_Id is above, below or equal to id. It compares directly, so
        // no subtraction can overflow.
        if (temp.m_Id > id)
        {
            return 1;
        }
        else if (temp.m_Id < id)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// 获取根据时间刷新的列表。
    /// </summary>
    public static TodoListTemplate[] DateEvents
    {
        get
        {
            // Built once from the loaded to-do table and cached; rows keep their table order.
            if (m_DateEvents == null)
            {
                List<TodoListTemplate> tempList = new List<TodoListTemplate>();
                foreach (TodoListTemplate t in GameConf.Conf3Instance.m_ConfToDoListTemplate.m_TodoListTemps)
                {
                    if (t.m_EventDateType == 1)
                    {
                        tempList.Add(t);
                    }
                }
                m_DateEvents = tempList.ToArray();
            }
            return m_DateEvents;
        }
    }

    /// <summary>
    /// 获取一生列表。
    /// </summary>
    public static TodoListTemplate[] LifeoneEvents
    {
        get
        {
            // Built once from rows with m_EventDateType 0 and cached, keeping table order.
            if (m_LifeoneEvents == null)
            {
                List<TodoListTemplate> tempList = new List<TodoListTemplate>();
                foreach (TodoListTemplate t in GameConf.Conf3Instance.m_ConfToDoListTemplate.m_TodoListTemps)
                {
                    if (t.m_EventDateType == 0)
                    {
                        tempList.Add(t);
                    }
                }
                m_LifeoneEvents = tempList.ToArray();
            }
            return m_LifeoneEvents;
        }
    }

	/// <summary>
	/// 获取一生根据等级排序列表。
	/// </summary>
	public static TodoListTemplate[] LevelOrderLifeoneEvents
	{
		get
		{
			// Insertion sort into descending m_EventLevel: each row goes before the first row with
			// a lower level, so rows with equal levels keep their table order. Levels 2, 5, 2, 7
			// in table order end as 7, 5, 2, 2, with the two 2s in their original order. The cost
			// grows with the square of the row count but is paid once per cache fill.
			if (m_LevelOrderLifeoneEvents == null)
			{
				List<TodoListTemplate> tempList = new List<TodoListTemplate>();
				for (int i=0; i<LifeoneEvents.Length; i++)
				{
					bool insert = false;
					TodoListTemplate t = LifeoneEvents[i];
					for (int j=0; j<tempList.Count; j++)
					{
						if (tempList[j].m_EventLevel < t.m_EventLevel)
						{
							tempList.Insert(j, t);
							insert = true;
							break;
						}
					}
					
					if (!insert)
					{
						tempList.Add(t);
					}
				}
				m_LevelOrderLifeoneEvents = tempList.ToArray();
			}
			return m_LevelOrderLifeoneEvents;
		}
	}    

	/// <summary>
	/// 获取按照等级排序的模板。
	/// </summary>
	public static TodoListTemplate[] LevelOrderDateEvents
	{
		get
		{
			// Same descending insertion as LevelOrderLifeoneEvents, keyed on m_MinLevel and taken
			// from DateEvents.
			if (m_LevelOrderDateEvents == null)
			{
				List<TodoListTemplate> tempList = new List<TodoListTemplate>();
				for (int i=0; i<DateEvents.Length; i++)
				{
					bool insert = false;
					TodoListTemplate t = DateEvents[i];
					for (int j=0; j<tempList.Count; j++)
					{
						if (tempList[j].m_MinLevel < t.m_MinLevel)
						{
							tempList.Insert(j, t);
							insert = true;
							break;
						}
					}
					
					if (!insert)
					{
						tempList.Add(t);
					}
				}
				m_LevelOrderDateEvents = tempList.ToArray();
			}
			return m_LevelOrderDateEvents;
		}
	}	
	
	/// <summary>
	/// 重置日常信息。
	/// </summary>
	public static void ResetTodoList()
	{
		// Clears all four caches so the next read rebuilds them from GameConf. The ordered lists
		// are built from DateEvents and LifeoneEvents, so clearing them together keeps the two
		// kinds of list consistent.
		m_LevelOrderDateEvents = null;
		m_DateEvents = null;
		m_LevelOrderLifeoneEvents = null;
		m_LifeoneEvents = null;
	}
}

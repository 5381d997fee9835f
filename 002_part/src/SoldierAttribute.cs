/*
 * Builds a soldier's combat stats and power score from game configuration and equipment.
 * GetBaseAttribute reads the base and level-up templates for a SoldierBaseInfo. Each
 * ComputeSoldierFinalAttribute variant starts from that result, sums percentage and flat bonuses
 * from up to three equipment enhance templates, and overwrites attack, defense, HP and the three
 * rates; the variants differ only in where equipment ids come from. Each then calls GetPower,
 * which combines skill, equipment and base terms using GlobalDef scaling constants. Attack,
 * Defense, HP and SoldierLevel each keep a plain field beside an XOR copy, and reading a
 * mismatched pair logs and reports it through PNet.
 */
using UnityEngine;
using System.Collections.Generic;
using PNet;

public class SoldierAttribute
{
    /// <summary>
    /// XOR mask shared by all four guarded properties; XOR with the same key twice restores the
    /// value, so the setter's mask is undone by the getter's.
    /// </summary>
    private const int EncryptKey = 140313;

    public int soldier_id = -1;
    public int user_soldier_id;
    public string soldier_name = string.Empty;
    public int soldier_level;/// keep virtual level
	public SoldierBaseAttributeTemplate base_attribute;
	public SoldierLevelupAttributeTemplate levelup_attribute;
	public int attack_speed = -1;
	public int move_speed;
	public int rate_boom;
	public int rate_avoid;
	public int rate_hit;
	public int ai_ID;
	public int skill_ID_1;
	public int skill_ID_2;
	public int money_create_soldier;
	public SoldierSkillTemplate skill_template_1;
	public SoldierSkillTemplate skill_template_2;
    public int stone_id_1;
    public int stone_id_2;
    public int stone_id_3;
    public int stone_id_4;

    /// accessed attr
    public int current_hp;

    public bool is_conf;
    public bool is_training;  /// for training
    public int train_pos;
    public int end_up_time;
    public int width_body = 2;
    public int nPosID = -1;

    /// <summary>
    /// Plain halves of the guarded pairs; assign them only through Attack, Defense and HP, because
    /// writing a field alone leaves it unequal to its encrypt twin and the next read logs and
    /// reports a mismatch.
    /// </summary>
    public int max_hp;
    public int attack;
    public int defense;
   
    /// <summary>
    /// XOR-masked twins of soldier_level, attack, defense and max_hp, kept in step by the property
    /// setters.
    /// </summary>
    public int encryptSoldierLevel;
    public int encryptAttack;
    public int encryptDefense;
    public int encryptHP;

    /// <summary>
    /// Returns the plain attack when it still matches the unmasked copy; otherwise logs, sends an
    /// exception message with the local player's name, id and the plain value, and returns the
    /// unmasked copy instead.
    /// </summary>
    public int Attack
    {
        get
        {
            if(attack == (encryptAttack ^ EncryptKey))
                return attack;
            HLog.LogError("encrypt attack data error!");
            // Reads GameController.Instance.LocalPlayer, so a mismatch can only be reported while
            // a local player exists.
            string exception_str = string.Format("Watch out: user {0} ,player id = {1} wants modify soldier attack to {2}", GameController.Instance.LocalPlayer.PlayerName, GameController.Instance.LocalPlayer.PlayerId, attack);
            PNet.pNet.Instance.SendLogExceptionMsg(exception_str);
            return encryptAttack ^ EncryptKey;
        }
        set
        {
            // Both halves are written together so the pair stays consistent, e.g. value 50 stores
            // attack 50 and encryptAttack 50 ^ EncryptKey.
            attack = value;
            encryptAttack = value ^ EncryptKey;
        }
    }

    /// <summary>
    /// Same plain-plus-XOR check as Attack, applied to defense and encryptDefense.
    /// </summary>
    public int Defense
    {
        get
        {
            if (defense == (encryptDefense ^ EncryptKey))
                return defense;
            HLog.LogError("encrypt defense data error!");
            string exception_str = string.Format("Watch out: user {0} ,player id = {1} wants modify soldier defense to {2}", GameController.Instance.LocalPlayer.PlayerName, GameController.Instance.LocalPlayer.PlayerId, defense);
            PNet.pNet.Instance.SendLogExceptionMsg(exception_str);
            return encryptDefense ^ EncryptKey;
        }
        set
        {
            defense = value;
            encryptDefense = value ^ EncryptKey;
        }
    }

    /// <summary>
    /// Guards max_hp with encryptHP; current_hp is a separate unguarded field.
    /// </summary>
    public int HP
    {
        get
        {
            if (max_hp == (encryptHP ^ EncryptKey))
                return max_hp;
            HLog.LogError("encrypt HP data error!");
            string exception_str = string.Format("Watch out: user {0} ,player id = {1} wants modify soldier HP to {2}", GameController.Instance.LocalPlayer.PlayerName, GameController.Instance.LocalPlayer.PlayerId, max_hp);
            PNet.pNet.Instance.SendLogExceptionMsg(exception_str);
            return encryptHP ^ EncryptKey;
        }
        set
        {
            max_hp = value;
            encryptHP = value ^ EncryptKey;
        }
    }

    /// <summary>
    /// Guards soldier_level with encryptSoldierLevel in the same way as the other three properties.
    /// </summary>
    public int SoldierLevel
    {
        get
        {
            if (soldier_level == (encryptSoldierLevel ^ EncryptKey))
                return soldier_level;
            HLog.LogError("encrypt SoldierLevel data error!");
            string exception_str = string.Format("Watch out: user {0} ,player id = {1} wants modify soldier Level to {2}", GameController.Instance.LocalPlayer.PlayerName, GameController.Instance.LocalPlayer.PlayerId, soldier_level);
            PNet.pNet.Instance.SendLogExceptionMsg(exception_str);
            return encryptSoldierLevel ^ EncryptKey;
        }
        set
        {
            soldier_level = value;
            encryptSoldierLevel = value ^ EncryptKey;
        }
    }

	public int Power;
	public int Exp;

    public AttackType attack_type;
    public SoldierDefenseType  defense_type;

    public int race_id;  //兵种id

    public bool is_New;

    /// <summary>
    /// Leaves every field at its declared default; the guarded pairs start at 0 and 0, which do not
    /// match unless assigned through their properties.
    /// </summary>
    public SoldierAttribute()
    {
    }

    /// <summary>
    /// Copies from another instance; templates are shared by reference, and the guarded values are
    /// read through their properties, so a mismatched source is reported during the copy.
    /// </summary>
    public SoldierAttribute(SoldierAttribute att)
    {
		user_soldier_id = att.user_soldier_id;
        soldier_id = att.soldier_id;
        soldier_name = att.soldier_name;
        // Assigning through the property rebuilds the XOR copy on this instance instead of copying
        // the source's masked field.
        SoldierLevel = att.SoldierLevel;

		base_attribute = att.base_attribute;
		levelup_attribute = att.levelup_attribute;

		attack_speed = att.attack_speed;
		move_speed = att.move_speed;
		rate_boom = att.rate_boom;
		rate_avoid = att.rate_avoid;
		rate_hit = att.rate_hit;
		ai_ID = att.ai_ID;
		skill_ID_1 = att.skill_ID_1;
		skill_ID_2 = att.skill_ID_2;
		money_create_soldier = att.money_create_soldier;
		skill_template_1 = att.skill_template_1;
		skill_template_2 = att.skill_template_2;

		stone_id_1 = att.stone_id_1;
		stone_id_2 = att.stone_id_2;
		stone_id_3 = att.stone_id_3;
		stone_id_4 = att.stone_id_4;

        // HP is copied through its property, while current_hp is copied separately so a damaged
        // soldier keeps its current value.
        HP = att.HP;
		current_hp = att.current_hp;
		Attack = att.Attack;
        Defense = att.Defense;

		width_body = att.width_body;
		race_id = att.race_id;

		attack_type = att.attack_type;
		defense_type = att.defense_type;

		nPosID = att.nPosID;
	
		is_conf = att.is_conf;
		is_training = att.is_training;
		Power = att.Power;
    }


    /// <summary>
    /// Builds an unequipped attribute set from configuration: identity, stones, experience and
    /// training state come from info, movement, rates and types from the base template, and HP,
    /// attack and defense from the level-up template for info's level.
    /// </summary>
    public static SoldierAttribute GetBaseAttribute(SoldierBaseInfo info)
	{
        SoldierBaseAttributeTemplate ba_template
            = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(info.soldier_id);

        // The level-up template is keyed by both soldier id and level, so a level missing from
        // configuration makes this null.
        SoldierLevelupAttributeTemplate la_template
            = GameConf.Instance.GetSoldierLevelupAttributeTemplateByID(info.soldier_id, info.SoldierLevel);

        // Either template missing is logged with the id and level and yields null, which every
        // caller checks before using the result.
        if (null == la_template || null == ba_template)
        {
            HLog.LogError("ConfSoldier GetBaseAttribute, soldier_id " + info.soldier_id + ", level " + info.SoldierLevel);
            return null;
        }

		SoldierAttribute SA = new SoldierAttribute ();
        SA.user_soldier_id = info.user_soldier_id;
        SA.soldier_id = info.soldier_id;
        // Set through the property so the XOR copy is created for the new instance.
        SA.SoldierLevel = info.SoldierLevel;

        SA.stone_id_1 = info.soldier_stone_1;
        SA.stone_id_2 = info.soldier_stone_2;
        SA.stone_id_3 = info.soldier_stone_3;
        SA.stone_id_4 = info.soldier_stone_4;

        SA.Exp = info.Exp;

        // Only SOLDIER_STATE.training marks the soldier as training; every other state clears the
        // flag.
        if (info.soldier_state == SOLDIER_STATE.training)
        {
            SA.is_training = true;
        }
        else
        {
            SA.is_training = false;
        }

        SA.end_up_time = info.Exp;
        SA.train_pos = info.train_position;

        SA.base_attribute = ba_template;
        // The display name is looked up from GameConf by the template's soldier_name_ID.
        SA.soldier_name = GameConf.Instance.GetRandomTextByID(ba_template.soldier_name_ID);

        SA.attack_speed = ba_template.attack_speed;
        SA.move_speed = ba_template.move_speed;
        SA.rate_boom = ba_template.rate_boom;
        SA.rate_avoid = ba_template.rate_avoid;
        SA.rate_hit = ba_template.rate_hit;
        SA.ai_ID = ba_template.general_strategy_id;
        SA.money_create_soldier = ba_template.money_create_soldier;
        SA.width_body = ba_template.width_body;

        SA.race_id = ba_template.soldier_race;

        SA.attack_type = ba_template.attack_type;
        SA.defense_type = ba_template.defense_type;

        // current_hp and HP start equal, so a freshly built soldier is at full health.
        SA.levelup_attribute = la_template;
        SA.current_hp = la_template.HP;
        SA.HP = la_template.HP;
        SA.Attack = la_template.Attack;
        SA.Defense = la_template.Defense;
        SA.skill_ID_1 = ba_template.skill_id_1;
        SA.skill_ID_2 = ba_template.skill_id_2;

        int skill_1_level = info.skill1_lv;
        int skill_2_level = info.skill2_lv;

        // Skill templates depend on the skill levels stored in info, not on the soldier level.
        SA.skill_template_1 = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(SA.skill_ID_1, skill_1_level);
        SA.skill_template_2 = GameConf.Instance.GetSoldierSkillTemplateBySkillTypeIdAndLevel(SA.skill_ID_2, skill_2_level);

        return SA;
    }

    /// <summary>
    /// Final stats for a soldier of the local player: equipment ids are read from the local
    /// PNetPlayer by the soldier's weapon, armor and ornament positions, and science_info_dict is
    /// not read in this method.
    /// </summary>
    public static SoldierAttribute ComputeSoldierFinalAttribute(SoldierBaseInfo soldier_base_info, Dictionary<int, PlayerGiftInfo> science_info_dict)
    {
        /// original attr
        SoldierAttribute ret = GetBaseAttribute(soldier_base_info);

        // Null from GetBaseAttribute is passed straight through, so callers get null rather than
        // an exception.
        if (null == ret)
        {
            /// 有些配置有问题，取不出来，暂时在外面校验，空兵不会出现在那就不会走到这了
            return null;
        }

        // Each slot's equip_id is read from the local player's equipment at the position stored on
        // the soldier.
        int weapon_equip_id = GameController.Instance.LocalPlayer.PNetPlayer.GetEquipmentInfoByPos(soldier_base_info.weaponuId).equip_id;
        int armor_equip_id = GameController.Instance.LocalPlayer.PNetPlayer.GetEquipmentInfoByPos(soldier_base_info.armoruId).equip_id;
        int ornament_equip_id = GameController.Instance.LocalPlayer.PNetPlayer.GetEquipmentInfoByPos(soldier_base_info.ornamentuId).equip_id;

        
        // An id of 0 or less means the slot is empty and gets a null template, which the bonus
        // loop and the power inputs both treat as no equipment.
        EquipEnhanceTemplate weapon_enhance_template = weapon_equip_id > 0 ? GameConf.Instance.GetEquipEnhanceTemplateByEquipID(weapon_equip_id) : null;
        EquipEnhanceTemplate armor_enhance_template = armor_equip_id > 0 ? GameConf.Instance.GetEquipEnhanceTemplateByEquipID(armor_equip_id) : null;
        EquipEnhanceTemplate ornament_enhance_template = ornament_equip_id > 0 ? GameConf.Instance.GetEquipEnhanceTemplateByEquipID(ornament_equip_id) : null;

        // Fixed order weapon, armor, ornament; the loop below relies on exactly three entries.
        List<EquipEnhanceTemplate> equip_enhance_template = new List<EquipEnhanceTemplate>();
        equip_enhance_template.Add(weapon_enhance_template);
        equip_enhance_template.Add(armor_enhance_template);
        equip_enhance_template.Add(ornament_enhance_template);

        SoldierBaseAttributeTemplate tmp_base_template = ret.base_attribute;
        SoldierLevelupAttributeTemplate tmp_levelup_template = ret.levelup_attribute;

        // Bonuses apply to the level-up template values, not to ret's current fields, so
        // recomputing never stacks bonuses twice.
        int modify_hp = tmp_levelup_template.HP;
        int modify_ataack = tmp_levelup_template.Attack;
        int modify_defense = tmp_levelup_template.Defense;
        // Rates start from the base template because the level-up template supplies only HP,
        // attack and defense.
        int modify_rate_hit = tmp_base_template.rate_hit;
        int modify_rate_avoid = tmp_base_template.rate_avoid;
        int modify_rate_boom = tmp_base_template.rate_boom;

	    // Each stat gets a percentage sum and a flat sum; all start at 0, so with no equipment the
	    // final stats equal the template values.
	    int attack_per = 0;
	    int attack_value = 0;

	    int defense_per = 0;
		int defense_value = 0;

        int hp_per = 0;
        int hp_value = 0;

        int rate_hit_per = 0;
        int rate_hit_value = 0;

        int rate_avoid_per = 0;
        int rate_avoid_value = 0;
 
        int rate_boom_per = 0;
        int rate_boom_value = 0;

        // Empty slots are skipped, so only equipped items contribute.
        for (int i = 0; i < 3; ++i)
        {
            if (null == equip_enhance_template[i]) 
                continue;

            List<EquipEnhanceTemplate.EquipProperty> cur_eeps = new List<global::EquipEnhanceTemplate.EquipProperty>();
                
            // AddRange throws on a null collection, so every non-null enhance template needs a
            // listProperty.
            cur_eeps.AddRange(equip_enhance_template[i].listProperty);

            foreach (var item in cur_eeps)
            {
                // Property kinds outside these six are ignored, and so are value types that are
                // neither baifengbi nor gudingzhi.
                switch (item.equip_pro)
                {
                    case EQUIP_PROPERTY.PROPERTY_ATTACK:
                        // baifengbi values go into the percentage sum and gudingzhi values into
                        // the flat sum; several items with the same property add up.
                        if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        {
                            attack_per += item.PropertyValue;
                        }
                        else if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.gudingzhi)
                        {
                            attack_value += item.PropertyValue;
                        }
                        break;
                    case EQUIP_PROPERTY.PROPERTY_DEFENSE:
                        if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        { 
                            defense_per += item.PropertyValue;
                        }
                        else if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.gudingzhi)
                        {
                            defense_value += item.PropertyValue;
                        }
                        break;
                    case EQUIP_PROPERTY.PROPERTY_HP:
                        if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        {
                            hp_per += item.PropertyValue;
                        }
                        else if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.gudingzhi)
                        {
                            hp_value += item.PropertyValue;
                        }
                        break;
                    case EQUIP_PROPERTY.PROPERTY_HIT:
                        if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        {
                            rate_hit_per += item.PropertyValue;
                        }
                        else if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.gudingzhi)
                        {
                            rate_hit_value += item.PropertyValue;
                        }
                        break;
                    case EQUIP_PROPERTY.PROPERTY_DODGE:
                        if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        {
                            rate_avoid_per += item.PropertyValue;
                        }
                        else if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.gudingzhi)
                        {
                            rate_avoid_value += item.PropertyValue;
                        }
                        break;
                    case EQUIP_PROPERTY.PROPERTY_CRIT:
                        if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        {
                            rate_boom_per += item.PropertyValue;
                        }
                        else if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.gudingzhi)
                        {
                            rate_boom_value += item.PropertyValue;
                        }
                        break;
                }

            }
        }

        /// 取装备 计算属性
        //static equip
        if (ret != null)
        {
            // Percent is applied first, then the flat bonus, with integer division truncating,
            // e.g. attack 199, +10 percent, +5 flat: 199 * 110 / 100 = 218, plus 5 gives 223.
            ret.Attack = modify_ataack * (100 + attack_per) / 100 + attack_value;
            ret.Defense = modify_defense * (100 + defense_per) / 100 + defense_value;
            ret.HP = modify_hp * (100 + hp_per) / 100 + hp_value;
            // After equipment changes max HP, current HP is reset to the new maximum.
            ret.current_hp = ret.HP;
            // Rates add percentage and flat bonuses directly with no scaling, e.g. rate_hit 10
            // with 3 percent and 2 flat becomes 15.
            ret.rate_hit = modify_rate_hit + rate_hit_per + rate_hit_value;
            ret.rate_avoid = modify_rate_avoid + rate_avoid_per + rate_avoid_value;
            ret.rate_boom = modify_rate_boom + rate_boom_per + rate_boom_value;
        }

        // Class id and level stay 0 for an empty slot, and GetEquipValue returns 0 for those, so
        // missing equipment adds nothing to power.
        int weapon_class_id = 0;
        int weapon_level = 0;
        if (weapon_enhance_template != null)
        {
            weapon_class_id = weapon_enhance_template.equipClassID;
            weapon_level = weapon_enhance_template.equipLevel;
        }

        int armor_class_id = 0;
        int armor_level = 0;

        if (armor_enhance_template != null)
        {
            armor_class_id = armor_enhance_template.equipClassID;
            armor_level = armor_enhance_template.equipLevel;
        }
        
        int ornament_class_id = 0;
        int ornament_level = 0;

        if (ornament_enhance_template != null)
        {
            ornament_class_id = ornament_enhance_template.equipClassID;
            ornament_level = ornament_enhance_template.equipLevel;
        }

        // Power comes from the raw inputs in soldier_base_info and the equipment class and level,
        // not from the stats just computed, and is truncated to int.
        ret.Power = (int)GetPower(soldier_base_info.soldier_id, soldier_base_info.SoldierLevel,
            soldier_base_info.skill1_lv, soldier_base_info.skill2_lv,
            weapon_class_id, weapon_level, armor_class_id, armor_level,
            ornament_class_id, ornament_level);


        return ret;
    }
   
    /// <summary>
    /// Power for local data: each equipment uid above 0 is resolved through DataSaver, its class id
    /// taken as equip_id / 100 and its level from equip_level.
    /// </summary>
    public static float GetLocalSoldierPower(int solid, int sollv, int skilllv1, int skilllv2, 
        int wuid, int auid, int tuid)
    {

        // A missing soldier id or a level of 0 or less gives zero power without any lookup.
        if (solid <= 0 || sollv <= 0)
            return 0;
        int wid = 0;
        // Default level 1 for an empty slot does not matter because the id stays 0 and
        // GetEquipValue returns 0.
        int wlv = 1;
        if (wuid > 0)
        {
            UserEquipmentInfo wInfo = DataSaver.GetEquipInfo(wuid);
            // Integer division drops the last two digits, e.g. equip_id 10305 gives class id 103.
            wid = wInfo.equip_id / 100;
            wlv = wInfo.equip_level;
        }
        int aid = 0;
        int alv = 1;
        if (auid > 0)
        {
            UserEquipmentInfo aInfo = DataSaver.GetEquipInfo(auid);
            aid = aInfo.equip_id / 100;
            alv = aInfo.equip_level;
        }
        int tid = 0;
        int tlv = 1;
        if (tuid > 0)
        {
            UserEquipmentInfo tInfo = DataSaver.GetEquipInfo(tuid);
            tid = tInfo.equip_id / 100;
            tlv = tInfo.equip_level;
        }

        // Takes the same path as the other callers, so one formula serves local, other-player and
        // offline soldiers.
        return GetPower(solid, sollv, skilllv1, skilllv2, wid, wlv, aid, alv, tid, tlv);
    }

	// wid 1xxxx武器
	// aid 2xxxx衣服
	// tid 3xxxx首饰
	public static float GetPower(int solid, int sollv, int skilllv1, int skilllv2,
									int wid, int wlv, int aid, int alv, int tid, int tlv)
	{
		// Invalid soldier id or level gives 0 before any configuration lookup.
		if (solid <= 0 || sollv <= 0) return 0;

		SoldierBaseAttributeTemplate ba = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(solid);
		if (ba == null) return 0;

		// Any soldier whose IsExpCard is 1 or more has a fixed power of 1 and skips the rest of
		// the formula.
		if ((int)ba.IsExpCard >= 1)
		{
			return 1;
		}

		// skill
		float powSkill1 = GetSkillValue(ba.skill_id_1, skilllv1, ba);
		// Each skill, equipment slot and the base each give one term; the terms are summed and the
		// sum is raised to SqrtBasePowerScale.
		float powSkill2 = GetSkillValue(ba.skill_id_2, skilllv2, ba);
		
		// equip
		float powWeapon = GetEquipValue(wid, wlv);
		// Equipment terms use equipment class ids, so callers must pass ids already divided by
		// 100.
		float powArmor = GetEquipValue(aid, alv);
		float powTool = GetEquipValue(tid, tlv);



		// base
		switch ((int)ba.star_rank)
		{
            // Higher star_rank raises the effective level before scaling: rank 2 adds 5, 3 adds
            // 15, 4 adds 35, 5 and 6 add 55, and any other rank leaves it unchanged.
            case 1:
                break;
            case 2:
                sollv += 5;
                break;
		    case 3:
			    sollv += 15;
	    		break;
            case 4:
                sollv += 35;
                break;
            case 5:
                sollv += 55;
                break;
            case 6:
                sollv += 55;
                break;

		}

		// star_rank and star_count are used as array indices, so they must lie within the bounds
		// of GlobalDef.QualityScale and GlobalDef.StarScale.
		float powBase = GlobalDef.SoldierBasePower*sollv*GlobalDef.QualityScale[(int)ba.star_rank]*
                        GlobalDef.StarScale[ba.star_count];

        // The base term gets the same ExpBasePowerScale exponent as the skill and equipment terms
        // before they are summed.
        powBase = Mathf.Pow(powBase, GlobalDef.ExpBasePowerScale);

		float powTotal = powSkill1 + powSkill2 + powWeapon + powArmor + powTool + powBase;

        // The second exponent applies to the whole sum, so the terms do not add up linearly in the
        // result.
        powTotal = Mathf.Pow(powTotal, GlobalDef.SqrtBasePowerScale);

        return powTotal;
	}

	/// <summary>
	/// Skill term: SoldierSkillBasePower times skill level, scaled by the soldier's star_rank
	/// quality factor, then raised to ExpBasePowerScale.
	/// </summary>
	private static float GetSkillValue(int skillId, int skilllv, SoldierBaseAttributeTemplate ba)
	{
        // A missing skill, an unlearned level or a null template gives 0, so that skill adds
        // nothing.
        if(skillId <= 0 || skilllv <= 0 || ba == null)
			return 0;

        // Unlike the base term, the skill level gets no star_rank bonus added before scaling.
        float ret = GlobalDef.SoldierSkillBasePower * (skilllv);
        ret *= GlobalDef.QualityScale[(int)ba.star_rank];
        ret = Mathf.Pow(ret, GlobalDef.ExpBasePowerScale);
        return ret;

	}

	/// <summary>
	/// Equipment term: level is raised by the item's quality, multiplied by EquipBasePower and the
	/// quality factor, then raised to ExpBasePowerScale.
	/// </summary>
	private static float GetEquipValue(int eId, int lv)
	{
		// An empty slot or level 0 returns 0 before any configuration lookup.
		if(eId <= 0 || lv <= 0) return 0;
		
		// Lookup is by class id; an unknown id is logged and contributes 0 instead of failing.
		EquipTemplate et = GameConf.Instance.GetEquipTemplateByEquipClassID(eId);
        if (et == null)
        {
            HLog.LogError("[CTX]--------- GetEquipValue  equip is null  id: " + eId);
            return 0;
        }
		
		// Same level bonuses as the soldier's star_rank, but there is no case for quality 6, so it
		// gets no bonus; equipQuality also indexes GlobalDef.QualityScale and must be within its
		// bounds.
		switch((int)et.equipQuality)
		{
            case 1:
                break;
            case 2:
                lv += 5;
                break ;
		    case 3:
			    lv += 15;
	    		break ;
            case 4:
                lv += 35;
                break;
            case 5:
                lv += 55;
                break;
		}

		// Worked example: quality 3 at level 5 becomes level 20, so the value before scaling is
		// EquipBasePower * 20 * QualityScale[3].
		float ret = GlobalDef.EquipBasePower*lv;
        ret *= GlobalDef.QualityScale[(int)et.equipQuality];
        ret = Mathf.Pow(ret, GlobalDef.ExpBasePowerScale);

        return ret;

	}
    /// <summary>
    /// Final stats for another player's soldier, with equipment ids taken from event entries whose
    /// pos matches the soldier's weapon, armor or ornament position.
    /// </summary>
    public static SoldierAttribute ComputeSoldierFinalAttributeForPVPOtherPlayers(SoldierBaseInfo soldier_base_info, List<NetEventPlayerEquip> equipIDs)
    {
        /// original attr
        SoldierAttribute ret = GetBaseAttribute(soldier_base_info);

        if (null == ret)
        {
            /// 有些配置有问题，取不出来，暂时在外面校验，空兵不会出现在那就不会走到这了
            return null;
        }

        // Stays 0 when no entry matches, which marks the slot as empty.
        int weapon_equip_id = 0; 
        int armor_equip_id = 0; 
        int ornament_equip_id = 0;


        // All entries are scanned without stopping, so a later entry with the same pos replaces an
        // earlier one.
        for (int i = 0; i < equipIDs.Count; i++)
        {
            if (equipIDs[i].pos == soldier_base_info.weaponuId)
            {
                weapon_equip_id = equipIDs[i].equipID;
            }
            if (equipIDs[i].pos == soldier_base_info.armoruId)
            {
                armor_equip_id = equipIDs[i].equipID;
            }
            if (equipIDs[i].pos == soldier_base_info.ornamentuId)
            {
                ornament_equip_id = equipIDs[i].equipID;
            }
        }

        // From here the bonus steps are the same as in ComputeSoldierFinalAttribute; only the
        // source of the ids differs.
        EquipEnhanceTemplate weapon_enhance_template = weapon_equip_id > 0 ? GameConf.Instance.GetEquipEnhanceTemplateByEquipID(weapon_equip_id) : null;
        EquipEnhanceTemplate armor_enhance_template = armor_equip_id > 0 ? GameConf.Instance.GetEquipEnhanceTemplateByEquipID(armor_equip_id) : null;
        EquipEnhanceTemplate ornament_enhance_template = ornament_equip_id > 0 ? GameConf.Instance.GetEquipEnhanceTemplateByEquipID(ornament_equip_id) : null;

        List<EquipEnhanceTemplate> equip_enhance_template = new List<EquipEnhanceTemplate>();
        equip_enhance_template.Add(weapon_enhance_template);
        equip_enhance_template.Add(armor_enhance_template);
        equip_enhance_template.Add(ornament_enhance_template);

        SoldierBaseAttributeTemplate tmp_base_template = ret.base_attribute;
        SoldierLevelupAttributeTemplate tmp_levelup_template = ret.levelup_attribute;

        // Bonuses again start from the level-up and base template values, so repeated calls give
        // the same stats.
        int modify_hp = tmp_levelup_template.HP;
        int modify_ataack = tmp_levelup_template.Attack;
        int modify_defense = tmp_levelup_template.Defense;
        int modify_rate_hit = tmp_base_template.rate_hit;
        int modify_rate_avoid = tmp_base_template.rate_avoid;
        int modify_rate_boom = tmp_base_template.rate_boom;

        int attack_per = 0;
        int attack_value = 0;

        int defense_per = 0;
        int defense_value = 0;

        int hp_per = 0;
        int hp_value = 0;

        int rate_hit_per = 0;
        int rate_hit_value = 0;

        int rate_avoid_per = 0;
        int rate_avoid_value = 0;

        int rate_boom_per = 0;
        int rate_boom_value = 0;

        // Same accumulation as the local variant: null slots skipped, percentage and flat values
        // summed per property.
        for (int i = 0; i < 3; ++i)
        {
            if (null == equip_enhance_template[i])
                continue;

            List<EquipEnhanceTemplate.EquipProperty> cur_eeps = new List<global::EquipEnhanceTemplate.EquipProperty>();

            cur_eeps.AddRange(equip_enhance_template[i].listProperty);

            foreach (var item in cur_eeps)
            {
                switch (item.equip_pro)
                {
                    case EQUIP_PROPERTY.PROPERTY_ATTACK:
                        if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        {
                            attack_per += item.PropertyValue;
                        }
                        else if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.gudingzhi)
                        {
                            attack_value += item.PropertyValue;
                        }
                        break;
                    case EQUIP_PROPERTY.PROPERTY_DEFENSE:
                        if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        {
                            defense_per += item.PropertyValue;
                        }
                        else if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.gudingzhi)
                        {
                            defense_value += item.PropertyValue;
                        }
                        break;
                    case EQUIP_PROPERTY.PROPERTY_HP:
                        if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        {
                            hp_per += item.PropertyValue;
                        }
                        else if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.gudingzhi)
                        {
                            hp_value += item.PropertyValue;
                        }
                        break;
                    case EQUIP_PROPERTY.PROPERTY_HIT:
                        if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        {
                            rate_hit_per += item.PropertyValue;
                        }
                        else if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.gudingzhi)
                        {
                            rate_hit_value += item.PropertyValue;
                        }
                        break;
                    case EQUIP_PROPERTY.PROPERTY_DODGE:
                        if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        {
                            rate_avoid_per += item.PropertyValue;
                        }
                        else if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.gudingzhi)
                        {
                            rate_avoid_value += item.PropertyValue;
                        }
                        break;
                    case EQUIP_PROPERTY.PROPERTY_CRIT:
                        if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        {
                            rate_boom_per += item.PropertyValue;
                        }
                        else if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.gudingzhi)
                        {
                            rate_boom_value += item.PropertyValue;
                        }
                        break;
                }

            }
        }

        /// 取装备 计算属性
        //static equip
        if (ret != null)
        {
            // Same truncating percent-then-flat formula, and current_hp is reset to the new
            // maximum.
            ret.Attack = modify_ataack * (100 + attack_per) / 100 + attack_value;
            ret.Defense = modify_defense * (100 + defense_per) / 100 + defense_value;
            ret.HP = modify_hp * (100 + hp_per) / 100 + hp_value;
            ret.current_hp = ret.HP;
            ret.rate_hit = modify_rate_hit + rate_hit_per + rate_hit_value;
            ret.rate_avoid = modify_rate_avoid + rate_avoid_per + rate_avoid_value;
            ret.rate_boom = modify_rate_boom + rate_boom_per + rate_boom_value;
        }

        // Equipment ids are split in place: id / 100 is the class id and id % 100 the level, e.g.
        // 10305 gives class 103, level 5; an empty slot gives 0 and 0.
        ret.Power = (int)GetPower(soldier_base_info.soldier_id, soldier_base_info.SoldierLevel,
            soldier_base_info.skill1_lv, soldier_base_info.skill2_lv,
            weapon_equip_id / 100, weapon_equip_id % 100,
            armor_equip_id / 100, armor_equip_id % 100,
            ornament_equip_id / 100, ornament_equip_id % 100);


        return ret;
    }



    /// <summary>
    /// Final stats for an offline opponent's soldier, with equipment ids given by list position
    /// instead of by equipment position.
    /// </summary>
    public static SoldierAttribute ComputeSoldierFinalAttributeForPVPOffinePlayers(SoldierBaseInfo soldier_base_info, List<int> equipIDs)
    {
        /// original attr
        SoldierAttribute ret = GetBaseAttribute(soldier_base_info);

        if (null == ret)
        {
            // Unlike the other two variants, a missing template is logged here with the soldier id
            // and level before null is returned.
            HLog.LogError(string.Format("Error other Soldier,id:{0},lv :{1}", soldier_base_info.soldier_id, soldier_base_info.SoldierLevel));
            /// 有些配置有问题，取不出来，暂时在外面校验，空兵不会出现在那就不会走到这了
            return null;
        }

        // Index 0 is the weapon, 1 the armor and 2 the ornament; a shorter list leaves the
        // remaining slots at 0, so an empty list means no equipment.
        int weapon_equip_id = equipIDs.Count > 0 ? equipIDs[0] : 0;
        int armor_equip_id = equipIDs.Count > 1 ? equipIDs[1] : 0;
        int ornament_equip_id = equipIDs.Count > 2 ? equipIDs[2] : 0;


        // Each id above 0 is resolved to an enhance template; the bonus steps that follow match
        // the other two variants.
        EquipEnhanceTemplate weapon_enhance_template = weapon_equip_id > 0 ? GameConf.Instance.GetEquipEnhanceTemplateByEquipID(weapon_equip_id) : null;
        EquipEnhanceTemplate armor_enhance_template = armor_equip_id > 0 ? GameConf.Instance.GetEquipEnhanceTemplateByEquipID(armor_equip_id) : null;
        EquipEnhanceTemplate ornament_enhance_template = ornament_equip_id > 0 ? GameConf.Instance.GetEquipEnhanceTemplateByEquipID(ornament_equip_id) : null;
       
        List<EquipEnhanceTemplate> equip_enhance_template = new List<EquipEnhanceTemplate>();
        equip_enhance_template.Add(weapon_enhance_template);
        equip_enhance_template.Add(armor_enhance_template);
        equip_enhance_template.Add(ornament_enhance_template);

        SoldierBaseAttributeTemplate tmp_base_template = ret.base_attribute;
        SoldierLevelupAttributeTemplate tmp_levelup_template = ret.levelup_attribute;

        int modify_hp = tmp_levelup_template.HP;
        int modify_ataack = tmp_levelup_template.Attack;
        int modify_defense = tmp_levelup_template.Defense;
        int modify_rate_hit = tmp_base_template.rate_hit;
        int modify_rate_avoid = tmp_base_template.rate_avoid;
        int modify_rate_boom = tmp_base_template.rate_boom;

        int attack_per = 0;
        int attack_value = 0;

        int defense_per = 0;
        int defense_value = 0;

        int hp_per = 0;
        int hp_value = 0;

        int rate_hit_per = 0;
        int rate_hit_value = 0;

        int rate_avoid_per = 0;
        int rate_avoid_value = 0;

        int rate_boom_per = 0;
        int rate_boom_value = 0;

        for (int i = 0; i < 3; ++i)
        {
            if (null == equip_enhance_template[i])
                continue;

            List<EquipEnhanceTemplate.EquipProperty> cur_eeps = new List<global::EquipEnhanceTemplate.EquipProperty>();

            cur_eeps.AddRange(equip_enhance_template[i].listProperty);

            foreach (var item in cur_eeps)
            {
                switch (item.equip_pro)
                {
                    case EQUIP_PROPERTY.PROPERTY_ATTACK:
                        if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        {
                            attack_per += item.PropertyValue;
                        }
                        else if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.gudingzhi)
                        {
                            attack_value += item.PropertyValue;
                        }
                        break;
                    case EQUIP_PROPERTY.PROPERTY_DEFENSE:
                        if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        {
                            defense_per += item.PropertyValue;
                        }
                        else if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.gudingzhi)
                        {
                            defense_value += item.PropertyValue;
                        }
                        break;
                    case EQUIP_PROPERTY.PROPERTY_HP:
                        if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        {
                            hp_per += item.PropertyValue;
                        }
                        else if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.gudingzhi)
                        {
                            hp_value += item.PropertyValue;
                        }
                        break;
                    case EQUIP_PROPERTY.PROPERTY_HIT:
                        if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        {
                            rate_hit_per += item.PropertyValue;
                        }
                        else if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.gudingzhi)
                        {
                            rate_hit_value += item.PropertyValue;
                        }
                        break;
                    case EQUIP_PROPERTY.PROPERTY_DODGE:
                        if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        {
                            rate_avoid_per += item.PropertyValue;
                        }
                        else if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.gudingzhi)
                        {
                            rate_avoid_value += item.PropertyValue;
                        }
                        break;
                    case EQUIP_PROPERTY.PROPERTY_CRIT:
                        if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                        {
                            rate_boom_per += item.PropertyValue;
                        }
                        else if (item.equip_pro_value_type == EQUIP_PROPERTY_TYPE.gudingzhi)
                        {
                            rate_boom_value += item.PropertyValue;
                        }
                        break;
                }

            }
        }

        /// 取装备 计算属性
        //static equip
        if (ret != null)
        {
            // Same truncating percent-then-flat formula as the other variants, with current_hp set
            // to the new HP.
            ret.Attack = modify_ataack * (100 + attack_per) / 100 + attack_value;
            ret.Defense = modify_defense * (100 + defense_per) / 100 + defense_value;
            ret.HP = modify_hp * (100 + hp_per) / 100 + hp_value;
            ret.current_hp = ret.HP;
            ret.rate_hit = modify_rate_hit + rate_hit_per + rate_hit_value;
            ret.rate_avoid = modify_rate_avoid + rate_avoid_per + rate_avoid_value;
            ret.rate_boom = modify_rate_boom + rate_boom_per + rate_boom_value;
        }

        // Same id split as the other-player variant: class id from id / 100, level from id % 100.
        ret.Power = (int)GetPower(soldier_base_info.soldier_id, soldier_base_info.SoldierLevel,
            soldier_base_info.skill1_lv, soldier_base_info.skill2_lv,
            weapon_equip_id / 100, weapon_equip_id % 100,
            armor_equip_id / 100, armor_equip_id % 100,
            ornament_equip_id / 100, ornament_equip_id % 100);


        return ret;
    }
}

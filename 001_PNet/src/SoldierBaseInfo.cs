public struct SoldierBaseInfo
{
    public int user_soldier_id;     //玩家军团ID
    public int soldier_id;          //玩家军团相应军团类型ID
    public short soldier_level;     //等级
    public int skill1_lv;           //技能1等级
    public int skill2_lv;           //技能2等级
    public int soldier_stone_1;     //镶嵌宝石ID
    public int soldier_stone_2;
    public int soldier_stone_3;
    public int soldier_stone_4;
    public int Exp;                 //当前经验
    public SOLDIER_STATE soldier_state;		//当前状态
    public int train_position; //0表示不在培养位上
    public byte soldier_flag; //bit0表示本赛季上阵，bit1表示战队已签入
	public int weaponuId;
	public int armoruId;
	public int ornamentuId;

	/// <summary>
	/// The level is stored twice, once plain and once XOR-masked; a mismatch means the plain field
	/// was changed directly, and the masked copy wins. A masked copy of 0 was never written (a
	/// default struct), so the plain field stands.
	/// </summary>
	public short SoldierLevel
	{
		get{
				// The constant does not fit in a short, so only its low 16 bits affect the masked
				// value.
				if (encryptSoldierLevel == 0 || soldier_level.Equals((short)(encryptSoldierLevel ^ 140313))){
				return soldier_level;
			}
			else{
				HLog.LogError("encrypt data soldier level in baseinfo is error!");
				return (short)(encryptSoldierLevel ^ 140313);
			}
		}

		set 
		{
			soldier_level = value;
			// Writing through this setter keeps both copies in step; assigning soldier_level
			// directly afterwards leaves them out of step and triggers the error log.
			encryptSoldierLevel = (short)(value ^ 140313);
		}
	}


	short encryptSoldierLevel ;


	/// <summary>
	/// Copies every field, routing the level through SoldierLevel so the masked copy is rebuilt; it
	/// reads sb.soldier_level, not sb.SoldierLevel, so the source's check is skipped.
	/// </summary>
	public void SetValue(SoldierBaseInfo sb)
	{
		this.user_soldier_id=sb.user_soldier_id;
		this.soldier_id=sb.soldier_id;
		this.SoldierLevel=sb.soldier_level;
		this.skill1_lv=sb.skill1_lv;
		this.skill2_lv=sb.skill2_lv;
		this.soldier_stone_1=sb.soldier_stone_1;
		this.soldier_stone_2=sb.soldier_stone_2;
		this.soldier_stone_3=sb.soldier_stone_3;
		this.soldier_stone_4=sb.soldier_stone_4;
		this.Exp=sb.Exp;
		this.soldier_state=sb.soldier_state;
		this.train_position=sb.train_position;
		this.soldier_flag=sb.soldier_flag;
		this.weaponuId=sb.weaponuId;
		this.armoruId=sb.armoruId;
		this.ornamentuId=sb.ornamentuId;
	}
}

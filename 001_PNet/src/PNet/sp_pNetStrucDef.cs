/*
 * Plain data shapes in the PNet namespace, several with small helpers. BattleConf compares its
 * configuration fields and returns its numbered slots as arrays. ShopShootID compares on three of
 * its four values. PlayerMagic holds magic figures and counts its own cooldown down through a
 * coroutine. quest_info keeps three int lists both as arrays and as comma-separated strings and
 * converts either form into the other, while the remaining types just hold fields set by
 * constructors.
 */
using System.Collections;
using System.Collections.Generic;


namespace PNet
{
    /// <summary>
    /// Numbered fields come in fixed groups of five or three, which the array helpers below return
    /// in slot order.
    /// </summary>
    public struct BattleConf
    {
        public int conf_id;							//战斗配置ID，注意：是该服务器上整个服务器群组里的唯一统一ID
        public string conf_name;								//战斗配置自定义名称
        public int user_soldier_id_1;				//上阵军团1的军团ID
        public int user_soldier_id_2;
        public int user_soldier_id_3;
        public int user_soldier_id_4;
        public int user_soldier_id_5;

        public int jineng1;
        public int jineng2;
        public int jineng3;

        public int item1;
        public int item2;
        public int item3;
        public int dangci1;
        public int dangci2;
        public int dangci3;
        public int dangci4;
        public int dangci5;

        public int soldierID1;
        public int soldierID2;
        public int soldierID3;
        public int soldierID4;
        public int soldierID5;
        /// <summary>
        /// Equality covers conf_id, conf_name and the soldier, jineng, item and dangci slots but
        /// not soldierID1-5, so two configs that differ only there compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Unboxing throws InvalidCastException for any other type and NullReferenceException
            // for null, instead of returning false.
            BattleConf bcObj = (BattleConf)obj;


            if ((conf_id != bcObj.conf_id)
                || conf_name != bcObj.conf_name
                || user_soldier_id_1 != bcObj.user_soldier_id_1
                || user_soldier_id_2 != bcObj.user_soldier_id_2
                || user_soldier_id_3 != bcObj.user_soldier_id_3
                || user_soldier_id_4 != bcObj.user_soldier_id_4
                || user_soldier_id_5 != bcObj.user_soldier_id_5
                || jineng1 != bcObj.jineng1
                || jineng2 != bcObj.jineng2
                || jineng3 != bcObj.jineng3
                || item1 != bcObj.item1
                || item2 != bcObj.item2
                || item3 != bcObj.item3
                || dangci1 != bcObj.dangci1
                || dangci2 != bcObj.dangci2
                || dangci3 != bcObj.dangci3
                || dangci4 != bcObj.dangci4
                || dangci5 != bcObj.dangci5
                )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hashes the name alone, which agrees with Equals since equal configs share a name; a
        /// default struct has a null name, so this throws for it.
        /// </summary>
        public override int GetHashCode()
        {
            return conf_name.GetHashCode();
        }

        /// <summary>
        /// Each call builds a new array, so changing it leaves the struct as it was; index 0 holds
        /// slot 1.
        /// </summary>
        public int[] SoldierIds()
        {
            int[] ids = new int[5];
            ids[0] = user_soldier_id_1;
            ids[1] = user_soldier_id_2;
            ids[2] = user_soldier_id_3;
            ids[3] = user_soldier_id_4;
            ids[4] = user_soldier_id_5;
            return ids;
        }

        public int[] JinengIds()
        {
            int[] ids = new int[3];
            ids[0] = jineng1;
            ids[1] = jineng2;
            ids[2] = jineng3;
            return ids;
        }

        public int[] ItemIds()
        {
            int[] ids = new int[3];
            ids[0] = item1;
            ids[1] = item2;
            ids[2] = item3;
            return ids;
        }
        
        public int[] Dangcis()
        {
            int[] ids = new int[5];
            ids[0] = dangci1;
            ids[1] = dangci2;
            ids[2] = dangci3;
            ids[3] = dangci4;
            ids[4] = dangci5;
            return ids;
        }

    }

    public struct material_info
    {
        public int item_postion;	//合并目的：-1，合并材料：材料所在装备栏位置
        public int item_id;			//消耗品ID
        public int item_count;			//消耗品数量
        public material_info( int postion, int id, int count )
        {
            this.item_postion = postion;
            this.item_id = id;
            this.item_count = count;
        }
    }



    // 战队信息
    public class TeamInfo
    {
        public bool bHasTeam;                   // 是否存在战队
        public int nTeamID;                      // 战队ID
        public int nPlayerNum;                    // 总共战队人数
        public List<TeamMateInfo> TeamMates;    // 战队成员

        /// <summary>
        /// Only bHasTeam is set; TeamMates stays null and the numbers stay 0 until assigned, so
        /// check TeamMates before iterating.
        /// </summary>
        public TeamInfo()
        {
            bHasTeam = false;
        }
    }


    public struct RankInfo
    {
        public object[] data;

        /// <summary>
        /// Every slot starts null; a default RankInfo made without this constructor has data itself
        /// null.
        /// </summary>
        public RankInfo(int size)
        {
            data = new object[size];
        }
    }

    public class ShopShootID
    {
        int m_AreaId;
        int m_ShopTypeId;
        int m_CreditTypeId;
        /// <summary>
        /// Not set by the constructor, so it starts at 0, and Equals ignores it.
        /// </summary>
        int m_ItemCount;
        public ShopShootID(int areaId, int shopTypeId, int creditTypeId)
        {
            m_AreaId = areaId;
            m_ShopTypeId = shopTypeId;
            m_CreditTypeId = creditTypeId;
        }
        public int AreaId
        {
            get
            {
                return m_AreaId;
            }
            set
            {
                this.m_AreaId = value;
            }
        }
        public int ShopTypeId
        {
            get
            {
                return m_ShopTypeId;
            }
            set
            {
                this.m_ShopTypeId = value;
            }
        }
        public int CreditTypeId
        {
            get
            {
                return m_CreditTypeId;
            }
            set
            {
                this.m_CreditTypeId = value;
            }
        }
        public int ItemCount
        {
            get
            {
                return m_ItemCount;
            }
            set
            {
                this.m_ItemCount = value;
            }
        }
        /// <summary>
        /// Entries with equal area, shop type and credit type are equal whatever their ItemCount; a
        /// null or non-ShopShootID argument gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            ShopShootID shop = obj as ShopShootID;
            if (shop == null)
                return false;
            return this.m_AreaId == shop.m_AreaId &&
                this.m_CreditTypeId == shop.m_CreditTypeId &&
                this.m_ShopTypeId == shop.m_ShopTypeId;
        }
    }


    public class PlayerMagic
    {
        int m_nCurMagicPoint = 0;
        int m_nCurTrainingTime = 0;
        int m_nAlreadyBuyTime = 0;
        float m_fCurCDTime = 0;
        /// <summary>
        /// True from the start of a DelCurCDTime run until that run ends, so at most one countdown
        /// runs per object.
        /// </summary>
        bool m_bCDRunning = false;
        /// <summary>
        /// Becomes true on the first write through any of the four setters below, even when the
        /// value written is 0, and nothing here sets it back to false.
        /// </summary>
        bool m_bAlreadyGetMagicPoint = false;

        bool m_bUsePos = false;
        /// <summary>
        /// Stays -1 until ItemPos is set.
        /// </summary>
        int m_nItemPos = -1;
        List<PlayerMagicInfo> m_Magics = new List<PlayerMagicInfo>();

        public bool AlreadyGetMagicPoint
        {
            get { return m_bAlreadyGetMagicPoint; }
        }

        public int CurMagicPoint
        {
            set { m_nCurMagicPoint = value; m_bAlreadyGetMagicPoint = true; }
            get { return m_nCurMagicPoint; }
        }

        public int CurTrainingTime
        {
            set { m_nCurTrainingTime = value; m_bAlreadyGetMagicPoint = true; }
            get { return m_nCurTrainingTime; }
        }

        public int AlreadyBuyTime
        {
            set { m_nAlreadyBuyTime = value; m_bAlreadyGetMagicPoint = true; }
            get { return m_nAlreadyBuyTime; }
        }

        /// <summary>
        /// A positive assignment starts a countdown coroutine unless one is already running, in
        /// which case that coroutine keeps counting down the new value.
        /// </summary>
        public float CurCDTime
        {
            set
            {
                m_fCurCDTime = value;
                m_bAlreadyGetMagicPoint = true;
                if (m_fCurCDTime > 0 && !m_bCDRunning)
                {
                    m_bCDRunning = true;
                    // The routine is handed to GlobalDef.pNetInstance, and nothing here stops it;
                    // it ends only when its loop sees a value of 0 or less.
                    GlobalDef.pNetInstance.StartCoroutine(DelCurCDTime());
                }
            }
            get { return m_fCurCDTime; }
        }

        public int ItemPos
        {
            set { m_nItemPos = value; }
            get { return m_nItemPos; }
        }

        /// <summary>
        /// Subtracts 1 after each one-second yield: from 2.5 the value goes to 1.5, 0.5, then -0.5,
        /// which ends the loop. Writing 0 through the setter ends it at the next check.
        /// </summary>
        IEnumerator DelCurCDTime()
        {
            while (m_fCurCDTime > 0)
            {
                yield return new pDelaySeconds(1);
                --m_fCurCDTime;
            }
            // Clamps the negative remainder left by a fractional start back to 0 and clears the
            // flag so a later positive write can start a new countdown.
            m_fCurCDTime = 0;
            m_bCDRunning = false;
        }


        /// <summary>
        /// Replaces only the first entry whose magic_id equals old_id; with no match the list stays
        /// as it was and new_info is not added.
        /// </summary>
        public void SetNewMagic(int old_id, PlayerMagicInfo new_info)
        {
            for (int i = 0; i < m_Magics.Count; i++)
            {
                if (m_Magics[i].magic_id == old_id)
                {
                    m_Magics[i] = new_info;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns a snapshot array; GetMagicInfoList below hands out the live list, whose changes
        /// show up in later snapshots.
        /// </summary>
        public PlayerMagicInfo[] GetMagic()
        {
            return m_Magics.ToArray();
        }

        public List<PlayerMagicInfo> GetMagicInfoList()
        {
            return m_Magics;
        }
    }

	#region 战队任务
    public class quest_info
    {
        public int quest_id;
        public int[] quest_complete_type = new int[] { };
        public int[] quest_complete_objID = new int[] { };
        public int[] quest_complete_value = new int[] { };
        public string str_quest_complete_type = string.Empty;
        public string str_quest_complete_objID = string.Empty;
        public string str_quest_complete_value = string.Empty;
        public byte quest_state;

        /// <summary>
        /// Resets to the same values the field initializers give: id 0, empty arrays, empty strings
        /// and state 0.
        /// </summary>
        public quest_info()
        {
            quest_id = 0;
            quest_complete_type = new int[] { };
            quest_complete_objID = new int[] { };
            quest_complete_value = new int[] { };
            str_quest_complete_type = string.Empty;
            str_quest_complete_objID = string.Empty;
            str_quest_complete_value = string.Empty;
            quest_state = 0;
        }

        /// <summary>
        /// Copies each array element by element so the new object shares no array with info;
        /// strings are shared because they can't be modified. Throws if info or any of its arrays
        /// is null.
        /// </summary>
        public quest_info(quest_info info)
        {
            this.quest_id = info.quest_id;
            if (info.quest_complete_type.Length > 0)
                this.quest_complete_type = new int[info.quest_complete_type.Length];
            else
                this.quest_complete_type = new int[] { };
            if (info.quest_complete_objID.Length > 0)
                this.quest_complete_objID = new int[info.quest_complete_objID.Length];
            else
                this.quest_complete_objID = new int[] { };
            if (info.quest_complete_value.Length > 0)
                this.quest_complete_value = new int[info.quest_complete_value.Length];
            else
                this.quest_complete_value = new int[] { };
            for (int i = 0; i < info.quest_complete_type.Length; i++)
            {
                this.quest_complete_type[i] = info.quest_complete_type[i];
            }
            for (int i = 0; i < info.quest_complete_objID.Length; i++)
            {
                this.quest_complete_objID[i] = info.quest_complete_objID[i];
            }
            for (int i = 0; i < info.quest_complete_value.Length; i++)
            {
                this.quest_complete_value[i] = info.quest_complete_value[i];
            }
            this.str_quest_complete_type = info.str_quest_complete_type;
            this.str_quest_complete_objID = info.str_quest_complete_objID;
            this.str_quest_complete_value = info.str_quest_complete_value;
            this.quest_state = info.quest_state;
        }

        /// <summary>
        /// Rebuilds the three arrays from their strings and writes the trimmed strings back. Each
        /// string is split on commas and every piece trimmed; empty or non-numeric pieces are
        /// dropped, so " 4, 7,,x, 9 " gives [4, 7, 9]. Because pieces are dropped per list, the
        /// three arrays can end up with different lengths.
        /// </summary>
        public void GetArrayFromString()
        {
            // Reset first so a blank string leaves an empty array rather than the previous
            // contents.
            this.quest_complete_type = new int[0];
            this.quest_complete_objID = new int[0];
            this.quest_complete_value = new int[0];
            NetLog.Log("----type = " + str_quest_complete_type + " value = " + str_quest_complete_value);
            // Trim throws NullReferenceException if a string field was set to null.
            this.str_quest_complete_type = this.str_quest_complete_type.Trim();
            if (this.str_quest_complete_type.Length > 0)
            {
                List<int> typeList = new List<int>();
                string[] strType = this.str_quest_complete_type.Split(',');
                for (int i = 0; i < strType.Length; i++)
                {
                    strType[i] = strType[i].Trim();
                    if (strType[i].Length > 0)
                    {
                        int index = 0;
                        if (int.TryParse(strType[i], out index))
                        {
                            typeList.Add(index);
                        }
                    }
                }
                this.quest_complete_type = typeList.ToArray();
            }
            this.str_quest_complete_objID = this.str_quest_complete_objID.Trim();
            if (this.str_quest_complete_objID.Length > 0)
            {
                List<int> objIDList = new List<int>();
                string[] strObjID = this.str_quest_complete_objID.Split(',');
                for (int i = 0; i < strObjID.Length; i++)
                {
                    strObjID[i] = strObjID[i].Trim();
                    if (strObjID[i].Length > 0)
                    {
                        int index = 0;
                        if (int.TryParse(strObjID[i], out index))
                        {
                            objIDList.Add(index);
                        }
                    }
                }
                this.quest_complete_objID = objIDList.ToArray();
            }
            this.str_quest_complete_value = this.str_quest_complete_value.Trim();
            if (this.str_quest_complete_value.Length > 0)
            {
                List<int> valueList = new List<int>();
                string[] strValue = this.str_quest_complete_value.Split(',');
                for (int i = 0; i < strValue.Length; i++)
                {
                    strValue[i] = strValue[i].Trim();
                    if (strValue[i].Length > 0)
                    {
                        int index = 0;
                        if (int.TryParse(strValue[i], out index))
                        {
                            valueList.Add(index);
                        }
                    }
                }
                this.quest_complete_value = valueList.ToArray();
            }
            NetLog.Log("---typelength = " + this.quest_complete_type.Length + " valuelength = " + quest_complete_value.Length);
        }

        /// <summary>
        /// Joins each array with commas and no spaces: [4, 7, 9] gives "4,7,9" and an empty array
        /// gives an empty string. Passing the result back through GetArrayFromString yields the
        /// same arrays.
        /// </summary>
        public void GetStringFromArray()
        {
            string str = string.Empty;
            for (int i = 0; i < this.quest_complete_type.Length; i++)
            {
                if (i == 0)
                    str += this.quest_complete_type[i].ToString();
                else
                    str = str + "," + this.quest_complete_type[i].ToString();
            }
            this.str_quest_complete_type = str;
            str = string.Empty;
            for (int i = 0; i < this.quest_complete_objID.Length; i++)
            {
                if (i == 0)
                    str += this.quest_complete_objID[i].ToString();
                else
                    str = str + "," + this.quest_complete_objID[i].ToString();
            }
            this.str_quest_complete_objID = str;
            str = string.Empty;
            for (int i = 0; i < this.quest_complete_value.Length; i++)
            {
                if (i == 0)
                    str += this.quest_complete_value[i].ToString();
                else
                    str = str + "," + this.quest_complete_value[i].ToString();
            }
            this.str_quest_complete_value = str;
        }
    }

    public struct quest_reward_info
    {
        public byte reward_type;
        public int reward_id;
        public int reward_value;
        public int pos;
        public int item_type;
        public uint iexpire;

        /// <summary>
        /// Arguments map in order: type to reward_type, id to reward_id, value to reward_value,
        /// ipos to pos, iitype to item_type and uiexpire to iexpire.
        /// </summary>
        public quest_reward_info(byte type, int id, int value, int ipos, int iitype, uint uiexpire)
        {
            this.reward_type = type;
            this.reward_id = id;
            this.reward_value = value;
            this.pos = ipos;
            this.item_type = iitype;
            this.iexpire = uiexpire;
        }
    }
	#endregion
}

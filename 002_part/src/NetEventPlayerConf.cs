/*
 * Network message 40011 carrying a player's battle setup. It holds five soldiers, each with a
 * level, skill levels, four stones and weapon, armor and ornament ids, plus three skill ids, three
 * item ids, four slot ids and a variable-length list of equipment entries. Serialize and
 * Deserialize each have a BitStream path, taken when options is non-null, and a plain stream path.
 * Both paths walk the fields in the same order, and the fixed array lengths set here decide how
 * many values are sent and expected.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

using PNet;




public class NetEventPlayerConf : NetEvent
{
	/// <summary>
	/// The array size fixes the wire layout: each of the five soldiers contributes twelve values,
	/// so both sides must keep the same length.
	/// </summary>
	public SoldierBaseInfo[] SoldierIDs = new SoldierBaseInfo[5];
	public int[] JinengIDs = new int[3];
	public int[] DaoJuIDs = new int[3];
	public int[] slotIds = new int[4];//可视化摆放顺序 hero slot5 skill0 skill1 skill2
	
	/// <summary>
	/// The only part with a variable length; its count is sent ahead of the entries.
	/// </summary>
	public List<NetEventPlayerEquip> equipIDs = new List<NetEventPlayerEquip>();
	
	public NetEventPlayerConf()
	{
		msgId = 40011;//这是一个随便取的协议号
	}
	
	public override void Serialize(pNetStream stream, System.Object options)
	{
		base.Serialize (stream, options);
		if(options !=null)
		{
			
            BitStream helper = (BitStream)options;
            // The level goes through a local because a property such as SoldierLevel cannot be
            // passed by ref. The serialized value is then stored through SoldierLevel.
            short useless = 0;
			
			for(int i=0; i<SoldierIDs.Length; ++i)
			{
				helper.Serialize(ref SoldierIDs[i].user_soldier_id);
				helper.Serialize(ref SoldierIDs[i].soldier_id);
				useless = SoldierIDs[i].soldier_level;
				helper.Serialize(ref useless);
				SoldierIDs[i].SoldierLevel = useless;
				
				helper.Serialize(ref SoldierIDs[i].skill1_lv);
				helper.Serialize(ref SoldierIDs[i].skill2_lv);
				
				helper.Serialize(ref SoldierIDs[i].soldier_stone_1);
				helper.Serialize(ref SoldierIDs[i].soldier_stone_2);
				helper.Serialize(ref SoldierIDs[i].soldier_stone_3);
				helper.Serialize(ref SoldierIDs[i].soldier_stone_4);
				
				helper.Serialize(ref SoldierIDs[i].weaponuId);
				helper.Serialize(ref SoldierIDs[i].armoruId);
				helper.Serialize(ref SoldierIDs[i].ornamentuId);
			}

			for(int i=0; i<JinengIDs.Length; ++i)
			{
				helper.Serialize(ref JinengIDs[i]);
			}
			for(int i=0; i<DaoJuIDs.Length; ++i)
			{
				helper.Serialize(ref DaoJuIDs[i]);
			}
			for(int i=0; i<slotIds.Length; ++i)
			{
				helper.Serialize(ref slotIds[i]);
			}
			
			// The count comes before the entries so the reader knows how many pos and equipID
			// pairs follow; for example, two entries send 2, then pos, equipID, pos, equipID.
			int equipCount = equipIDs.Count;
			helper.Serialize(ref equipCount);
			
			for(int i=0; i<equipIDs.Count; ++i)
			{
				NetEventPlayerEquip netInfo = equipIDs[i];
				helper.Serialize(ref netInfo.pos);
				helper.Serialize(ref netInfo.equipID);
			}
		}
		else
		{
			// Plain stream layout for each soldier: user soldier id, soldier id, level, two skill
			// levels, four stones, then weapon, armor and ornament ids.
			for(int i=0; i<SoldierIDs.Length; ++i)
			{
				stream.Write(SoldierIDs[i].user_soldier_id);
				stream.Write(SoldierIDs[i].soldier_id);
				stream.Write(SoldierIDs[i].SoldierLevel);
				stream.Write(SoldierIDs[i].skill1_lv);
				stream.Write(SoldierIDs[i].skill2_lv);
				
				stream.Write(SoldierIDs[i].soldier_stone_1);
				stream.Write(SoldierIDs[i].soldier_stone_2);
				stream.Write(SoldierIDs[i].soldier_stone_3);
				stream.Write(SoldierIDs[i].soldier_stone_4);
				
				stream.Write(SoldierIDs[i].weaponuId);
				stream.Write(SoldierIDs[i].armoruId);
				stream.Write(SoldierIDs[i].ornamentuId);



			}
			for(int i=0; i<JinengIDs.Length; ++i)
			{
				stream.Write(JinengIDs[i]);
			}
			for(int i=0; i<DaoJuIDs.Length; ++i)
			{
				stream.Write(DaoJuIDs[i]);
			}
			for(int i=0; i<slotIds.Length; ++i)
			{
				stream.Write(slotIds[i]);
			}
			
			stream.Write(equipIDs.Count);
			
			for(int i=0; i<equipIDs.Count; ++i)
			{
				stream.Write(equipIDs[i].pos);
				stream.Write(equipIDs[i].equipID);
			}
		}
	}
	
	/// <summary>
	/// Must read values in exactly the order Serialize produced them. The fixed arrays are
	/// overwritten in place, while the equipment list is rebuilt.
	/// </summary>
	public override void Deserialize(pNetStream stream, System.Object options)
	{
		base.Deserialize (stream, options);
		if(options !=null)
		{
            BitStream helper = (BitStream)options;
			for(int i=0; i<SoldierIDs.Length; ++i)
			{
				helper.Serialize(ref SoldierIDs[i].user_soldier_id);
				helper.Serialize(ref SoldierIDs[i].soldier_id);
                // The level is read through a local for the same ref reason, then stored through
                // SoldierLevel.
                short level = SoldierIDs[i].soldier_level;
                helper.Serialize(ref level);
                SoldierIDs[i].SoldierLevel = level;
                
				helper.Serialize(ref SoldierIDs[i].skill1_lv);
				helper.Serialize(ref SoldierIDs[i].skill2_lv);
				
				helper.Serialize(ref SoldierIDs[i].soldier_stone_1);
				helper.Serialize(ref SoldierIDs[i].soldier_stone_2);
				helper.Serialize(ref SoldierIDs[i].soldier_stone_3);
				helper.Serialize(ref SoldierIDs[i].soldier_stone_4);
				
				helper.Serialize(ref SoldierIDs[i].weaponuId);
				helper.Serialize(ref SoldierIDs[i].armoruId);
				helper.Serialize(ref SoldierIDs[i].ornamentuId);
			}
			for(int i=0; i<JinengIDs.Length; ++i)
			{
				helper.Serialize(ref JinengIDs[i]);
			}
			for(int i=0; i<DaoJuIDs.Length; ++i)
			{
				helper.Serialize(ref DaoJuIDs[i]);
			}
			for(int i=0; i<slotIds.Length; ++i)
			{
				helper.Serialize(ref slotIds[i]);
			}
			
			// Clearing first means a repeated Deserialize replaces the list instead of adding to
			// it.
			equipIDs.Clear();
			int equipCount = 0;
			helper.Serialize(ref equipCount);
			
			// Each entry becomes a new object filled from the stream; a zero count leaves the list
			// empty.
			for(int i=0; i<equipCount; ++i)
			{
				NetEventPlayerEquip tmp;
				tmp = new NetEventPlayerEquip();
				helper.Serialize(ref tmp.pos);
				helper.Serialize(ref tmp.equipID);
				
				equipIDs.Add(tmp);
			}
		}
		else
		{
			for(int i=0; i<SoldierIDs.Length; ++i)
			{
				stream.Read(ref SoldierIDs[i].user_soldier_id);
				stream.Read(ref SoldierIDs[i].soldier_id);
                short level = SoldierIDs[i].soldier_level;
                stream.Read(ref level);
                SoldierIDs[i].SoldierLevel = level;
				
				stream.Read(ref SoldierIDs[i].skill1_lv);
				stream.Read(ref SoldierIDs[i].skill2_lv);
				
				stream.Read(ref SoldierIDs[i].soldier_stone_1);
				stream.Read(ref SoldierIDs[i].soldier_stone_2);
				stream.Read(ref SoldierIDs[i].soldier_stone_3);
				stream.Read(ref SoldierIDs[i].soldier_stone_4);
				
				stream.Read(ref SoldierIDs[i].weaponuId);
				stream.Read(ref SoldierIDs[i].armoruId);
				stream.Read(ref SoldierIDs[i].ornamentuId);
			}
			for(int i=0; i<JinengIDs.Length; ++i)
			{
				stream.Read(ref JinengIDs[i]);
			}
			for(int i=0; i<DaoJuIDs.Length; ++i)
			{
				stream.Read(ref DaoJuIDs[i]);
			}
			for(int i=0; i<slotIds.Length; ++i)
			{
				stream.Read(ref slotIds[i]);
			}
			
			equipIDs.Clear();
			int equipCount = 0;
			stream.Read(ref equipCount);
			
			for(int i=0; i<equipCount; ++i)
			{
				NetEventPlayerEquip tmp;
				tmp = new NetEventPlayerEquip();
				stream.Read(ref tmp.pos);
				stream.Read(ref tmp.equipID);
				
				equipIDs.Add(tmp);
			}
		}
	}
}

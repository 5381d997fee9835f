/*
 * Network message 40002 describing a player: five soldiers with ids, level and two skill levels
 * each, three skill ids, three item ids, four slot ids, a score and a robot marker. It serializes
 * like the configuration message, but with five values per soldier and no equipment. It also has a
 * readable ToString summary.
 */
using System;
using System.Net.Sockets;
using UnityEngine;

using PNet;





public class NetEventPlayerInfo : NetEvent
{
	public SoldierBaseInfo[] SoldierIDs = new SoldierBaseInfo[5];
	public int[] JinengIDs = new int[3];
	public int[] DaoJuIDs = new int[3];
	public int[] slotIds = new int[4];
	public int Score = 0;
	public byte robotMark = 0;
	
	public NetEventPlayerInfo()
	{
		msgId = 40002;//这是一个随便取的协议号
	}
	
	/// <summary>
	/// Formats one soldier's ids, level and two skill levels; the parameter shadows the SoldierIDs
	/// field.
	/// </summary>
	public string SoldierBaseInfoToString(SoldierBaseInfo SoldierIDs)
	{
		return "SoldierBaseInfo: (" + SoldierIDs.user_soldier_id + "," + SoldierIDs.soldier_id + ", " + SoldierIDs.SoldierLevel + ", " + SoldierIDs.skill1_lv + ", "+ SoldierIDs.skill2_lv+")";
	}
	public override string ToString()
	{
		// Indexes fixed positions, so it relies on the array lengths set in the field
		// initializers; a shorter array would throw.
		return "NetEventPlayerInfo[SoldierIDs IDs: "
			+ "[0]: " + SoldierBaseInfoToString(SoldierIDs[0])
			+ ",[1]: " + SoldierBaseInfoToString(SoldierIDs[1])
			+ ",[2]: " + SoldierBaseInfoToString(SoldierIDs[2])
			+ ",[3]: " + SoldierBaseInfoToString(SoldierIDs[3])
			+ ",[4]: " + SoldierBaseInfoToString(SoldierIDs[4])
			+ ",Jineng IDs: " + JinengIDs[0] + ", " + JinengIDs[1] + ", " + JinengIDs[2]
			+ ", DaoJu IDs: " + DaoJuIDs[0] + ", " + DaoJuIDs[1] + ", " + DaoJuIDs[2]
			+ ", slot IDs: " + slotIds[0] + ", " + slotIds[1] + ", " + slotIds[2] + ", " + slotIds[3]
			+ ", Score: " + Score
			+ ", robotMark: " + robotMark			
			+ ", ]";
	}
	
	/// <summary>
	/// The field order is soldiers, skill ids, item ids, slot ids, score, then robot marker, and
	/// Deserialize must follow it exactly.
	/// </summary>
	public override void Serialize(pNetStream stream, System.Object options)
	{
		base.Serialize (stream, options);
		if(options !=null)
		{

            BitStream helper = (BitStream)options;
			for(int i=0; i<SoldierIDs.Length; ++i)
			{
				helper.Serialize(ref SoldierIDs[i].user_soldier_id);
				helper.Serialize(ref SoldierIDs[i].soldier_id);
                // A local carries the level because the SoldierLevel property cannot be passed by
                // ref.
                short level = SoldierIDs[i].soldier_level;
                helper.Serialize(ref level);
                SoldierIDs[i].SoldierLevel = level;

				helper.Serialize(ref SoldierIDs[i].skill1_lv);
				helper.Serialize(ref SoldierIDs[i].skill2_lv);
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
			helper.Serialize(ref Score);
			// BitStream is handed a char holding the byte's value, which always fits because a
			// byte ranges from 0 to 255.
			char robotMark_ = (char)robotMark;
			helper.Serialize(ref robotMark_);
		}
		else
		{
			for(int i=0; i<SoldierIDs.Length; ++i)
			{
				stream.Write(SoldierIDs[i].user_soldier_id);
				stream.Write(SoldierIDs[i].soldier_id);
				stream.Write(SoldierIDs[i].SoldierLevel);
				stream.Write(SoldierIDs[i].skill1_lv);
				stream.Write(SoldierIDs[i].skill2_lv);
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
			stream.Write(Score);
			// The plain stream path writes the byte directly, with no char conversion.
			stream.Write(robotMark);
		}
	}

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
                short level = SoldierIDs[i].soldier_level;
                helper.Serialize(ref level);
                SoldierIDs[i].SoldierLevel = level;
				helper.Serialize(ref SoldierIDs[i].skill1_lv);
				helper.Serialize(ref SoldierIDs[i].skill2_lv);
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
			helper.Serialize(ref Score);
			char robotMark_ = (char)robotMark;
			helper.Serialize(ref robotMark_);
			// Narrowing back to byte keeps the low 8 bits of the char, which hold the full value
			// that Serialize sent.
			robotMark = (byte)robotMark_;
		}
		else
		{
			for(int i=0; i<SoldierIDs.Length; ++i)
			{
				stream.Read(ref SoldierIDs[i].user_soldier_id);
				stream.Read(ref SoldierIDs[i].soldier_id);
                short level = SoldierIDs[i].soldier_level;
                stream.Read(ref level);
                // The level read into the local is stored through the SoldierLevel property.
                SoldierIDs[i].SoldierLevel = level;
				stream.Read(ref SoldierIDs[i].skill1_lv);
				stream.Read(ref SoldierIDs[i].skill2_lv);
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
			// Score and robotMark are read last, matching their place at the end of Serialize.
			stream.Read(ref Score);
			stream.Read(ref robotMark);
		}
	}
}

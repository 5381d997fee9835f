/*
 * Defines client-side messages for a binary protocol. Most classes derive from pNetMessage and set
 * a numeric msgId in their constructor; NetSoldiers is a plain record. Request classes override
 * Length() to add their payload size to base.Length(). Their ToBytes() copies the base bytes first
 * and then appends fields at a running index, so the two overrides must agree byte for byte.
 * Response and notify classes override FromBytes(data, startIndex), reading fields in a fixed
 * order with a running position, BitConverter in the machine's byte order, and counted loops for
 * repeated records. Parsed values go into public fields and lists that are only ever appended to.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;


namespace PNet {
	/// <summary>
	/// Holds the server configuration tables that FromBytes fills in one pass. Calling FromBytes
	/// twice on the same instance appends a second copy to every list and throws on the dictionary.
	/// </summary>
	public class pNetMsgServerConfigRespone : pNetMessage
	{
		public short config_count;
		public List<ConfigInfo> config_list = new List<ConfigInfo>();
		
		public short urlLen;
		public string url;
		
		public short count;
		public List<CostInfo> cost_info_list = new List<CostInfo>();

		
		public short module_num;
		public List<ModuleInfo> module_infos = new List<ModuleInfo>();

		/// <summary>
		/// Keyed by a one-byte quality with a four-byte value. It is filled with Add, so a quality
		/// that repeats in the data throws instead of overwriting.
		/// </summary>
		public Dictionary<int, int> Quality_SkilllvDic = new Dictionary<int, int> ();

		//武将抽取花费
		public short summon_num;
		public List<SummonInfo> summon_infos = new List<SummonInfo>();

		//进化十连抽花费
		public short evolution_ten_card_soldier_quality_num;
		public List<EvolutionTenCardCostInfo> evolution_ten_card_cost_infos = new List<EvolutionTenCardCostInfo>();

		//购买钻石获得金钱次数及花费
		public short fast_buy_gold_buy_times_num;
		public List<FastBuyGoldNumInfo> fast_buy_gold_cost_infos = new List<FastBuyGoldNumInfo>();

		//商店刷新花费
		public short shop_cost_num;
		public List<ShopItemInfo> shop_item_infos = new List<ShopItemInfo>();


		public pNetMsgServerConfigRespone ()
			:base()
		{
			msgId = 13126;
		}

		/// <summary>
		/// Reads nine sections back to back, each starting at the position where the previous one
		/// stopped, so any record size that is off shifts every later section. Every section except
		/// the url is a two-byte count followed by fixed-size records. A count of zero or below
		/// skips that section's loop and consumes only the two count bytes.
		/// </summary>
		public override void FromBytes(byte[] data, int startIndex)
		{
			int pos = startIndex;
			config_count = BitConverter.ToInt16 (data, pos);
			pos += 2;
			HLog.LogError ("  config_count : "+config_count);

			// Each config record is 6 bytes: a two-byte id and a four-byte value. A count of 3
			// consumes 18 bytes after the count.
			for (int i = 0; i < config_count; i++) 
			{
				ConfigInfo temp = new ConfigInfo();
				temp.config_id = BitConverter.ToInt16 (data, pos);
				pos += 2;
				temp.config_value = BitConverter.ToInt32 (data, pos);
				pos += 4;
				HLog.Log ("  temp.config_id : "+temp.config_id +"  temp.config_value : "+temp.config_value);
				config_list.Add (temp);
			}
			
			// The url is length-prefixed. pos advances by urlLen no matter what ParseString
			// returns, which keeps the following sections aligned.
			urlLen = BitConverter.ToInt16 (data, pos);
			pos += 2;
			url = Tools.ParseString (data, pos, urlLen);
			pos += urlLen;
			
			count = BitConverter.ToInt16 (data, pos);
			pos += 2;
			// Each cost record is 6 bytes: two-byte times and four-byte cost_value.
			for (int i = 0; i < count; i++) 
			{
				CostInfo temp = new CostInfo ();
				temp.times = BitConverter.ToInt16 (data, pos);
				pos += 2;
				temp.cost_value = BitConverter.ToInt32 (data, pos);
				pos += 4;
				cost_info_list.Add (temp);
				NetLog.Log(" times : "+temp.times +"  cost_value : "+temp.cost_value);
			}

			module_num = BitConverter.ToInt16 (data, pos);
			pos += 2;
			// Each module record is 2 bytes, one byte for the id and one for the state.
			for (int i = 0; i < module_num; i++) 
			{
				ModuleInfo info = new ModuleInfo();
				info.module_id = data[pos];
				pos++;
				info.module_state = data[pos];
				pos++;
				module_infos.Add(info);
				NetLog.LogWarning("i = "+i+"info.module_id = "+info.module_id +" info.module_state = "+info.module_state);
			}


			// This count is kept only in a local; the records go straight into Quality_SkilllvDic.
			// Each record is 5 bytes: a one-byte key and a four-byte value.
			int quality_num = BitConverter.ToInt16 (data, pos);
			pos += 2;
			for (int i = 0; i < quality_num; i++) 
			{
				int Quality = data[pos];
				pos++;
				// The value is read as unsigned and then cast to int, so a value above
				// int.MaxValue wraps. For example 0xFFFFFFFF is stored as -1.
				int temp = (int)BitConverter.ToUInt32 (data, pos);
				pos += 4;
				// A repeated quality makes Add throw ArgumentException, and every section after
				// this one is then never parsed.
				Quality_SkilllvDic.Add (Quality, temp);
			}


			// Summon records are 5 bytes: a one-byte type and a four-byte cost.
			summon_num = BitConverter.ToInt16 (data, pos);
			pos += 2;
			for (int i = 0; i < summon_num; i++) 
			{
				SummonInfo summon_info = new SummonInfo();
				summon_info.summon_type = data[pos];
				pos++;
				summon_info.summon_cost = BitConverter.ToInt32 (data, pos);
				pos += 4;
				summon_infos.Add (summon_info);
			}
			
			
			// Same 5-byte layout as the summon records: a one-byte quality and a four-byte cost.
			evolution_ten_card_soldier_quality_num = BitConverter.ToInt16 (data, pos);
			pos += 2;
			for (int i = 0; i < evolution_ten_card_soldier_quality_num; i++) 
			{
				EvolutionTenCardCostInfo evolution_info = new EvolutionTenCardCostInfo();
				evolution_info.soldier_quality = data[pos];
				pos++;
				evolution_info.cost = BitConverter.ToInt32 (data, pos);
				pos += 4;
				evolution_ten_card_cost_infos.Add (evolution_info);
			}

			fast_buy_gold_buy_times_num = BitConverter.ToInt16 (data, pos);
			pos += 2;
			HLog.LogError ("[CTX]--------- buy times num: " + fast_buy_gold_buy_times_num);
			// Each record is 10 bytes: two-byte buyTimes, four-byte costDiamond and four-byte
			// buyGold. Two records take 20 bytes.
			for (int i = 0; i < fast_buy_gold_buy_times_num; i++) 
			{
				FastBuyGoldNumInfo fast_buy_info = new FastBuyGoldNumInfo();
				fast_buy_info.buyTimes = BitConverter.ToInt16 (data, pos);
				pos += 2;
				fast_buy_info.costDiamond = BitConverter.ToInt32 (data, pos);
				pos += 4;
				fast_buy_info.buyGold = BitConverter.ToInt32 (data, pos);
				pos += 4;
				HLog.LogError("[CTX]--------- buyTimes: " + fast_buy_info.buyTimes + "  costDiamond: " + fast_buy_info.costDiamond + "  buyGold: " + fast_buy_info.buyGold);
				fast_buy_gold_cost_infos.Add (fast_buy_info);
			}

			shop_cost_num = BitConverter.ToInt16 (data, pos);
			pos += 2;
			// Each shop record is 8 bytes: a four-byte id followed by a four-byte price.
			for (int i = 0; i < shop_cost_num; i++)
			{
				ShopItemInfo shop_info = new ShopItemInfo ();
				shop_info.shop_id = BitConverter.ToInt32 (data, pos);
				pos += 4;
				shop_info.price = BitConverter.ToInt32 (data, pos);
				pos += 4;
				shop_item_infos.Add (shop_info);
			}
		}


	}






	//------------------------抽武将------------------------

	//抽武将摘要
	public class pNetMsgRecruitRequest : pNetMessage
	{
		public byte type; // 14 普通, 15 中级, 16高级
		/// <summary>
		/// Serialized as four bytes directly after type.
		/// </summary>
		public int pos;
		public pNetMsgRecruitRequest()
			: base()
		{
			msgId = 13115;
		}

		/// <summary>
		/// The payload is 5 bytes, one for type and four for pos, added to the header size so that
		/// ToBytes allocates the exact buffer.
		/// </summary>
		public override int Length()
		{
			return base.Length() + 1 + 4 ;
		}

		/// <summary>
		/// Writes the header, then type at offset base.Length() and pos in the next four bytes.
		/// With a header of H bytes and pos = 3, bytes H+1..H+4 hold 03 00 00 00 on a little-endian
		/// machine.
		/// </summary>
		public override byte[] ToBytes()
		{
			byte[] bytes = new byte[Length()];
			int currentIndex = 0;

			base.ToBytes().CopyTo(bytes, currentIndex);
			currentIndex += base.Length();

			bytes[currentIndex] = this.type;
			currentIndex++;
			BitConverter.GetBytes (pos).CopyTo (bytes, currentIndex);
			currentIndex += 4;
			return bytes;
		}
	}

	/// <summary>
	/// Fixed-layout reply of 44 bytes with no count fields.
	/// </summary>
	public class pNetMsgRecruitRespone : pNetMessage
	{
		public byte result;
		public byte type;
		public byte times;
		public int stone_num;
		public int free_time;
		public byte obj_type;
		public int obj_id;
		public int obj_value;
		public int position;
		public int expire_time;
		public int item_type;
		public int soldier_id;
		public int ticket_value;
		public int ticket_pos; //0：无时间限制的卷，1...10：有时间限制的卷编号
		public pNetMsgRecruitRespone()
			: base()
		{
			msgId = 13116;
		}
		
		/// <summary>
		/// Reads the 44-byte record in declaration order. The three Debug.LogWarning calls only
		/// echo the parsed values.
		/// </summary>
		public override void FromBytes(byte[] data, int startIndex)
		{
			int pos = startIndex;
			// data[pos++] reads the byte and then advances, which matches the explicit pos+=4 used
			// for the int fields.
			result = data[pos++];	
			type = data[pos++];
			times = data[pos++];
			
			stone_num = BitConverter.ToInt32(data,pos);
			pos+=4;
			free_time = BitConverter.ToInt32(data,pos);
			pos+=4;
			
			obj_type = data[pos++];
			obj_id = BitConverter.ToInt32(data,pos);
			pos+=4;
			obj_value = BitConverter.ToInt32(data,pos);
			pos+=4;
			position = BitConverter.ToInt32(data,pos);
			pos+=4;
			expire_time = BitConverter.ToInt32(data,pos);
			pos+=4;
			item_type = BitConverter.ToInt32(data,pos);
			pos+=4;
			
			soldier_id = BitConverter.ToInt32(data,pos);
			pos+=4;
			ticket_value = BitConverter.ToInt32(data,pos);
			pos+=4;
			ticket_pos = BitConverter.ToInt32(data,pos);
			pos+=4;

			Debug.LogWarning ("result = "+result +" type = "+type +" times = "+times +" stone_num = "+stone_num +" free_time = "
			                  +free_time );
			Debug.LogWarning ("obj_type = "+obj_type +" obj_id = "+obj_id +" obj_value = "+obj_value +" position = "+position +" expire_time = "
			                  +expire_time  );
			Debug.LogWarning (" item_type = "+item_type +" soldier_id = "+soldier_id +" ticket_value : "+ticket_value +" ticket_pos : "+ticket_pos);
		}
	}


	//抽武将, 灵魂  label 信息
	public class pNetMsgRecruitInfoRequest : pNetMessage
	{
		/// <summary>
		/// Overrides neither Length nor ToBytes, so only what pNetMessage itself writes is sent.
		/// </summary>
		public pNetMsgRecruitInfoRequest()
			: base()
		{
			msgId = 13117;
		}
	}
	
	/// <summary>
	/// The reply has a 28-byte fixed prefix (1 + 6×4 + 1 + 2) followed by count records of 6 bytes
	/// each.
	/// </summary>
	public class pNetMsgRecruitInfoRespone : pNetMessage
	{
		public byte recruit_times;
		public int ordinary_recruit_time;
		public int junior_recruit_time;
		public int senior_recruit_time;
		public int refresh_time;
		public int cost_item;
		public int cost_value;
		public byte shop_item_count;
		public short count;
		public List<RecruitInfo> recruit_infos = new List<RecruitInfo>();


		public pNetMsgRecruitInfoRespone()
			: base()
		{
			msgId = 13118;
		}

		/// <summary>
		/// Reads the fixed prefix, then loops count times. shop_item_count is read here but does
		/// not control any loop.
		/// </summary>
		public override void FromBytes(byte[] data, int startIndex)
		{
			int pos = startIndex;
			recruit_times = data[pos++];
			ordinary_recruit_time  = BitConverter.ToInt32(data,pos);
			pos+=4;
			junior_recruit_time  = BitConverter.ToInt32(data,pos);
			pos+=4;
			senior_recruit_time  = BitConverter.ToInt32(data,pos);
			pos+=4;
			refresh_time = BitConverter.ToInt32(data,pos);
			pos+=4;
			cost_item  = BitConverter.ToInt32(data,pos);
			pos+=4;
			cost_value  = BitConverter.ToInt32(data,pos);
			pos+=4;
			shop_item_count = data[pos++];
			count = BitConverter.ToInt16 (data, pos);
			pos += 2;
			for (int i = 0; i < count; i++)
			{
				RecruitInfo info = new RecruitInfo ();
				// Each record is a one-byte recruit_type, a one-byte cost_type and a four-byte
				// cost_value. Two records consume 12 bytes.
				info.recruit_type = data[pos++];
				info.cost_type = data[pos++];
				info.cost_value = BitConverter.ToInt32(data,pos);
				pos+=4;
				recruit_infos.Add(info);
				NetLog.LogWarning("i = "+i+"info.recruit_type = "+info.recruit_type +" info.cost_type = "+info.cost_type +" info.cost_value = "+info.cost_value);
			}
		}
	}

	
	//灵魂抽取
	public class pNetMsgSoulRecruitRequest : pNetMessage
	{
		/// <summary>
		/// Sent as the first payload byte, ahead of the three ints.
		/// </summary>
		public byte obj_type;
		public int index;
		public int position;
		public int count;
		public pNetMsgSoulRecruitRequest()
			: base()
		{
			msgId = 13119;
		}
		
		/// <summary>
		/// The payload is 13 bytes: one for obj_type plus four each for index, position and count.
		/// </summary>
		public override int Length()
		{
			return base.Length() + 1 + 4 + 4 + 4 ;
		}
		
		/// <summary>
		/// Writes obj_type, index, position and count in that order. Each int advances the index by
		/// four, so the buffer ends exactly at Length().
		/// </summary>
		public override byte[] ToBytes()
		{
			byte[] bytes = new byte[Length()];
			int currentIndex = 0;
			
			base.ToBytes().CopyTo(bytes, currentIndex);
			currentIndex += base.Length();
			
			bytes[currentIndex] = this.obj_type;
			currentIndex++;
			BitConverter.GetBytes(index).CopyTo(bytes,currentIndex);
			currentIndex+=4;
			BitConverter.GetBytes(position).CopyTo(bytes,currentIndex);
			currentIndex+=4;
			BitConverter.GetBytes(count).CopyTo(bytes,currentIndex);
			currentIndex+=4;
			
			return bytes;
		}
	}
	
	/// <summary>
	/// The reply has a 22-byte fixed part, then a two-byte cost_count and 9-byte cost records.
	/// </summary>
	public class pNetMsgSoulRecruitRespone : pNetMessage
	{
		public byte result;
		public byte obj_type;
		public int obj_id;
		public int obj_value;
		public int position;
		public int expire_time;
		public int item_type;
		
		public short cost_count;
		public List<CostItemInfo> cost_list = new List<CostItemInfo>();

		public pNetMsgSoulRecruitRespone()
			: base()
		{
			msgId = 13120;
		}
		
		public override void FromBytes(byte[] data, int startIndex)
		{
			int pos = startIndex;
			result = data[pos++];
			obj_type = data[pos++];
			obj_id = BitConverter.ToInt32(data,pos);
			pos+=4;
			obj_value = BitConverter.ToInt32(data,pos);
			pos+=4;
			position = BitConverter.ToInt32(data,pos);
			pos+=4;
			expire_time = BitConverter.ToInt32(data,pos);
			pos+=4;
			item_type = BitConverter.ToInt32(data,pos);
			pos+=4;

			cost_count = BitConverter.ToInt16(data,pos);
			pos+=2;
			// Each cost record is a one-byte cost_type, a four-byte cost_pos and a four-byte
			// cost_value. Three records take 27 bytes.
			for (int i = 0; i < cost_count; i++)
			{
				CostItemInfo info = new CostItemInfo();
				info.cost_type = data[pos++];
				info.cost_pos = BitConverter.ToInt32 (data, pos);
				pos+=4;
				info.cost_value = BitConverter.ToInt32 (data, pos);
				pos+=4;
				cost_list.Add(info);
			}
		}
	}




	//------------------------军械购买------------------------
	
	//碎片商店刷新
	public class pNetMsgRefreshSoulShopRequest : pNetMessage
	{
		public int position;
		public byte flag;//是否强制刷新，1表示强制刷新
		public byte shop_type;
		public pNetMsgRefreshSoulShopRequest()
			: base()
		{
			msgId = 13121;
		}
		
		/// <summary>
		/// The payload is 6 bytes: a four-byte position and one byte each for flag and shop_type.
		/// </summary>
		public override int Length()
		{
			return base.Length() + 4 + 1 + 1;
		}
		/// <summary>
		/// The field order here (position, flag, shop_type) is the wire order. Changing it also
		/// changes what the receiver sees at each offset.
		/// </summary>
		public override byte[] ToBytes()
		{
			byte[] bytes = new byte[Length()];
			int currentIndex = 0;
			
			base.ToBytes().CopyTo(bytes,currentIndex);
			currentIndex += base.Length();
			
			BitConverter.GetBytes(position).CopyTo(bytes,currentIndex);
			currentIndex+=4;
			bytes[currentIndex] = this.flag;
			currentIndex++;
			bytes[currentIndex] = this.shop_type;
			currentIndex++;
			
			return bytes;
		}
	}
	
	
	/// <summary>
	/// The reply has a 13-byte prefix and a two-byte count, then 25-byte shop records.
	/// </summary>
	public class pNetMsgRefreshSoulShopRespone : pNetMessage
	{
		public byte result;
		public int position;
		public int credit;
		public int refresh_time;
		public short count;
		public List<PiecesShopInfo> shop_items = new List<PiecesShopInfo>();
		
		public pNetMsgRefreshSoulShopRespone()
			: base()
		{
			msgId = 13122;
		}
		
		public override void FromBytes(byte[] data, int startIndex)
		{
			int pos = startIndex;
			result = data[pos++];
			position = BitConverter.ToInt32(data,pos);
			pos+=4;
			credit = BitConverter.ToInt32(data,pos);
			pos+=4;
			refresh_time = BitConverter.ToInt32(data,pos);
			pos+=4;
			count = BitConverter.ToInt16(data, pos);
			pos+=2;
			// Each record is 25 bytes: 1+4+1+4+4+1+4+4+1+1. A count of 4 consumes 100 bytes after
			// the count.
			for (int i = 0; i < count; i++)
			{
				PiecesShopInfo info = new PiecesShopInfo();
				info.shop_type = data[pos++];
				info.index = BitConverter.ToInt32 (data, pos);
				pos+=4;
				info.obj_type = data[pos++];
				info.obj_id = BitConverter.ToInt32 (data, pos);
				pos+=4;
				info.obj_value = BitConverter.ToInt32 (data, pos);
				pos+=4;
				info.quality = data[pos++];
				info.cost_item_id = BitConverter.ToInt32 (data, pos);
				pos+=4;
				info.cost_item_value = BitConverter.ToInt32 (data, pos);
				pos+=4;
				info.cost_type = data[pos++];
				// is_purchase is kept as the raw byte, not turned into a bool.
				info.is_purchase = data[pos++];

				shop_items.Add(info);
			}
		}
	}

	//------------------------进化十连抽------------------------

	//请求抽武将
	public class pNetMsgTenCardRequest : pNetMessage
	{
		public ushort type; // 19:碎片10连抽消耗金币   20:碎片10连抽消耗钻石
		public uint count; 
		public uint pos;
		public pNetMsgTenCardRequest()
			:base()
		{
			msgId = 13197;
		}
		
		/// <summary>
		/// The payload is 10 bytes: a two-byte ushort type plus four-byte uint count and pos.
		/// </summary>
		public override int Length()
		{
			return base.Length() + 2 + 4 + 4 ;
		}
		public override byte[] ToBytes()
		{
			byte[] bytes = new byte[Length()];
			int currentIndex = 0;
			
			base.ToBytes().CopyTo(bytes,currentIndex);
			currentIndex += base.Length();
			
			// GetBytes on a ushort yields two bytes, which matches the currentIndex+=2 that
			// follows.
			BitConverter.GetBytes(type).CopyTo(bytes, currentIndex);
			currentIndex+=2;
			BitConverter.GetBytes(count).CopyTo(bytes, currentIndex);
			currentIndex+=4;
			BitConverter.GetBytes(pos).CopyTo(bytes, currentIndex);
			currentIndex+=4;
			
			return bytes;
		}
	}
	
	/// <summary>
	/// A plain record that pNetMsgTenCardRespone fills for each entry. Its type field is an int but
	/// is read from a single byte.
	/// </summary>
	public class NetSoldiers
	{
		public NetSoldiers(){}
		public int type;
		public int Id;
		public int UId;
		public int Pos;
		public int Skilllv_1; 
		public int Skilllv_2; 
	}
	//请求抽武将
	public class pNetMsgTenCardRespone : pNetMessage
	{
		public byte result;
		public short type;
		public uint position;
		public uint num;
		
		public List<NetSoldiers> Soldiers = new List<NetSoldiers> (); 
		
		public pNetMsgTenCardRespone()
			:base()
		{
			msgId = 13198;
		}
		
		/// <summary>
		/// Reads only the result byte unless result is 0. For any other result, position, num and
		/// Soldiers keep their defaults.
		/// </summary>
		public override void FromBytes(byte[] data, int startIndex)
		{
			int _index = startIndex;
			result = data[_index++];
			
			if( result == 0 ){
				// The value is read as a signed int and cast to uint, so the bit pattern is kept.
				// For example -1 becomes 4294967295.
				position = (uint)BitConverter.ToInt32( data, _index );
				_index += 4;
				num = (uint)BitConverter.ToInt32( data, _index );
				_index += 4;
				
				// Each soldier record is 21 bytes: a one-byte type and five four-byte ints. len =
				// 10 consumes 210 bytes after this count.
				int len = BitConverter.ToInt16 (data, _index);
				_index += 2;
				
				if (len > 0) {
					
					for (int i = 0; i < len; i++) {
						
						NetSoldiers _Soldiers = new NetSoldiers();
						_Soldiers.type = data[_index++];
						_Soldiers.Id = BitConverter.ToInt32( data, _index  ); _index+=4;
						_Soldiers.UId = BitConverter.ToInt32( data, _index  ); _index+=4;
						_Soldiers.Pos = BitConverter.ToInt32( data, _index  ); _index+=4;
						_Soldiers.Skilllv_1 = BitConverter.ToInt32( data, _index ); _index+=4;
						_Soldiers.Skilllv_2 = BitConverter.ToInt32( data, _index ); _index+=4;
						
						Soldiers.Add( _Soldiers );
					}
				}
			}
			
		}
	}
	
	//------------------------兑换码------------------------
	
	//请求兑换
	public class pNetMsgExchangeGiftRequest : pNetMessage
	{
		/// <summary>
		/// Set only inside ToBytes, from the UTF-8 length of msg_string.
		/// </summary>
		private short msg_length;  //兑换码的长度
		public string msg_string;  //兑换码
		public pNetMsgExchangeGiftRequest()
			:base()
		{
			msgId = 13130;
		}
		
		/// <summary>
		/// The result depends on msg_length, which ToBytes updates before calling this. Called on
		/// its own, it reflects the last serialized string, or 0 before any ToBytes.
		/// </summary>
		public override int Length()
		{
			return base.Length() + 2 + msg_length ;
		}
		/// <summary>
		/// Encodes msg_string first so that Length() sizes the buffer for it. It then writes a
		/// two-byte byte count followed by the raw UTF-8 bytes; "AB12" gives a count of 4 and four
		/// bytes. A null msg_string makes GetBytes throw.
		/// </summary>
		public override byte[] ToBytes()
		{
			byte[] temp_bytes = System.Text.Encoding.UTF8.GetBytes(msg_string);
			msg_length = (short)temp_bytes.Length;

			byte[] bytes = new byte[Length()];
			int currentIndex = 0;
			
			base.ToBytes().CopyTo(bytes,currentIndex);
			currentIndex += base.Length();
			
			BitConverter.GetBytes(msg_length).CopyTo(bytes, currentIndex);
			currentIndex+=2;

			Array.Copy (temp_bytes, 0, bytes, currentIndex, msg_length);
			currentIndex+=msg_length;	

			return bytes;
		}
	}
	
	//兑换响应
	public class pNetMsgExchangeGiftRespone : pNetMessage
	{
		public byte result;  //返回结果  0所有信息保存成功 1信息不正确   2存档失败
		public pNetMsgExchangeGiftRespone()
			:base()
		{
			msgId = 13131;
		}
		
		/// <summary>
		/// The reply body is a single result byte.
		/// </summary>
		public override void FromBytes(byte[] data, int startIndex)
		{
			int pos = startIndex;
			result = data[pos++];

		}
	}

	
	

	//------------------------渠道商------------------------
	public class pNetMsgGetOrderIDRequest : pNetMessage
	{
		public int shop_item_id;   //商店的ID 
		public byte channel_id;     //渠道号
		public pNetMsgGetOrderIDRequest()
			:base()
		{
			msgId = 13127;
		}
		
		/// <summary>
		/// The payload is 5 bytes: a four-byte shop_item_id and a one-byte channel_id.
		/// </summary>
		public override int Length()
		{
			return base.Length() + 4 + 1 ;
		}
		
		/// <summary>
		/// Writes shop_item_id, then channel_id, right after the header.
		/// </summary>
		public override byte[] ToBytes()
		{
			byte[] bytes = new byte[Length()];
			int currentIndex = 0;

			base.ToBytes().CopyTo(bytes,currentIndex);
			currentIndex += base.Length();
			BitConverter.GetBytes(shop_item_id).CopyTo(bytes, currentIndex);
			currentIndex+=4;
			bytes[currentIndex] = this.channel_id;
			currentIndex++;
			
			return bytes;
		}
	}
	
	
	public class pNetMsgGetOrderIDRespone : pNetMessage
	{
		public byte result; //0 ok , 1 更新
		public short order_id_length;//就算是字符串空，也必须有这个长度
		public string order_id;//不一定有
		
		public pNetMsgGetOrderIDRespone()
			:base()
		{
			msgId = 13128;
		}
		
		/// <summary>
		/// Reads result and the two-byte length. The string is read only when the length is
		/// positive, so for 0 or less order_id stays null.
		/// </summary>
		public override void FromBytes(byte[] data, int startIndex)
		{
			int pos = startIndex;
			result = data[pos++];
			order_id_length = BitConverter.ToInt16 (data, pos); //这个值为0时，不能读取
			pos+=2;
			if (order_id_length > 0)
			{
				order_id = Tools.ParseString (data, pos, order_id_length);
				pos += order_id_length;
			}
		}
	}
	
	
	/// <summary>
	/// The notify has a 10-byte prefix (order_id, delta_num, count), then 21-byte reward records.
	/// </summary>
	public class pNetMsgCreditAddNotify : pNetMessage
	{
		public int order_id;
		public int delta_num; //奖励几个钻石
		public short count; //多少个奖励物品
		public List<GameRewardInfo> reward_list = new List<GameRewardInfo>();
		
		public pNetMsgCreditAddNotify()
			:base()
		{
			msgId = 13129;
		}
		
		/// <summary>
		/// Each reward is a one-byte type plus five four-byte ints. count = 2 consumes 42 bytes
		/// after the prefix.
		/// </summary>
		public override void FromBytes(byte[] data, int startIndex)
		{
			int pos = startIndex;
			order_id = BitConverter.ToInt32 (data, pos);
			pos+=4;
			delta_num = BitConverter.ToInt32 (data, pos);
			pos+=4;
			count = BitConverter.ToInt16 (data, pos);
			pos+=2;
			HLog.LogError ("[CTX]--------- pNetMsgCreditAddNotify   order_id: " + order_id + "  delta_num: " + delta_num + "  count: " + count);
			for (int i = 0; i < count; i++)
			{
				GameRewardInfo info = new GameRewardInfo();
				// The raw byte is cast to PRODUCT_TYPE without any range check.
				info.reward_type = (PRODUCT_TYPE)data[pos++];
				info.reward_id = BitConverter.ToInt32 (data, pos);
				pos += 4;
				info.reward_count = BitConverter.ToInt32 (data, pos);
				pos += 4;
				info.item_pos = BitConverter.ToInt32 (data, pos);
				pos += 4;
				// Read as signed and cast to uint, so the bit pattern is preserved.
				info.item_expire_time = (uint)BitConverter.ToInt32 (data, pos);
				pos += 4;
				info.item_type = BitConverter.ToInt32 (data, pos);
				pos += 4;
				reward_list.Add(info);
				HLog.LogError("[CTX]--------- pNetMsgCreditAddNotify   reward_type : " + info.reward_type + "  reward_id : " + info.reward_id + "  reward_count : " + info.reward_count + 
				              "  item_pos : "+info.item_pos+"   item_expire_time : "+info.item_expire_time+"  item_type : "+ info.item_type);
			}
		}
	}
	
	
	
	/// <summary>
	/// Fixed 72-byte notify: a 64-byte app_id field followed by two ints.
	/// </summary>
	public class pNetMsgCreditAddAPPIDNotify : pNetMessage
	{
		public string app_id;//64位长
		public int delta_num; //测试模拟支付真实增加数量
		public int cur_num;//当前余额
		
		public pNetMsgCreditAddAPPIDNotify()
			:base()
		{
			msgId = 13246;
		}
		
		public override void FromBytes(byte[] data, int startIndex)
		{
			int pos = startIndex;
			// app_id always occupies 64 bytes on the wire, so pos moves by 64 whatever the text
			// length is.
			app_id= Tools.ParseString (data, pos, 64);
			pos+=64;
			
			delta_num = BitConverter.ToInt32 (data, pos);
			pos+=4;
			cur_num = BitConverter.ToInt32 (data, pos);
			pos+=4;
			
		}
	}

}
//--------------------------社交系统-----------------------------------

namespace PNet{
	//请求朋友列表
	public class pNetMsgGetSocialListRequest : pNetMessage
	{
		
		/// <summary>
		/// Overrides neither Length nor ToBytes, so only the pNetMessage header is sent.
		/// </summary>
		public pNetMsgGetSocialListRequest()
			: base()
		{
			msgId = 13019;
		}
		
	}
	
	//响应朋友列表
	public class pNetMsgGetSocialListRespone : pNetMessage
	{
		//社会化关系表
		public List<SocialHumanInfo> social_info_list = new List<SocialHumanInfo> ();

		
		public pNetMsgGetSocialListRespone ()
			:base()
		{
			msgId = 13020;
		}
		
		/// <summary>
		/// The list is a two-byte player count followed by 32-byte records (4+20+1+2+2+1+1+1).
		/// Three players consume 96 bytes after the count.
		/// </summary>
		public override void FromBytes(byte[] data, int startIndex)
		{
			
			int pos = startIndex;
			
			int number_of_player = BitConverter.ToInt16 (data, pos);
			
			pos+= 2;

			for(int i = 0; i<number_of_player;i++)
			{
				SocialHumanInfo info = new SocialHumanInfo();
				info.user_id = BitConverter.ToInt32(data,pos);
				pos+=4;
				// The nickname is a fixed 20-byte field, and pos moves by 20 regardless of its
				// text length.
				info.nick = Tools.ParseString (data, pos, 20);
				pos+=20;
				byte relation_type = data[pos] ;
				pos +=1;

				// The byte is cast straight to SOCIAL_RELATION_TYPE with no range check.
				info.social_relation_type = (SOCIAL_RELATION_TYPE)relation_type;


				info.head_icon_id = BitConverter.ToInt16(data,pos);
				pos+=2;

				info.vip_level = BitConverter.ToInt16 (data, pos);
				pos+=2;

				

				byte is_used = data[pos];
				pos+=1;
				
				// Any nonzero byte counts as true, and only 0 gives false.
				if(is_used > 0)
				{
					info.is_used = true;
				}
				else{
					info.is_used = false;
				}


				info.send_state = data[pos];
				pos+=1;	

				info.get_state = data[pos];
				pos+=1;		
				
				// Not carried in this message, so it is reset to 0 for every entry.
				info.time_visit_recently = 0;
				
				social_info_list.Add(info);
			}
		}
	}
	
	//请求申请添加好友
	public class pNetMsgSubmitSocialApplyRequest : pNetMessage
	{
		public int target_user_id;
		
		public pNetMsgSubmitSocialApplyRequest()
			: base()
		{
			msgId = 13021;
		}
		
		/// <summary>
		/// The payload is the four-byte target_user_id only.
		/// </summary>
		public override int Length()
		{
			return base.Length() + 4 ;
		}
		
		/// <summary>
		/// Appends target_user_id right after the header bytes.
		/// </summary>
		public override byte[] ToBytes()
		{
			byte[] bytes = new byte[Length()];
			int currentIndex = 0;
			
			base.ToBytes().CopyTo(bytes,currentIndex);
			currentIndex += base.Length();
			
			BitConverter.GetBytes(target_user_id).CopyTo(bytes,currentIndex);
			currentIndex+=4;
			

			return bytes;
		}
	}
	
	//响应申请添加好友
	public class pNetMsgSubmitSocialApplyRespone : pNetMessage
	{
		public byte result;
		public string nick_name = string.Empty;
		public short head_icon;
		public SOCIAL_RELATION_TYPE type = SOCIAL_RELATION_TYPE.SOCIAL_FOLLOWS;
		public int	user_id;//被加的人	
		public short vipLevel;
		public pNetMsgSubmitSocialApplyRespone ()
			:base()
		{
			msgId = 13022;
		}
		
		/// <summary>
		/// Reads a 30-byte reply: result, a 20-byte nickname, a two-byte head_icon, a one-byte
		/// type, a four-byte user_id and a two-byte vipLevel.
		/// </summary>
		public override void FromBytes(byte[] data, int startIndex)
		{
			int pos = startIndex;
			NetLog.Log("============ pNetMsgSubmitSocialApplyRespone    result=========="+result);
			result = data[pos];
			pos++;
			nick_name = Tools.ParseString (data, pos, 20);
			pos += 20;

			head_icon = BitConverter.ToInt16(data,pos);
			pos+=2;
			type = (SOCIAL_RELATION_TYPE)data[pos];
			pos++;
			user_id = BitConverter.ToInt32(data,pos);
			pos+=4;
			vipLevel = BitConverter.ToInt16(data,pos);
			pos += 2;
		}
	}
	
	//讯息通知添加好友
	public class pNetMsgSubmitSocialApplyNotify : pNetMessage
	{
		public string nick_name = string.Empty; //申请人
		public short head_icon;
		public SOCIAL_RELATION_TYPE type = SOCIAL_RELATION_TYPE.SOCIAL_UNKNOWN;
		public int user_id;//申请人	
		public short vip_level;
		public pNetMsgSubmitSocialApplyNotify ()
			:base()
		{
			msgId = 13083;
		}
		
		/// <summary>
		/// Same layout as the apply reply but without the leading result byte, so it is 29 bytes in
		/// all.
		/// </summary>
		public override void FromBytes(byte[] data, int startIndex)
		{

			int pos = startIndex;
			// Logs every byte of data from index 0, including any bytes before startIndex.
			for (int i = 0; i < data.Length; i++)
			{
				NetLog.LogWarning("data["+i+"]"+data[i]);
			}
			nick_name = Tools.ParseString (data, pos, 20);
			pos += 20;

			head_icon = BitConverter.ToInt16(data,pos);
			pos+=2;
			type = (SOCIAL_RELATION_TYPE)data[pos];
			pos++;
			user_id = BitConverter.ToInt32(data,pos);
			pos+=4;
			vip_level = BitConverter.ToInt16(data,pos);
			pos+=2;


		}
	}
	
	

	//请求批准添加好友
	public class pNetMsgHandleSocialApplyRequest : pNetMessage
	{
		public int target_user_id;
		
		public pNetMsgHandleSocialApplyRequest()
			: base()
		{
			msgId = 13023;
		}
		
		/// <summary>
		/// The payload is the four-byte target_user_id only.
		/// </summary>
		public override int Length()
		{
			return base.Length() + 4 ;
		}
		
		/// <summary>
		/// Appends target_user_id after the header, in the same layout as the apply request.
		/// </summary>
		public override byte[] ToBytes()
		{
			byte[] bytes = new byte[Length()];
			int currentIndex = 0;
			
			base.ToBytes().CopyTo(bytes,currentIndex);
			currentIndex += base.Length();
			
			BitConverter.GetBytes(target_user_id).CopyTo(bytes,currentIndex);
			currentIndex+=4;
			
			
			return bytes;
		}
	}
	
	//响应批准添加好友
	public class pNetMsgHandleSocialApplyRespone : pNetMessage
	{
		public byte result;
		public string nick_name = string.Empty;
		public short head_pic;
		public SOCIAL_RELATION_TYPE type = SOCIAL_RELATION_TYPE.SOCIAL_FOLLOWS;
		public int	userId;
		public short vipLevel;
		public pNetMsgHandleSocialApplyRespone ()
			:base()
		{
			msgId = 13024;
		}
		
		/// <summary>
		/// Uses the same 30-byte layout as pNetMsgSubmitSocialApplyRespone, with the fields under
		/// different names.
		/// </summary>
		public override void FromBytes(byte[] data, int startIndex)
		{
			
			int pos = startIndex;
			result = data[pos];
			pos++;

			nick_name = Tools.ParseString (data, pos, 20);
			pos += 20;

			head_pic = BitConverter.ToInt16(data,pos);
			pos+=2;
			type = (SOCIAL_RELATION_TYPE)data[pos];
			pos++;
			userId = BitConverter.ToInt32(data,pos);
			pos+=4;
			vipLevel = BitConverter.ToInt16(data,pos);
			pos += 2;


		}
	}
	
	
	
	
	//删除与别人的关系
	public class pNetMsgDeleteSocialRelationRequest : pNetMessage
	{
		public int target_user_id;
		public SOCIAL_RELATION_TYPE social_type;
		
		public pNetMsgDeleteSocialRelationRequest()
			: base()
		{
			msgId = 13033;
		}
		
		/// <summary>
		/// The payload is a four-byte id plus a one-byte relation type.
		/// </summary>
		public override int Length()
		{
			return base.Length() + 4+1 ;
		}
		
		public override byte[] ToBytes()
		{
			byte[] bytes = new byte[Length()];
			int currentIndex = 0;
			
			base.ToBytes().CopyTo(bytes,currentIndex);
			currentIndex += base.Length();
			
			BitConverter.GetBytes(target_user_id).CopyTo(bytes,currentIndex);
			currentIndex+=4;
			// Only the low byte of the enum value is sent.
			bytes[currentIndex] = (byte)social_type;
			currentIndex++;
			return bytes;
		}
	}
	
	
	//删除与别人的关系回应
	public class pNetMsgDeleteSocialRelationRespone : pNetMessage
	{
		public byte result; //1 成功 
		public int target_user_id;
		public SOCIAL_RELATION_TYPE social_type;
		public pNetMsgDeleteSocialRelationRespone ()
			:base()
		{
			msgId = 13034;
		}
		
		/// <summary>
		/// Reads result, the four-byte target_user_id and a one-byte relation type, 6 bytes in all.
		/// </summary>
		public override void FromBytes(byte[] data, int startIndex)
		{
			int pos = startIndex;
			result = data[pos];
			pos++;
			target_user_id = BitConverter.ToInt32(data,pos);
			pos+=4;
			social_type = (SOCIAL_RELATION_TYPE)data[pos];
			pos++;
		}
	}

	//社交聊天通道部分修改
	
	//请求发送兑换码
	public class pNetMsgCodeInviteRequest : pNetMessage
	{
		public string inviteCode = string.Empty;
		
		public pNetMsgCodeInviteRequest()
			:base()
		{
			msgId = 13077;
		}
		
		public override int Length()
		{
			// The code always occupies a fixed 12-byte field.
			return base.Length() + 12 ;
		}
		public override byte[] ToBytes()
		{
			byte[] bytes = new byte[Length()];
			int currentIndex = 0;
			
			base.ToBytes().CopyTo(bytes,currentIndex);
			currentIndex += base.Length();
			byte[] code = System.Text.Encoding.UTF8.GetBytes(inviteCode);
			// Codes longer than 12 UTF-8 bytes are cut to 12. Shorter codes leave the remaining
			// bytes at zero, since a new byte array starts zeroed; "ABC" fills 3 bytes and leaves
			// 9 zeros.
			int len = Math.Min(code.Length, 12);
			
			Array.Copy(code, 0,bytes,currentIndex,len);

			// Advances the full 12 bytes even when fewer were copied, so the layout stays fixed.
			currentIndex += 12;

			return bytes;
		}
	}
	//响应发送兑换码
	public class pNetMsgCodeInviteRespone : pNetMessage
	{
		public byte result;
		public string nick_name = string.Empty;
		public short head_icon;
		public int	user_id;//被加的人	
		public short vipLevel;
		public pNetMsgCodeInviteRespone ()
			:base()
		{
			msgId = 13078;
		}
		
		/// <summary>
		/// Reads a 29-byte reply: result, a 20-byte nickname, head_icon, user_id and vipLevel, with
		/// no relation-type byte.
		/// </summary>
		public override void FromBytes(byte[] data, int startIndex)
		{
			int pos = startIndex;
			result = data[pos];
			pos++;
			nick_name = Tools.ParseString (data, pos, 20);
			pos += 20;
			
			head_icon = BitConverter.ToInt16(data,pos);
			pos+=2;

			user_id = BitConverter.ToInt32(data,pos);
			pos+=4;
			vipLevel = BitConverter.ToInt16(data,pos);
			pos += 2;
		}
	}


	//请求往好友聊天通道发条条信息
	public class pNetMsgFriendMessageRequest : pNetMessage
	{
		public int friendID;
		public SOCIAL_RELATION_TYPE type = SOCIAL_RELATION_TYPE.SOCIAL_FRIEND;
		public pNetMsgFriendMessageRequest()
			:base()
		{
			msgId = 13079;
		}
		
		public override int Length()
		{
			// The payload is 5 bytes: a four-byte friendID and a one-byte type.
			return base.Length() + 5 ;
		}
		public override byte[] ToBytes()
		{
			byte[] bytes = new byte[Length()];
			int currentIndex = 0;
			
			base.ToBytes().CopyTo(bytes,currentIndex);
			currentIndex += base.Length();
			BitConverter.GetBytes(friendID).CopyTo(bytes,currentIndex);
			currentIndex+=4;
			// Only the low byte of the enum is written. It defaults to SOCIAL_FRIEND when the
			// caller does not set it.
			bytes[currentIndex] = (byte)type;
			currentIndex++;

			return bytes;
		}
	}

	//社交聊天通道部分修改
}
//--------------------------分享领钻石(m8)---------------
namespace PNet{
	//发送文本分享码
	public class pNetMsgCodeShareRequest : pNetMessage
	{
		public string shareCode = string.Empty;
		
		public pNetMsgCodeShareRequest()
			:base()
		{
			msgId = 13163;
		}
		
		public override int Length()
		{
			// The code is a fixed 12-byte field, the same as in pNetMsgCodeInviteRequest.
			return base.Length() + 12 ;
		}
		/// <summary>
		/// Truncates the UTF-8 code to 12 bytes and leaves any unused bytes at zero, then advances
		/// by the full 12.
		/// </summary>
		public override byte[] ToBytes()
		{
			byte[] bytes = new byte[Length()];
			int currentIndex = 0;
			
			base.ToBytes().CopyTo(bytes,currentIndex);
			currentIndex += base.Length();
			byte[] code = System.Text.Encoding.UTF8.GetBytes(shareCode);
			int len = Math.Min(code.Length, 12);
			
			Array.Copy(code, 0,bytes,currentIndex,len);
			
			currentIndex += 12;
			
			return bytes;
		}
	}
	//响应文本分享码
	public class pNetMsgCodeShareRespone : pNetMessage
	{
		public byte result; 	
		public byte reward_type;
		public int reward_value;
		public pNetMsgCodeShareRespone ()
			:base()
		{
			msgId = 13164;
		}
		
		/// <summary>
		/// Reads a 6-byte reply: result, a one-byte reward_type and a four-byte reward_value.
		/// </summary>
		public override void FromBytes(byte[] data, int startIndex)
		{
			int pos = startIndex;
			result = data[pos];
			pos++;
			reward_type = data[pos];
			pos++;

			reward_value = BitConverter.ToInt32 (data, pos);
			pos += 4;
		}
	}
	
	//请求后台分享活动参数
	public class pNetOutputActivitiesRequest : pNetMessage
	{
		/// <summary>
		/// Overrides neither Length nor ToBytes, so only the pNetMessage header is sent.
		/// </summary>
		public pNetOutputActivitiesRequest()
			:base()
		{
			msgId = 13165;
		}

	}
}

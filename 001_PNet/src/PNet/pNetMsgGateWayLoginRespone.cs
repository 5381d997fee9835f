/*
 * Decodes the gateway login reply (id 10002). It fills account, hero, currency, ladder, stamina
 * and invite fields, then two server endpoints and two bitmap lists. Everything up to the first IP
 * string sits at fixed offsets. From there on, each offset depends on the length prefixes of the
 * two IP strings and on the two bitmap counts. IP strings are turned into ints through
 * GlobalDef.pNetInstance.Str2IP, and the bitmap lists are appended to, not replaced.
 */
using System;
using System.Collections.Generic;

namespace PNet
{
    public class pNetMsgGateWayLoginRespone : pNetMessage
    {
        public pNetMsgGateWayLoginRespone()
        {
            msgId = 10002;
        }


		//s2c
		public int			user_id;			//玩家user_id 
		public string		session;			//用于验证的session
		public byte			account_type;		//账户的类型的种类
		public int			registerTime;		//注册时间
		public int			User_Switch;		//客户端开关
        public byte hero_type;
		
		
		public string		nick_name;			//昵称
		public short		hero_level;			//英雄等级
		public int			hero_exp;			// 英雄经验值
		
		public short		vip_level;			//vip等级
		public bool			isCanGetDailyReward;//是否可领取每日奖励
		
		public int			fight_score;		//战分
		public int			golds;				//金币
		public int			credits;			//点券
		public int			prestige;			//声望值
		public short		head_icon;			//头像
		
		public short		online_reward;		//最高挂机时间
		public int			rank_clear_time;	//上次天梯清除的时间
		public int			rank_update_time;	//更新上次天梯排名时间
		public int			pvp_win;			//天梯胜利场数
		public int			pvp_lose;			//天梯失败场数
		
		public int			pvp_escape;			//中途退出场数
		public short		pvp_normal_win_times;//天梯今天已赢次数
        public short		pvp_elite_win_times;//天梯今日已赢次数
		public int			pvp_normal_hasgot;	//天梯领取次数，从1开始加
        public int			pvp_elite_hasgot;	//天梯领取次数，从1开始加
		public int          pvp_normal_max_win;	//天梯最多连胜场
        public int			pvp_elite_max_win;	//天梯最多连胜场
		
		public int			power;				//体力值
		public int			power_refresh_time_last;	//体力上次刷新时间
		public int			power_spring_level;	//体力泉水等级
		public string		Invite_code;		//邀请码
		public int			protectTime;		//保护的截止时间
		
		public int			self_expire;		//自身游戏币过期时间
		public int			trainer_expire;		//好友游戏币过期时间
		
		public int			server_timeStamp;	//服务器时间戳
		
		public short		strength;			//暗黑时代体力
		public int			strengthRefreshTime;//最后一次体力刷新时间
        
		public int		share_user_count;	//分享邀请码领取过的人数	
		public string	share_code;			//分享邀请码(唯一的，用于判断是否是自己的邀请码)
		
		
		/// <summary>
		/// game_server_IP and chat_server_IP hold the int form produced by Str2IP, not the text.
		/// </summary>
		public int			game_server_id;
		public int			game_server_IP;
		public ushort		game_server_port;
		public short		game_server_type;
		public int			chat_server_id;
		public int			chat_server_IP;
		public ushort		chat_server_port;
		public short		chat_server_type;

        public LOGIN_REWARD_TYPE reward_type;
        public int reward_value;
        public int sign_tag;
        public int sign_day;

        /// <summary>
        /// These lists are filled by appending in FromBytes, so a reused instance keeps earlier
        /// entries.
        /// </summary>
        public List<int> story_bitmap = new List<int>();
        public List<int> tutorial_bitmap = new List<int>();
		
		
		public override void FromBytes(byte[] data, int startIndex)
		{
			// The first 201 bytes from startIndex hold everything through len_ip, so the game
			// server IP text starts at startIndex + 201.
			int dataIndex = startIndex;
			
			//## 以下下发 ##
			user_id = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;

			// The 32-byte session slot is parsed with Tools.ParseString and, unlike nick_name, is
			// not trimmed at '\0' here.
			session = Tools.ParseString(data, dataIndex, 32);
			dataIndex += 32;
			
			account_type = data[dataIndex];
			dataIndex++;
			
			registerTime = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;
			
			User_Switch = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;

            // 英雄类型
            hero_type = data[dataIndex];
            dataIndex ++;
			
			//## 以下客户端解析 ##
			nick_name = Tools.ParseString(data, dataIndex, 20);
			dataIndex += 20;

            // If the parsed name holds a '\0', it is cut at the first one. For example, "Ann"
            // followed by zeros becomes "Ann"; a name with none is kept whole.
            int endIndex = nick_name.IndexOf('\0');
            if (endIndex < nick_name.Length && endIndex >= 0)
            {
                nick_name = nick_name.Substring(0, endIndex);
            }
			
			// From here the fields are fixed-size integers in platform byte order. Each read must
			// advance dataIndex by exactly its width, or every later field shifts.
			hero_level = BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;
			
			hero_exp = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;


			vip_level = BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;

			// Any non-zero byte counts as true.
			isCanGetDailyReward = data[dataIndex++] > 0 ? true : false;
			
			fight_score = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;
			
			golds = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;
			
			credits = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;
			
			prestige = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;
			
			head_icon = BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;
			
			online_reward = BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;

			rank_clear_time = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;
			
			rank_update_time = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;
			
			pvp_win = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;
			
			pvp_lose = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;
			
			pvp_escape = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;

			pvp_normal_win_times = BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;

			pvp_elite_win_times = BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;

			pvp_normal_hasgot = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;

			pvp_elite_hasgot = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;
			
			// The two max-win counts take 2 bytes each on the wire, though the fields are ints.
			pvp_normal_max_win = BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;

			pvp_elite_max_win = BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;
			
			power = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;
			
			power_refresh_time_last = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;
			
			// Also 2 bytes, widened into an int.
			power_spring_level = BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;

			// 接收邀请码数据
			Invite_code = Tools.ParseString(data, dataIndex, 12);
			dataIndex += 12;

			protectTime = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;

			self_expire = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;

            trainer_expire = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;
			
			server_timeStamp = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;

			strength = BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;

			strengthRefreshTime = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;
			
			share_user_count = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;
			
			share_code = Tools.ParseString(data, dataIndex, 12);
			dataIndex += 12;
			
			game_server_id = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;
			// The port arrives as an Int16 and is cast back to ushort, which keeps the bits. So
			// 40000, read as -25536, becomes 40000 again.
			game_server_port = (ushort)BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;
			game_server_type = BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;
			// The IP text is length-prefixed. A 13-byte string moves the next field,
			// chat_server_id, to startIndex + 214.
			short len_ip = BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;
			string ip = Tools.ParseString(data, dataIndex, len_ip);
			dataIndex += len_ip;
			// The string is converted by Str2IP on the shared GlobalDef.pNetInstance.
			game_server_IP = GlobalDef.pNetInstance.Str2IP(ip);
			
			chat_server_id = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;
			chat_server_port = (ushort)BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;
			chat_server_type = BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;
			
			short len_ip2 = BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;
			// ip2 is kept in a local and converted only after sign_tag and sign_day are read, so
			// those two follow the chat IP text directly on the wire.
			string ip2 = Tools.ParseString(data, dataIndex, len_ip2);
			dataIndex += len_ip2;

			sign_tag = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;

            sign_day = BitConverter.ToInt32(data, dataIndex);
			dataIndex += 4;
			
			chat_server_IP = GlobalDef.pNetInstance.Str2IP(ip2);
			
			// The story bitmap count is 2 bytes, followed by 4 bytes per entry, so a count of 3
			// consumes 14 bytes. A zero or negative count adds nothing.
			int sCount = BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;
			for(int i = 0;i < sCount;i++)
			{
				int bitmap = BitConverter.ToInt32(data, dataIndex);
				dataIndex += 4;
				story_bitmap.Add(bitmap);
			}

			// Tutorial bitmaps follow the same count-then-entries layout, and the count is logged
			// as a warning before reading.
			int tCount = BitConverter.ToInt16(data, dataIndex);
			dataIndex += 2;
            NetLog.LogWarning("  tutorial_bitmap_count : " + tCount);
			for(int i = 0;i < tCount;i++)
			{
				int bitmap = BitConverter.ToInt32(data, dataIndex);
				dataIndex += 4;
				tutorial_bitmap.Add(bitmap);
			}
			
			return;
		}
    }
}

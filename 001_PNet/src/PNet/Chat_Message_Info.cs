/*
 * Enum of three chat kinds, each with an uppercase alias, and a struct describing one chat
 * message.
 */
using System.Timers;
using UnityEngine;

namespace PNet
{
	public enum ChatType : int
	{
		///<summary>本地警告</summary>
		eLocalWarning	= 0,
		///<summary>普通聊天</summary>
		eNormalChat	= 1,
		///<summary>系统消息</summary>
		eSystem          =2,
		/// <summary>
		/// Aliases share values with the members above, so WARNING == eLocalWarning is true.
		/// </summary>
		WARNING = eLocalWarning,
		USER_MSG = eNormalChat,
		SYSTEM_MSG = eSystem,
	};

	public struct Chat_Message_Info
	{
		public int player_id;
		public string player_nick;
		public int player_level;
		public int time;
		public short chat_length;
		public string chat_msg;
		public ChatType chat_type;
	};
}

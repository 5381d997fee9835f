/*
 * Describes how an error code's message is shown. The row constructor reads nine entries: the
 * code, two Y/N flags around a target frame name, four channel labels and the message text. It
 * maps each label through a fixed table of Chinese names. The second constructor sets only the
 * code, the message and a chat channel chosen the same way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ErrorCodeAttTemplate
{
	public int m_iErrorCode;

	/// <summary>
	/// There are always four slots. The row constructor resets each slot to eEMS_UnUsed before
	/// matching labels.
	/// </summary>
	public eErrorMsgShowPos[] m_iShowMsgChannels = new eErrorMsgShowPos[4];

	public eChatMsgChannel m_iChatMsgChannel;
	public string m_strShowMsg;
	public bool m_bNeedRefrush;
	public string m_strAimFrame; //要跳转的目标面板
	public bool m_bAppearOnce; //是否提示一次
	
	
	public ErrorCodeAttTemplate(params object[] initobjs)
	{
		int num = 0;
		m_iErrorCode = (int)initobjs[num++];
		// Only the exact string "Y" gives true. "y", "N", an empty string or a null entry give
		// false.
		m_bNeedRefrush = ((string)initobjs[num++] == "Y" ? true : false);
		m_strAimFrame = (string)initobjs[num++];
		m_bAppearOnce = ((string)initobjs[num++] == "Y" ? true : false);
		//初始化“显示通道1~4” 
		for (int i = 0; i < 4; ++i)
		{
			m_iShowMsgChannels[i] = eErrorMsgShowPos.eEMS_UnUsed;
		}
		for (int i = 0; i < 4; ++i)
		{
			// Labels must match exactly. Extra spaces, unknown text or a null label match no case,
			// so the slot stays eEMS_UnUsed.
			string chanle = (string)initobjs[num++];
			switch(chanle)
			{
			case "淡入信息绿": m_iShowMsgChannels[i]= eErrorMsgShowPos.eEMS_FadeInMsgSuccess; break;
			case "淡入信息红": m_iShowMsgChannels[i]= eErrorMsgShowPos.eEMS_FadeInMsgFailed; break;
			case "淡入信息红2": m_iShowMsgChannels[i]= eErrorMsgShowPos.eEMS_FadeInMsgFS; break;
			case "对话框": 		m_iShowMsgChannels[i]= eErrorMsgShowPos.eEMS_TanChuKuang; break;
			case "系统聊天栏": 	m_iShowMsgChannels[i]= eErrorMsgShowPos.eEMS_XiTongLiaoTian; break;
			case "公告上": 		m_iShowMsgChannels[i]= eErrorMsgShowPos.eEMS_GongGaoLanShang; break;
			case "公告下":   m_iShowMsgChannels[i]= eErrorMsgShowPos.eEMS_GongGaoLanXia; break;
			case "普通聊天栏":	m_iShowMsgChannels[i]= eErrorMsgShowPos.eEMS_PuTongTiaoTian; break;
			case "系统信息栏":   m_iShowMsgChannels[i]= eErrorMsgShowPos.eEMS_XinXiLan; break;
			case "走马灯":   m_iShowMsgChannels[i]= eErrorMsgShowPos.eEMS_ZouMaDeng; break;
			}
		}
		m_strShowMsg = (string)initobjs[num++];
	}
	static Dictionary<string, int> mc = null;
	static Dictionary<string, int> md = null;

	//系统信息使用
	public ErrorCodeAttTemplate(int errorCode, string channel, string msg)
	{
		// On this path the four show slots are not reset to eEMS_UnUsed, the flags stay false, and
		// an unmatched channel keeps eCMT_UnUsed.
		m_iErrorCode = errorCode;
		m_strShowMsg = msg;
		m_iChatMsgChannel = eChatMsgChannel.eCMT_UnUsed;
		switch (channel)
		{
		case "大喇叭":    m_iChatMsgChannel = eChatMsgChannel.eCMT_DaLaBa; break;
		case "游戏世界":  m_iChatMsgChannel = eChatMsgChannel.eCMT_YouXiWorld; break;
		case "大厅":      m_iChatMsgChannel = eChatMsgChannel.eCMT_DaTing; break;
		case "房间":      m_iChatMsgChannel = eChatMsgChannel.eCMT_Room; break;
		case "队伍":      m_iChatMsgChannel = eChatMsgChannel.eCMT_Team; break;
		case "公会":      m_iChatMsgChannel = eChatMsgChannel.eCMT_Guild; break;
		case "密语":      m_iChatMsgChannel = eChatMsgChannel.eCMT_Private; break;
		case "GMV1":      m_iChatMsgChannel = eChatMsgChannel.eCMT_GMV1; break;
		case "GMV2":      m_iChatMsgChannel = eChatMsgChannel.eCMT_GMV2; break;
		case "系统黄":    m_iChatMsgChannel = eChatMsgChannel.eCMT_SystemY; break;
		case "系统红":    m_iChatMsgChannel = eChatMsgChannel.eCMT_SystemR; break;
		case "系统走马灯":  m_iChatMsgChannel = eChatMsgChannel.eCMT_SystemZMD; break;
		case "系统信息":  m_iChatMsgChannel = eChatMsgChannel.eCMT_SystemXX; break;
		}
	}
}

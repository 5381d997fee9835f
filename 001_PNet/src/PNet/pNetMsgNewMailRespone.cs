/*
 * Decodes a server-pushed mail record from a byte buffer into m_mailInfo, reading fields in a
 * fixed order from startIndex. The order is a 32-byte hash, a 32-byte sender name, sender id, mail
 * type, attachment flag, a length-prefixed attachment string, length-prefixed title and body, send
 * time and a show flag. When the attachment flag is set, the attachment string is split on '-'
 * according to the mail type, and each branch maps its pieces into different m_mailInfo fields.
 * Parse errors inside a branch's try block are logged and reported through GlobalDef.pNetInstance,
 * and decoding then continues with the title.
 */
using System;
using UnityEngine;

namespace PNet
{
	public class pNetMsgNewMailRespone  : pNetMessage
	{
		
		/// <summary>
		/// Filled in place by FromBytes and never reset, so decoding twice into the same instance
		/// keeps any earlier field that the second mail type does not set.
		/// </summary>
		public HiccupMailInfo m_mailInfo = new HiccupMailInfo();
		
		public pNetMsgNewMailRespone()
		{
			msgId = (int)Dgn.pNetMessageID.msg_id_new_mail_respone;
		}
		
		#region encode/decode

		/// <summary>
		/// Every integer is read with BitConverter in the machine's byte order. curOff advances
		/// past each field whether or not its value is used, which keeps later fields aligned.
		/// </summary>
		public override void FromBytes (byte[] data, int startIndex)
		{
			int curOff = startIndex;

			// Only fromName is cut at a NUL below; the hash keeps whatever ParseString returns for
			// all 32 bytes.
			m_mailInfo.mailHash = Tools.ParseString(data, curOff, 32);
			curOff += 32;
			
			m_mailInfo.fromName = Tools.ParseString(data, curOff, 32);
			curOff += 32;
			// Cuts the fixed 32-byte field at its first NUL, so "Ann" followed by NUL padding
			// becomes "Ann"; with no NUL the full string is kept.
			int index = m_mailInfo.fromName.IndexOf('\0');
			if(index >= 0)
			{
				m_mailInfo.fromName = m_mailInfo.fromName.Substring(0,index);
			}
			
			m_mailInfo.fromID = System.BitConverter.ToInt32(data, curOff);
			curOff += 4;
			
            m_mailInfo.mailType = data[curOff];
			curOff+=1;
			
			byte attachFlag = data[curOff];
			curOff+=1;
			// Only a flag byte of exactly 1 counts as an attachment; any other value leaves the
			// attachment text below unparsed.
			m_mailInfo.hasAttach = attachFlag==1?true:false;
			
			// Two-byte length of the attachment text; a zero or negative length skips it without
			// moving curOff, so the title length is read next.
			Int16 attachLen = System.BitConverter.ToInt16(data, curOff);
			curOff+=2;
			if(attachLen > 0)
			{
				string attachInfo = Tools.ParseString(data, curOff, attachLen);
				// Advanced before any parsing, so the title offset stays correct even when
				// hasAttach is false and the text is ignored.
				curOff += attachLen;

				NetLog.Log("----rewardItem : "+attachInfo);
				if(m_mailInfo.hasAttach)
				{
					// Each branch consumes the text one '-' field at a time: take everything up to
					// the next dash, then drop through it. A missing dash makes IndexOf return -1
					// and Substring throw, and where the splitting sits outside the try, as here,
					// that exception is not handled in this method.
					if(m_mailInfo.mailType == (int)HICCUP_MAIL_TYPE.SYSTEM_REWARD)
					{
						string s = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
						
						string t = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
						
						// Parsed before the try, so a non-numeric second field is not caught here.
						int type = int.Parse(t);
						
						string id = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
						
						string timeOut = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
						
						string m = attachInfo.Substring(0);
						
						// If an int.Parse throws, the assignments already made keep their new
						// values and the rest keep their old ones. The error is logged and
						// reported, and decoding moves on to the title.
						try
						{
							// Five fields: count, type, id, timeout and a last value; for example
							// "5-6-1001-86400-2" gives attachAccount 5, attachType 6, attachID
							// 1001, TimeOutDate 86400 and attachBigType 2.
							m_mailInfo.attachAccount = int.Parse(s);
							m_mailInfo.attachType = int.Parse(t);

							// For types 0 and 1, attachID is the type itself and the id field is
							// ignored. For 4, 6 and 11 it is parsed from the id field, and for any
							// other type attachID keeps its previous value.
							if(type == 0||type == 1)
							{
								m_mailInfo.attachID = type;
							}
							else if(type == 6||type == 4||type == 11)
							{
								m_mailInfo.attachID = int.Parse(id);
							}

							m_mailInfo.TimeOutDate = int.Parse(timeOut);
							m_mailInfo.attachBigType = int.Parse(m);
						}
						catch (Exception ex)
						{
							NetLog.LogError("[pNetMsgGetMailRespone error]: " + ex.Message);
							GlobalDef.pNetInstance.SendLogExceptionMsg("[Watson exception ] " + DateTime.Now + "  " + ex.Message);
						}
					}
					else if (m_mailInfo.mailType == (int)HICCUP_MAIL_TYPE.FANS_ADD
					         ||m_mailInfo.mailType == (int)HICCUP_MAIL_TYPE.GIFT_FROM_FRIENDS
					         ||m_mailInfo.mailType == (int)HICCUP_MAIL_TYPE.ASK_FROM_FRIENDS)
					{
						// Seven fields in order: sender id, head, name, timeout, random int,
						// social type and vip. The name is copied as text and the rest go through
						// int.Parse.
						string eid = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
						
						string pid = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
						
						string name = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
						
						string timeOut = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
						
						string rInt = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);

						string sType = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);

						string vip = attachInfo.Substring(0);

						try
						{
							m_mailInfo.fromPlayerID = int.Parse(eid);
							m_mailInfo.fromPlayerName = name;
							m_mailInfo.formPlayerHead = int.Parse(pid);
							m_mailInfo.TimeOutDate = int.Parse(timeOut);
							m_mailInfo.randomInt = int.Parse(rInt);
							m_mailInfo.vipLevel = int.Parse(vip);
							m_mailInfo.social_type = int.Parse(sType);
						}
						catch (Exception ex)
						{
							NetLog.LogError("[pNetMsgGetMailRespone error]: " + ex.Message);
							GlobalDef.pNetInstance.SendLogExceptionMsg("[Watson exception ] " + DateTime.Now + "  " + ex.Message);
						}
					}
					else if(m_mailInfo.mailType == (int)HICCUP_MAIL_TYPE.ACCEPT_ADD_AS_FANS)
					{
						// Nine fields. The first is read only to advance past it and is never
						// stored. Type and count come before the timeout, while sender id, head
						// and name follow the random int.
						string first = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
						
						string t = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
						
						string i = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
						
						string timeOut = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
						
						string rInt = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);

						string eid = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);

						string HeadPic = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);

						string pname = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);

						string vip = attachInfo.Substring(0);

						try
						{
							m_mailInfo.fromPlayerID = int.Parse(eid);
							m_mailInfo.fromPlayerName = pname;
							m_mailInfo.TimeOutDate = int.Parse(timeOut);
							m_mailInfo.randomInt = int.Parse(rInt);
							m_mailInfo.attachType = int.Parse(t);
							m_mailInfo.attachAccount = int.Parse(i);
							m_mailInfo.formPlayerHead = int.Parse(HeadPic);
							m_mailInfo.vipLevel = int.Parse(vip);
						}
						catch (Exception ex)
						{
							NetLog.LogError("[pNetMsgGetMailRespone error]: " + ex.Message);
							GlobalDef.pNetInstance.SendLogExceptionMsg("[Watson exception ] " + DateTime.Now + "  " + ex.Message);
						}
					}
					else if(m_mailInfo.mailType == (int)HICCUP_MAIL_TYPE.ITEM_REWARD)
					{
						// Four fields with the type first; for example "3-1001-5-86400" sets
						// attachType 3, attachID 1001, attachAccount 5 and TimeOutDate 86400.
						string t = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
						
						string id = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
						
						string s = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
						
						string timeOut = attachInfo.Substring(0);
						
						try
						{
							m_mailInfo.attachID = int.Parse(id);
							m_mailInfo.attachType = int.Parse(t);
							m_mailInfo.attachAccount = int.Parse(s);
							m_mailInfo.TimeOutDate = int.Parse(timeOut);
						}
						catch (Exception ex)
						{
							NetLog.LogError("[pNetMsgGetMailRespone error]: " + ex.Message);
							GlobalDef.pNetInstance.SendLogExceptionMsg("[Watson exception ] " + DateTime.Now + "  " + ex.Message);
						}
					}
					else if(m_mailInfo.mailType == (int)HICCUP_MAIL_TYPE.GET_IN_ATTACK_BATTLE_LOG)
					{
						// Unlike most other branches, the splitting here sits inside the try, so a
						// short or malformed battle log is logged and reported instead of leaving
						// the method.
						try
						{
							// The first six fields land by position in result, randomInt,
							// fromPlayerID, fromPlayerName, formPlayerHead and level, whatever
							// their local names suggest.
							string hFromPlayerID = attachInfo.Substring(0, attachInfo.IndexOf("-"));
							attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
							
							string hAttackedPlayerID = attachInfo.Substring(0, attachInfo.IndexOf("-"));
							attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
							
							string hLFromPlayerName = attachInfo.Substring(0, attachInfo.IndexOf("-"));
							attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
							
							string hRFromPlayerName = attachInfo.Substring(0, attachInfo.IndexOf("-"));
							attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
							
							string hFromPlayerHead = attachInfo.Substring(0, attachInfo.IndexOf("-"));
							attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
							
							string hRFromPlayerHead = attachInfo.Substring(0, attachInfo.IndexOf("-"));
							attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
							
							string[] hsoldierid = {string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
							string[] hsoldierlevel = {string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
							string[] hSoldierSkillLevel1 = {string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
							string[] hSoldierSkillLevel2 = {string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
							string[] hweapon = {string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
							string[] harmor = {string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
							string[] hornament = {string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
							string[] hMagic = {string.Empty, string.Empty, string.Empty};
							
							// Five slots, each with seven dash-terminated values (id, level, two
							// skill levels, weapon, armor, ornament), so 35 fields are consumed
							// here in slot order.
							for(int i = 0; i < 5; i++)
							{
								hsoldierid[i] = attachInfo.Substring(0, attachInfo.IndexOf("-"));
								attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
								
								hsoldierlevel[i] = attachInfo.Substring(0, attachInfo.IndexOf("-"));
								attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
								
								hSoldierSkillLevel1[i] = attachInfo.Substring(0, attachInfo.IndexOf("-"));
								attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
								
								hSoldierSkillLevel2[i] = attachInfo.Substring(0, attachInfo.IndexOf("-"));
								attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
								
								hweapon[i] = attachInfo.Substring(0, attachInfo.IndexOf("-"));
								attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
								
								harmor[i] = attachInfo.Substring(0, attachInfo.IndexOf("-"));
								attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
								
								hornament[i] = attachInfo.Substring(0, attachInfo.IndexOf("-"));
								attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
							}
							
							//兼容两种value
							string hEnergyValue = attachInfo.Substring(0, attachInfo.IndexOf("-"));
							attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
							string hOriginEnergyValue = "0";
							string hOriginGoldValue ="0";
							// For example "120,300" gives energy 120 and gold 300, while "120"
							// gives energy 120 and leaves gold at "0".
							if(hEnergyValue.Contains(","))
							{
								//兼容老版本修改的字段
								string[] i_array = hEnergyValue.Split(',');
								hOriginEnergyValue = i_array[0];
								hOriginGoldValue = i_array[1];
							}
							else
							{
								hOriginEnergyValue = hEnergyValue;
							}

							string hFormVip = attachInfo.Substring(0, attachInfo.IndexOf("-"));
							attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
							
							// When no dash follows (IndexOf -1) or the dash comes first, the
							// remainder is taken whole and attachInfo is not shortened, so the
							// magic loop below starts from the same text.
							int hPos = attachInfo.IndexOf("-");
							
							string isStrikeBack = string.Empty;
							
							if(hPos <= 0)
							{
								isStrikeBack = attachInfo.Substring(0);
							}
							else
							{
								isStrikeBack = attachInfo.Substring(0, attachInfo.IndexOf("-"));
								attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
							}
							
							// Reads up to three magic ids, and the last one may have no trailing
							// dash. Once the text runs out, the remaining slots get an empty
							// string, which int.Parse rejects further down, so all three ids must
							// be present for BattleLogType to be set.
							for(int i = 0;i < 3;i++)
							{
								if(attachInfo.IndexOf("-") <= 0)
								{
									hMagic[i] = attachInfo.Substring(0);
									attachInfo = string.Empty;
								}
								else
								{
									hMagic[i] = attachInfo.Substring(0, attachInfo.IndexOf("-"));
									attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
								}
							}
							
							string hBattleLogType = string.Empty;
							
							// For example, a tail of "7-8-9" leaves nothing after the third id and
							// gives type 0, while "7-8-9-2" gives 2.
							if(attachInfo == string.Empty) //Battle Log Type 和 1.2.2 的版本一样，做超过预期的容错处理。
							{
								hBattleLogType = "0";
							}
							else
							{
								hBattleLogType = attachInfo.Substring(0);
							}

							m_mailInfo.result = int.Parse(hFromPlayerID);
							m_mailInfo.randomInt = int.Parse(hAttackedPlayerID);
							m_mailInfo.fromPlayerID = int.Parse(hLFromPlayerName);
							m_mailInfo.fromPlayerName = hRFromPlayerName;
							m_mailInfo.formPlayerHead = int.Parse(hFromPlayerHead);
							m_mailInfo.level = int.Parse(hRFromPlayerHead);
							// The arrays are replaced rather than reused, so each decode gives the
							// mail its own five-element arrays.
							m_mailInfo.soldierID = new int[5];
							m_mailInfo.soldierLevel = new int[5];
							m_mailInfo.soldier_skill_level_1 = new int[5];
							m_mailInfo.soldier_skill_level_2 = new int[5];
							m_mailInfo.weapon = new int[5];
							m_mailInfo.armor = new int[5];
							m_mailInfo.ornament = new int[5];
							
							for(int i = 0;i < 5;i++)
							{
								m_mailInfo.soldierID[i] = int.Parse(hsoldierid[i]);
								m_mailInfo.soldierLevel[i] = int.Parse(hsoldierlevel[i]);
								m_mailInfo.soldier_skill_level_1[i] = int.Parse(hSoldierSkillLevel1[i]);
								m_mailInfo.soldier_skill_level_2[i] = int.Parse(hSoldierSkillLevel2[i]);
								m_mailInfo.weapon[i] = int.Parse(hweapon[i]);
								m_mailInfo.armor[i] = int.Parse(harmor[i]);
								m_mailInfo.ornament[i] = int.Parse(hornament[i]);
							}
							
							m_mailInfo.TakenEngreyVaule = int.Parse(hOriginEnergyValue);
							m_mailInfo.TakenGoldValue = int.Parse(hOriginGoldValue);
							m_mailInfo.vipLevel = int.Parse(hFormVip);
							m_mailInfo.isStrikeBack = int.Parse(isStrikeBack); //0 出击 1 反击
							
							m_mailInfo.MagicIds = new int[3];
							
							for(int i = 0;i < 3;i++)
							{
								m_mailInfo.MagicIds[i] = int.Parse(hMagic[i]);
							}
							m_mailInfo.BattleLogType = int.Parse(hBattleLogType);

							HLog.LogError("[CTX]--------- pNetMsgNewMailRespone  hash: " + m_mailInfo.mailHash + "  name: " + 
							              m_mailInfo.fromPlayerName + "  type: " + m_mailInfo.BattleLogType + "  energy: " + 
							              m_mailInfo.TakenEngreyVaule  + "  gold: " + m_mailInfo.TakenGoldValue);

						}
						catch (Exception ex)
						{
							NetLog.LogError("[pNetMsgGetMailRespone error]: " + ex.Message);
							GlobalDef.pNetInstance.SendLogExceptionMsg("[Watson exception ] " + DateTime.Now + "  " + ex.Message);
						}
					}
                    else if (m_mailInfo.mailType == (int)HICCUP_MAIL_TYPE.ACTIVITY_REWARD)
                    {
                        // Same layout as the system reward without the trailing value: count,
                        // type, id, timeout. The type is parsed before the try, and attachID
                        // follows the same type rule as the system-reward branch.
                        string s = attachInfo.Substring(0, attachInfo.IndexOf("-"));
                        attachInfo = attachInfo.Substring(attachInfo.IndexOf("-") + 1);

                        string t = attachInfo.Substring(0, attachInfo.IndexOf("-"));
                        attachInfo = attachInfo.Substring(attachInfo.IndexOf("-") + 1);

                        int type = int.Parse(t);

                        string id = attachInfo.Substring(0, attachInfo.IndexOf("-"));
                        attachInfo = attachInfo.Substring(attachInfo.IndexOf("-") + 1);

                        string timeOut = attachInfo.Substring(0);

                        try
                        {
                            m_mailInfo.attachAccount = int.Parse(s);
                            m_mailInfo.attachType = int.Parse(t);
                            if (type == 0 || type == 1)
                            {
                                m_mailInfo.attachID = type;
                            }
                            else if (type == 6 || type == 4 || type == 11)
                            {
                                m_mailInfo.attachID = int.Parse(id);
                            }

                            m_mailInfo.TimeOutDate = int.Parse(timeOut);
                        }
                        catch (Exception ex)
                        {
                            HLog.LogError("[pNetMsgGetMailRespone error]: " + ex.Message);
                            GlobalDef.pNetInstance.SendLogExceptionMsg("[Watson exception ] " + DateTime.Now + "  " + ex.Message);
                        }
                    }
                    else if(m_mailInfo.mailType == (int)HICCUP_MAIL_TYPE.INVITE_JOIN_ARENA)
					{
						// Only rank type 1 carries a payload of head, nickname, level and ranking;
						// any other value leaves these fields as they were. The rank itself is
						// parsed outside the try.
						string rank = attachInfo.Substring(0, attachInfo.IndexOf("-"));
						attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
						int rankType = int.Parse(rank);
						if(rankType == 1)
						{
							string headPic = attachInfo.Substring(0, attachInfo.IndexOf("-"));
							attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
							string nickName = attachInfo.Substring(0, attachInfo.IndexOf("-"));
							attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
							string level = attachInfo.Substring(0, attachInfo.IndexOf("-"));
							attachInfo = attachInfo.Substring(attachInfo.IndexOf("-")+1);
							string ranking = attachInfo.Substring(0);
							
							try
							{
								m_mailInfo.attachType = int.Parse(rank);
								m_mailInfo.formPlayerHead = int.Parse(headPic);
								m_mailInfo.fromPlayerName = nickName;
								m_mailInfo.level = int.Parse(level);
								m_mailInfo.ranking = int.Parse(ranking);
							}
							catch (Exception ex)
							{
								NetLog.LogError("[pNetMsgGetMailRespone error]: " + ex.Message);
								GlobalDef.pNetInstance.SendLogExceptionMsg("[Watson exception ] " + DateTime.Now + "  " + ex.StackTrace);
							}
							
							// Runs after the try, so it logs the raw strings even when parsing
							// failed.
							NetLog.LogWarning(" strType : "+rank+" headPic : "+headPic+" nickName : "+nickName+" level : "+level+" ranking : "+ranking);
						}
					}
				}						
			}

			// Read right after the attachment text; a zero length leaves mailTitle unchanged.
			Int16 titleLen = System.BitConverter.ToInt16(data, curOff);
			curOff+=2;
			if(titleLen > 0)
			{
				m_mailInfo.mailTitle = Tools.ParseString(data, curOff, titleLen);
			}
			curOff += titleLen;
			
			
			// A 2-byte length widened to int. Exactly zero marks the mail as having no body and
			// leaves mailContent unchanged.
			int bodyLen = System.BitConverter.ToInt16(data, curOff);
			curOff+=2;
			if(bodyLen == 0)
			{
				m_mailInfo.bHasContent = false;
			}
			else
			{
				m_mailInfo.bHasContent = true;
				m_mailInfo.mailContent = Tools.ParseString(data, curOff, bodyLen);
				NetLog.Log("----mailContent : "+m_mailInfo.mailContent);
			}
			curOff += bodyLen;
			
			
			// Read as a 32-bit int straight after the body.
			m_mailInfo.sendTime = System.BitConverter.ToInt32(data, curOff);
			curOff+=4;
			
			// Last byte of the record, and only the value 1 turns showContent on. The
			// post-increment leaves curOff past the record, though the offset is not returned.
			byte showFlag = data[curOff++];
			m_mailInfo.showContent = showFlag==1?true:false;
		}

		
		#endregion
		
	}
}

/*
 * Encodes and decodes mailbox messages: a reply listing mails, a request and reply for collecting
 * one mail's items, and a request and reply for handling a batch of mails by hash. Mails and batch
 * entries are keyed by a fixed 32-byte hash field. Requests write that hash as UTF-8, cut or
 * zero-padded to 32 bytes, and replies read it back with Tools.ParseString. The mail list reply
 * decodes a fixed head per mail plus length-prefixed title, content and reward text, then splits
 * the reward text on '-' into fields whose layout depends on mailType. Reply classes append to
 * lists created with the instance, so a second FromBytes call on the same instance adds to the
 * earlier entries.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PNet
{
    /// <summary>
    /// Reply holding the mails of the mailbox: mailCount comes first, then that many
    /// variable-length records, each added to m_mailInfos in wire order.
    /// </summary>
    public class pNetMsgGetMailRespone : pNetMessage
    {
        public short mailCount;
        public List<HiccupMailInfo> m_mailInfos = new List<HiccupMailInfo>();

        public pNetMsgGetMailRespone()
        {
            this.msgId = 10186;
        }

        public override void FromBytes(byte[] data, int startIndex)
        {
            int index = startIndex;
            // mailCount is a short; zero or a negative value skips the loop and leaves m_mailInfos
            // as it was.
            this.mailCount = BitConverter.ToInt16(data, index);
            index += 2;
            HLog.LogError("------mail count : " + this.mailCount);
            for (int i = 0; i < this.mailCount; i++)
            {
                // Each mail holds: hash 32, read flag 1, sender name 32, sender id 4, mailType 1,
                // title length 2 plus title, content length 2 plus content, send time 4, show flag
                // 1, attach flag 1, and reward length 2 plus reward text. A mail with a 5-byte
                // title, no content and no reward text therefore takes 87 bytes.
                HiccupMailInfo item = new HiccupMailInfo();
                // The hash is a fixed 32-byte field; 0x20 on the next line is the same 32.
                item.mailHash = Tools.ParseString(data, index, 32);
                index += 0x20;
                byte readFlag = data[index];
                index++;
                // Only the byte value 1 counts as read, and any other value gives false;
                // showContent and hasAttach below follow the same rule.
                item.isRead = readFlag == 1;
                item.fromName = Tools.ParseString(data, index, 0x20);
                index += 0x20;
                // The name field is a fixed 32 bytes. If the parsed text holds a NUL, everything
                // from it on is dropped, so "Ann" followed by NULs becomes "Ann".
                int nullPos = item.fromName.IndexOf('\0');
                if (nullPos >= 0)
                {
                    item.fromName = item.fromName.Substring(0, nullPos);
                }
                item.fromID = BitConverter.ToInt32(data, index);
                index += 4;
                item.mailType = data[index];
                index++;
                // The title, content and reward lengths are shorts handed to ParseString as byte
                // counts.
                short titleLength = BitConverter.ToInt16(data, index);
                index += 2;
                // A zero or negative title length skips the title without moving index, and
                // mailTitle is not assigned.
                if (titleLength > 0)
                {
                    item.mailTitle = Tools.ParseString(data, index, titleLength);
                    index += titleLength;
                }
                short contentLength = BitConverter.ToInt16(data, index);
                index += 2;
                // Only a length of exactly zero marks no content; any other value is handed to
                // ParseString and added to index.
                if (contentLength == 0)
                {
                    item.bHasContent = false;
                }
                else
                {
                    item.bHasContent = true;
                    item.mailContent = Tools.ParseString(data, index, contentLength);
                    index += contentLength;
                    NetLog.Log("----mailContent : " + item.mailContent);
                }
                item.sendTime = BitConverter.ToInt32(data, index);
                index += 4;
                // The post-increment reads the flag and advances index in one step.
                byte showFlag = data[index++];
                item.showContent = showFlag == 1;
                byte attachFlag = data[index];
                index++;
                item.hasAttach = attachFlag == 1;
                NetLog.Log("----hasAttach : " + item.hasAttach);
                short rewardLength = BitConverter.ToInt16(data, index);
                index += 2;
                // The reward bytes are consumed whenever the length is positive, even if hasAttach
                // is false or mailType matches no branch below, so the next mail still starts at
                // the right offset.
                if (rewardLength > 0)
                {
                    string rewardText = Tools.ParseString(data, index, rewardLength);
                    index += rewardLength;
                    NetLog.Log("----rewardItem : " + rewardText);
                    // The reward text is split on '-' one field at a time: each step takes the
                    // text before the first dash and keeps the text after it. Where a needed dash
                    // is missing, IndexOf returns -1 and Substring throws
                    // ArgumentOutOfRangeException.
                    if (item.hasAttach)
                    {
                        // mailType 1 layout is account-type-id-timeout-bigType. For
                        // "500-6-1234-0-2" this gives attachAccount 500, attachType 6, attachID
                        // 1234, TimeOutDate 0 and attachBigType 2.
                        if (item.mailType == 1)
                        {
                            // These splits and the parse of the type field sit outside the try, so
                            // their exceptions are not handled by the catch below and leave
                            // FromBytes.
                            string accountText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string typeText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            int attachTypeValue = int.Parse(typeText);
                            string idText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string timeoutText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string bigTypeText = rewardText.Substring(0);
                            try
                            {
                                // attachType is parsed from the same text as attachTypeValue
                                // above, so both hold the same number.
                                item.attachType = int.Parse(typeText);
                                item.attachAccount = int.Parse(accountText);
                                // attachID depends on the type. For 0 or 1 it is the type value
                                // itself, for 4, 6 or 11 it is the parsed id field, and for any
                                // other type it keeps its previous value while the id field is
                                // ignored.
                                if ((attachTypeValue == 0) || (attachTypeValue == 1))
                                {
                                    item.attachID = attachTypeValue;
                                }
                                else if ((attachTypeValue == 6) || ((attachTypeValue == 4) || (attachTypeValue == 11)))
                                {
                                    item.attachID = int.Parse(idText);
                                }
                                item.TimeOutDate = int.Parse(timeoutText);
                                item.attachBigType = int.Parse(bigTypeText);
                            }
                            catch (Exception exception)
                            {
                                // A parse failure is logged and passed to SendLogExceptionMsg,
                                // then decoding goes on. Fields assigned before the failing parse
                                // keep their values, and the mail is still added at the end of the
                                // loop.
                                NetLog.LogError("[pNetMsgGetMailRespone error]: " + exception.Message);
                                GlobalDef.pNetInstance.SendLogExceptionMsg("[Watson exception ] " + DateTime.Now + "  " + exception.Message);
                            }
                        }
                        else if ((item.mailType == 2) || ((item.mailType == 6) || (item.mailType == 7)))
                        {
                            // mailTypes 2, 6 and 7 share one layout:
                            // playerId-head-name-timeout-random-social-vip, with everything after
                            // the sixth dash taken as vip. The name is cut at the next dash, so a
                            // name holding '-' shifts every later field.
                            string playerIdText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string headText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string nameText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string timeoutText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string randomText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string socialText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string vipText = rewardText.Substring(0);
                            try
                            {
                                item.fromPlayerID = int.Parse(playerIdText);
                                // The name is stored as raw text without a parse, so this
                                // assignment cannot fail.
                                item.fromPlayerName = nameText;
                                item.formPlayerHead = int.Parse(headText);
                                item.TimeOutDate = int.Parse(timeoutText);
                                item.randomInt = int.Parse(randomText);
                                item.social_type = int.Parse(socialText);
                                item.vipLevel = int.Parse(vipText);
                            }
                            catch (Exception exception)
                            {
                                NetLog.LogError("[pNetMsgGetMailRespone error]: " + exception.Message);
                                GlobalDef.pNetInstance.SendLogExceptionMsg("[Watson exception ] " + DateTime.Now + "  " + exception.Message);
                            }
                        }
                        else if (item.mailType == 3)
                        {
                            // mailType 3 reads nine fields: a leading one, then type, account,
                            // timeout, random, playerId, head and name, with vip as the remainder.
                            string firstText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string typeText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string accountText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string timeoutText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string randomText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string playerIdText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string headText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string nameText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string vipText = rewardText.Substring(0);
                            try
                            {
                                // The assignments run in a different order from the fields on the
                                // wire. When one parse fails, the assignments after it in this
                                // list do not run.
                                item.fromPlayerID = int.Parse(playerIdText);
                                item.fromPlayerName = nameText;
                                item.TimeOutDate = int.Parse(timeoutText);
                                item.randomInt = int.Parse(randomText);
                                item.attachType = int.Parse(typeText);
                                item.attachAccount = int.Parse(accountText);
                                item.formPlayerHead = int.Parse(headText);
                                item.vipLevel = int.Parse(vipText);
                            }
                            catch (Exception exception)
                            {
                                NetLog.LogError("[pNetMsgGetMailRespone error]: " + exception.Message);
                                GlobalDef.pNetInstance.SendLogExceptionMsg("[Watson exception ] " + DateTime.Now + "  " + exception.Message);
                            }
                        }
                        else if (item.mailType == 4)
                        {
                            // mailType 4 puts the type first, as type-id-account-timeout. Unlike
                            // types 1 and 8, it parses the id into attachID whatever the type
                            // value.
                            string typeText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string idText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string accountText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            // The timeout is the whole remainder after the third dash, so a
                            // further dash or field makes int.Parse fail into the catch.
                            string timeoutText = rewardText.Substring(0);
                            try
                            {
                                item.attachID = int.Parse(idText);
                                item.attachType = int.Parse(typeText);
                                item.attachAccount = int.Parse(accountText);
                                item.TimeOutDate = int.Parse(timeoutText);
                            }
                            catch (Exception exception)
                            {
                                NetLog.LogError("[pNetMsgGetMailRespone error]: " + exception.Message);
                                GlobalDef.pNetInstance.SendLogExceptionMsg("[Watson exception ] " + DateTime.Now + "  " + exception.Message);
                            }
                        }
                        else if (item.mailType == 5)
                        {
                            // For mailType 5 the splitting itself is inside the try, so a missing
                            // dash is logged like a bad number instead of leaving FromBytes.
                            try
                            {
                                // The layout is result, random, playerId, name, head and level.
                                // Next come five slots of seven fields each (soldier id, soldier
                                // level, two skill levels, weapon, armor, ornament). Then come
                                // taken, vip, strikeBack, up to three magic ids and an optional
                                // battle log type. The first 43 fields must each end with a dash.
                                string resultText = rewardText.Substring(0, rewardText.IndexOf("-"));
                                rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                string randomText = rewardText.Substring(0, rewardText.IndexOf("-"));
                                rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                string playerIdText = rewardText.Substring(0, rewardText.IndexOf("-"));
                                rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                string nameText = rewardText.Substring(0, rewardText.IndexOf("-"));
                                rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                string headText = rewardText.Substring(0, rewardText.IndexOf("-"));
                                rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                string levelText = rewardText.Substring(0, rewardText.IndexOf("-"));
                                rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                // These arrays start filled with empty strings; the loop below
                                // overwrites every slot before any parsing happens.
                                string[] soldierIds = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
                                string[] soldierLevels = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
                                string[] skillLevels1 = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
                                string[] skillLevels2 = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
                                string[] weapons = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
                                string[] armors = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
                                string[] ornaments = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
                                string[] magicIds = new string[] { string.Empty, string.Empty, string.Empty };
                                // Each pass takes the seven values of one slot, so slot k's values
                                // sit together before slot k+1.
                                for (int k = 0; k < 5; k++)
                                {
                                    soldierIds[k] = rewardText.Substring(0, rewardText.IndexOf("-"));
                                    rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                    soldierLevels[k] = rewardText.Substring(0, rewardText.IndexOf("-"));
                                    rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                    skillLevels1[k] = rewardText.Substring(0, rewardText.IndexOf("-"));
                                    rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                    skillLevels2[k] = rewardText.Substring(0, rewardText.IndexOf("-"));
                                    rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                    weapons[k] = rewardText.Substring(0, rewardText.IndexOf("-"));
                                    rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                    armors[k] = rewardText.Substring(0, rewardText.IndexOf("-"));
                                    rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                    ornaments[k] = rewardText.Substring(0, rewardText.IndexOf("-"));
                                    rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                }
                                // taken holds either "energy" or "energy,gold". "15,200" gives
                                // energy 15 and gold 200, while "15" gives energy 15 and leaves
                                // gold at "0".
                                string takenText = rewardText.Substring(0, rewardText.IndexOf("-"));
                                rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                string energyText = "0";
                                string goldText = "0";
                                // With more than one comma, only the first two parts are read.
                                if (takenText.Contains(","))
                                {
                                    char[] separator = new char[] { ',' };
                                    string[] takenParts = takenText.Split(separator);
                                    energyText = takenParts[0];
                                    goldText = takenParts[1];
                                }
                                else
                                {
                                    energyText = takenText;
                                }
                                string vipText = rewardText.Substring(0, rewardText.IndexOf("-"));
                                rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                // From here dashes become optional. IndexOf <= 0, meaning no dash
                                // or a dash at position 0, takes the remaining text whole.
                                int dashPos = rewardText.IndexOf("-");
                                string strikeBackText = string.Empty;
                                if (dashPos <= 0)
                                {
                                    strikeBackText = rewardText.Substring(0);
                                }
                                else
                                {
                                    strikeBackText = rewardText.Substring(0, rewardText.IndexOf("-"));
                                    rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                }
                                // Worked trail after vip: "1-10-20-30-3" gives strikeBack 1, magic
                                // ids 10, 20 and 30, and battle log type 3. "1-10-20-30" gives the
                                // same ids, but the third step empties rewardText, so the battle
                                // log type falls back to "0".
                                for (int m = 0; m < 3; m++)
                                {
                                    if (rewardText.IndexOf("-") <= 0)
                                    {
                                        magicIds[m] = rewardText.Substring(0);
                                        rewardText = string.Empty;
                                    }
                                    else
                                    {
                                        magicIds[m] = rewardText.Substring(0, rewardText.IndexOf("-"));
                                        rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                    }
                                }
                                // Whatever remains after the magic ids, dashes included, becomes
                                // the battle log type text.
                                string battleLogTypeText = (rewardText == string.Empty) ? "0" : rewardText.Substring(0);
                                // Parsing starts only after the whole text has been split, so a
                                // split failure assigns none of these fields, while a parse
                                // failure keeps those assigned before it.
                                item.result = int.Parse(resultText);
                                item.randomInt = int.Parse(randomText);
                                item.fromPlayerID = int.Parse(playerIdText);
                                item.fromPlayerName = nameText;
                                item.formPlayerHead = int.Parse(headText);
                                item.level = int.Parse(levelText);
                                item.soldierID = new int[5];
                                item.soldierLevel = new int[5];
                                item.soldier_skill_level_1 = new int[5];
                                item.soldier_skill_level_2 = new int[5];
                                item.weapon = new int[5];
                                item.armor = new int[5];
                                item.ornament = new int[5];
                                for (int n = 0; n < 5; n++)
                                {
                                    item.soldierID[n] = int.Parse(soldierIds[n]);
                                    item.soldierLevel[n] = int.Parse(soldierLevels[n]);
                                    item.soldier_skill_level_1[n] = int.Parse(skillLevels1[n]);
                                    item.soldier_skill_level_2[n] = int.Parse(skillLevels2[n]);
                                    item.weapon[n] = int.Parse(weapons[n]);
                                    item.armor[n] = int.Parse(armors[n]);
                                    item.ornament[n] = int.Parse(ornaments[n]);
                                }
                                item.TakenEngreyVaule = int.Parse(energyText);
                                item.TakenGoldValue = int.Parse(goldText);
                                item.vipLevel = int.Parse(vipText);
                                item.isStrikeBack = int.Parse(strikeBackText);
                                // Exactly three magic ids are parsed, and int.Parse rejects an
                                // empty entry, so the text must supply all three.
                                item.MagicIds = new int[3];
                                for (int j = 0; j < 3; j++)
                                {
                                    item.MagicIds[j] = int.Parse(magicIds[j]);
                                }
                                item.BattleLogType = int.Parse(battleLogTypeText);
                                HLog.LogError("[CTX]--------- pNetMsgGetMailRespone  hash: " + item.mailHash + "  name: " + item.fromPlayerName + "  type: " + item.BattleLogType + "  energy: " + item.TakenEngreyVaule + "  gold: " + item.TakenGoldValue);
                            }
                            catch (Exception exception)
                            {
                                NetLog.LogError("[pNetMsgGetMailRespone error]: " + exception.Message);
                                GlobalDef.pNetInstance.SendLogExceptionMsg("[Watson exception ] " + DateTime.Now + "  " + exception.Message);
                            }
                        }
                        else if (item.mailType == 8)
                        {
                            // mailType 8 follows type 1 without the bigType field:
                            // account-type-id-timeout, with the same attachID rule. Its splits and
                            // the type parse also run before the try.
                            string accountText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string typeText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            int attachTypeValue = int.Parse(typeText);
                            string idText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            string timeoutText = rewardText.Substring(0);
                            try
                            {
                                item.attachAccount = int.Parse(accountText);
                                item.attachType = int.Parse(typeText);
                                if ((attachTypeValue == 0) || (attachTypeValue == 1))
                                {
                                    item.attachID = attachTypeValue;
                                }
                                else if ((attachTypeValue == 6) || ((attachTypeValue == 4) || (attachTypeValue == 11)))
                                {
                                    item.attachID = int.Parse(idText);
                                }
                                item.TimeOutDate = int.Parse(timeoutText);
                            }
                            catch (Exception exception)
                            {
                                NetLog.LogError("[pNetMsgGetMailRespone error]: " + exception.Message);
                                GlobalDef.pNetInstance.SendLogExceptionMsg("[Watson exception ] " + DateTime.Now + "  " + exception.Message);
                            }
                        }
                        else if (item.mailType == 9)
                        {
                            // mailType 9 starts with a type field that is parsed outside the try.
                            // Only type 1 is decoded further, as head-name-level-ranking; any
                            // other type leaves these fields unassigned.
                            string typeText = rewardText.Substring(0, rewardText.IndexOf("-"));
                            rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                            int typeValue = int.Parse(typeText);
                            if (typeValue == 1)
                            {
                                string headText = rewardText.Substring(0, rewardText.IndexOf("-"));
                                rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                string nameText = rewardText.Substring(0, rewardText.IndexOf("-"));
                                rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                string levelText = rewardText.Substring(0, rewardText.IndexOf("-"));
                                rewardText = rewardText.Substring(rewardText.IndexOf("-") + 1);
                                string rankingText = rewardText.Substring(0);
                                try
                                {
                                    item.attachType = int.Parse(typeText);
                                    item.formPlayerHead = int.Parse(headText);
                                    item.fromPlayerName = nameText;
                                    item.level = int.Parse(levelText);
                                    item.ranking = int.Parse(rankingText);
                                }
                                catch (Exception exception)
                                {
                                    NetLog.LogError("[pNetMsgGetMailRespone error]: " + exception.Message);
                                    GlobalDef.pNetInstance.SendLogExceptionMsg("[Watson exception ] " + DateTime.Now + "  " + exception.Message);
                                }
                                // Logged after the try, whether or not the parses succeeded.
                                NetLog.LogWarning(" strType : " + typeText + " headPic : " + headText + " nickName : " + nameText + " level : " + levelText + " ranking : " + rankingText);
                            }
                        }
                    }
                }
                // Every mail read in this loop is added, including those whose reward text failed
                // inside a try.
                this.m_mailInfos.Add(item);
            }
        }
    }

    /// <summary>
    /// Asks for one mail's items: userid (4), mailType (1) and the 32-byte hash, after the base
    /// header.
    /// </summary>
    public class pNetMsgGetMailItemRequest : pNetMessage
    {
        public int userid;
        public byte mailType;
        public string mailHash;

        public pNetMsgGetMailItemRequest()
        {
            this.msgId = 10189;
        }

        public override int Length()
        {
            return ((base.Length() + 4) + 1 + 0x20);
        }

        public override byte[] ToBytes()
        {
            int index = 0;
            byte[] buffer = new byte[this.Length()];
            base.ToBytes().CopyTo(buffer, index);
            index += base.Length();
            BitConverter.GetBytes(this.userid).CopyTo(buffer, index);
            index += 4;
            buffer[index] = this.mailType;
            index++;
            NetLog.Log("[rechild log]: pNetMsgGetMailItemRequest mailHash " + this.mailHash);
            // GetBytes throws on a null mailHash, so it must be set before ToBytes. Bytes beyond
            // 32 are dropped, and a shorter hash leaves the rest of the field zero, since a new
            // byte array starts zeroed.
            byte[] bytes = Encoding.UTF8.GetBytes(this.mailHash);
            int length = Math.Min(bytes.Length, 0x20);
            Array.Copy(bytes, 0, buffer, index, length);
            // index moves the full 32 bytes whatever was copied, which keeps the fixed layout.
            index += 0x20;
            return buffer;
        }
    }

    /// <summary>
    /// Reply to the item request: a 37-byte head (result, mailtype, isDelete, 32-byte hash,
    /// listCount) followed by listCount reward records of 22 bytes each. Three rewards end 37 + 66
    /// = 103 bytes past startIndex.
    /// </summary>
    public class pNetMsgGetMailItemRespone : pNetMessage
    {
        public byte result;
        public byte mailtype;
        public byte isDelete;
        public string mailHash = string.Empty;
        public short listCount;
        public List<GameRewardInfo> rewardList = new List<GameRewardInfo>();

        public pNetMsgGetMailItemRespone()
        {
            this.msgId = 10190;
        }

        public override void FromBytes(byte[] data, int startIndex)
        {
            int index = startIndex;
            this.result = data[index];
            index++;
            this.mailtype = data[index];
            index++;
            this.isDelete = data[index];
            index++;
            this.mailHash = Tools.ParseString(data, index, 0x20);
            index += 0x20;
            // listCount is a short; zero or a negative value adds no rewards.
            this.listCount = BitConverter.ToInt16(data, index);
            index += 2;
            HLog.LogError(string.Concat(new object[] { "   mailtype : ", this.mailtype, "  isDelete : ", this.isDelete, "  mailHash : ", this.mailHash, "  listCount : ", this.listCount }));
            for (int i = 0; i < this.listCount; i++)
            {
                GameRewardInfo item = new GameRewardInfo();
                // Unlike the offline replies, the reward type here takes two bytes, read as a
                // short and cast to PRODUCT_TYPE.
                item.reward_type = (PRODUCT_TYPE) BitConverter.ToInt16(data, index);
                index += 2;
                item.reward_id = BitConverter.ToInt32(data, index);
                index += 4;
                item.reward_count = BitConverter.ToInt32(data, index);
                index += 4;
                item.item_pos = BitConverter.ToInt32(data, index);
                index += 4;
                // Cast from a signed int; in the default unchecked context the bits are kept
                // unchanged.
                item.item_expire_time = (uint) BitConverter.ToInt32(data, index);
                index += 4;
                item.item_type = BitConverter.ToInt32(data, index);
                index += 4;
                this.rewardList.Add(item);
                HLog.LogWarning(string.Concat(new object[] { "   reward_type : ", item.reward_type, "  reward_id : ", item.reward_id, "  reward_count : ", item.reward_count, "  item_pos : ", item.item_pos, "   item_expire_time : ", item.item_expire_time, "  item_type : ", item.item_type }));
            }
        }
    }

    /// <summary>
    /// Sends a batch of mail actions: a 2-byte count, then one 34-byte entry per mail (mailType 1,
    /// hash 32, doType 1).
    /// </summary>
    public class pNetMsgProcessGroupMailRequest : pNetMessage
    {
        /// <summary>
        /// arrLen must equal mail_list.Count. Length() sizes the buffer from arrLen while ToBytes
        /// writes every list entry, so a smaller arrLen runs past the buffer and a larger one
        /// leaves zeroed entries at the end.
        /// </summary>
        public short arrLen;
        public List<GroupMailInfo> mail_list = new List<GroupMailInfo>();

        public pNetMsgProcessGroupMailRequest()
        {
            this.msgId = 10191;
        }

        public override int Length()
        {
            // 0x22 is 34 bytes per entry, so two mails give base.Length() + 2 + 68.
            return (base.Length() + 2 + (this.arrLen * 0x22));
        }

        public override byte[] ToBytes()
        {
            int index = 0;
            byte[] buffer = new byte[this.Length()];
            base.ToBytes().CopyTo(buffer, index);
            index += base.Length();
            BitConverter.GetBytes(this.arrLen).CopyTo(buffer, index);
            index += 2;
            foreach (GroupMailInfo info in this.mail_list)
            {
                buffer[index] = info.mailType;
                index++;
                // Same hash rule as the item request: UTF-8, cut to 32 bytes and zero-padded, with
                // index always moving 32.
                byte[] bytes = Encoding.UTF8.GetBytes(info.mailHash);
                int length = Math.Min(bytes.Length, 0x20);
                Array.Copy(bytes, 0, buffer, index, length);
                index += 0x20;
                buffer[index] = info.doType;
                index++;
            }
            return buffer;
        }
    }

    /// <summary>
    /// Reply to the batch: a 2-byte count, then 35-byte entries.
    /// </summary>
    public class pNetMsgProcessGroupMailRespone : pNetMessage
    {
        public int arrLen;
        public List<GroupMailInfo> mail_list = new List<GroupMailInfo>();

        public pNetMsgProcessGroupMailRespone()
        {
            this.msgId = 10192;
        }

        public override void FromBytes(byte[] data, int startIndex)
        {
            int index = startIndex;
            // Read as a short and widened to int, so the count never exceeds short.MaxValue; zero
            // or a negative value adds nothing.
            this.arrLen = BitConverter.ToInt16(data, index);
            index += 2;
            for (int i = 0; i < this.arrLen; i++)
            {
                GroupMailInfo item = new GroupMailInfo();
                // Each entry's result byte comes before the same mailType, hash and doType order
                // that the request writes.
                item.result = data[index];
                index++;
                item.mailType = data[index];
                index++;
                item.mailHash = Tools.ParseString(data, index, 0x20);
                index += 0x20;
                item.doType = data[index];
                index++;
                this.mail_list.Add(item);
            }
        }
    }
}

/*
 * Decodes the list of promoted activities into m_list. After a 2-byte unsigned count, each entry
 * holds a 1-byte type and a 1-byte time kind. Kind 1 gives fixed start and end times in seconds
 * since the Unix epoch. Kind 2 gives a weekly start and end day, which are turned into the dates
 * of the current or next occurrence. Then come a 2-byte priority and two strings, each behind a
 * 2-byte length. A read error is logged and leaves the entries decoded so far.
 */
using System;
using System.Collections.Generic;
namespace PNet
{
	public class pNetOutputActivitiesRespone : pNetMessage
	{
		public int count;	
		public List<OutputActivity> m_list;

        public pNetOutputActivitiesRespone()
            : base()
        {
            msgId = (int)MessageID.SMSG_OUTPUT_ACTIVITIES_INFO;
        }

		public override void FromBytes(byte[] data, int startIndex)
		{
			int index = startIndex;
			int count = BitConverter.ToUInt16(data, index);
			index += 2;
			if (count >= 0) {
				m_list = new List<OutputActivity>(count);
				try {
					for (int i = 0; i < count; i++) {
						OutputActivity item;
						item.type = data [index];
						index += 1;
						uint t = data [index];
						index++;
						// The epoch as local time; seconds become ticks by multiplying by
						// 10,000,000.
						DateTime time = TimeZone.CurrentTimeZone.ToLocalTime (new DateTime (1970, 1, 1));
						if (t == 1) {
							item.timetype = OutputActivityType.OAT_OneTime;
							uint s = System.BitConverter.ToUInt32 (data, index);
							index += 4;
							TimeSpan duration = new TimeSpan (((long)s) * 10000000);
							item.start = time + duration;
							uint e = System.BitConverter.ToUInt32 (data, index);
							index += 4;
							duration = new TimeSpan (((long)e) * 10000000);
							item.end = time + duration;
						} else if (t == 2) {
							item.timetype = OutputActivityType.OAT_WeekRepeat;
							uint sw = System.BitConverter.ToUInt32 (data, index);
							index += 4;
							uint ew = System.BitConverter.ToUInt32 (data, index);
							index += 4;

							// Adding 1 mod 7 maps the wire day onto DayOfWeek, where Sunday is 0:
							// wire 0 becomes Monday and wire 6 becomes Sunday.
							DayOfWeek dsw = (DayOfWeek)((sw + 1) % 7);
							DayOfWeek dew = (DayOfWeek)((ew + 1) % 7);
							// The current weekday comes from the gateway server time, not the
							// local clock.
							int currentServerTime = Tools.GetCurrentGatewayServerTime ();
							TimeSpan duration = new TimeSpan (((long)currentServerTime) * 10000000);
							DateTime currentTime = time + duration;
							DayOfWeek currentDay = currentTime.DayOfWeek;

							int deltaDayStart = 0;
							int deltaDayEnd = 0;
							// Example for Monday to Friday: on Wednesday the window runs from last
							// Monday (-2) to Friday (+2). On Saturday, past the end day, it moves
							// to next Monday (+2) through Friday (+6). For a wrapping Friday to
							// Monday window checked on Sunday, start is -2 (last Friday) and end
							// is +1.
							if (currentDay > dew) {
								if (dew >= dsw) {
									deltaDayStart = (int)dsw - (int)currentDay + 7;
									deltaDayEnd = (int)dew - (int)currentDay + 7;
								} else {
									deltaDayStart = (int)dsw - (int)currentDay;
									deltaDayEnd = (int)dew - (int)currentDay + 7;
								}
							} else {
								if (dew >= dsw) {
									deltaDayStart = (int)dsw - (int)currentDay;
									deltaDayEnd = (int)dew - (int)currentDay;
								} else {
									deltaDayStart = (int)dsw - (int)currentDay - 7;
									deltaDayEnd = (int)dew - (int)currentDay;
								}
							}

							item.start = currentTime.AddDays (deltaDayStart).Date;
							// end is the midnight after the end day, so the window covers that
							// whole day.
							item.end = currentTime.AddDays (deltaDayEnd + 1).Date;
						} else {
							// An entry with an unknown time kind is logged and not added to
							// m_list.
							NetLog.LogError ("read pNetOutputActivitiesRespone Type fail" + t);
							continue;
						}

						uint priority = System.BitConverter.ToUInt16 (data, index);
						index += 2;
						item.priority = (int)priority;

						int buffLength = System.BitConverter.ToUInt16 (data, index);
						index += 2;
						item.TargetURL = Tools.ParseString (data, index, buffLength);
						index += buffLength;

						buffLength = System.BitConverter.ToUInt16 (data, index);
						index += 2;
						item.ImageURL = Tools.ParseString (data, index, buffLength);
						index += buffLength;

						m_list.Add (item);
					}
				} catch (Exception ex) {
					NetLog.LogError ("read pNetOutputActivitiesRespone fail" + ex.ToString ());
				}
			} else {
				m_list = new List<OutputActivity> ();
			}
		}
	}
}

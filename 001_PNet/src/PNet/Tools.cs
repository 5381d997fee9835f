/*
 * Static helpers for MD5 hashing and hex output, for seconds since the Unix epoch and
 * server-adjusted clocks, and for decoding NUL-terminated UTF-8 strings out of byte buffers. The
 * server clocks take the local timestamp and subtract GatewayServerLocalOffsetTime or
 * GameServerLocalOffsetTime. Both offsets start at zero, so the server clocks equal local time
 * until a caller sets them.
 */
using System;
using System.Security.Cryptography;

namespace PNet
{
	public class Tools
	{
		public Tools()
		{
		
		}

		/// <summary>
		/// Hashes the UTF-8 bytes of the string and returns the raw 16-byte MD5 digest.
		/// </summary>
		public static byte[] ComputeMD5Byte(string source_str)
		{
			System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
			byte[] source = System.Text.Encoding.UTF8.GetBytes(source_str);
			byte[] md5_arr = md5.ComputeHash(source);
			
			return md5_arr;
		}

		public static string ComputeMD5StringFromBytes(byte[] src)
		{
			System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
			byte[] md5_arr = md5.ComputeHash(src);
			string md5_str = FromBytesToHexString(md5_arr);

			return md5_str;
		}
		
		/// <summary>
		/// Each byte becomes two uppercase hex characters; ToString("X") drops the leading zero, so
		/// a byte of 0x0A gives "A" and is padded to "0A".
		/// </summary>
		private static string FromBytesToHexString(byte[] src)
		{
			string strRetHexString = string.Empty;
			for (int i = 0; i < src.Length; i++)
			{
				string tempHex = ((byte)src[i]).ToString("X");
				
				if(tempHex.Length == 0)
				{
					tempHex = "00";
				}
				else if(tempHex.Length == 1)
				{
					tempHex = "0" + tempHex;
				}

				strRetHexString = strRetHexString + tempHex;
			}
			
			return strRetHexString;
		}

		/// <summary>
		/// Same digest as ComputeMD5Byte, rendered as a 32-character uppercase hex string.
		/// </summary>
		public static string ComputeMD5Str(string source_str)
		{			
			byte[] md5_arr = ComputeMD5Byte(source_str);
			
			string md5_str = FromBytesToHexString(md5_arr);
			
			return md5_str;
		}

		/// <summary>
		/// Seconds between now and midnight 1970-01-01 converted to local time, truncated to int.
		/// </summary>
		public static int GetCurrentLocalTimeStamp()
		{
			DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
			int reMillion_second = (int)(DateTime.Now-dtStart).TotalSeconds;
			return reMillion_second;
		}

		public static int GetCurrentGatewayServerTime()
		{
			int currentTime = Tools.GetCurrentLocalTimeStamp();
			int gateTime = currentTime - Tools.GatewayServerLocalOffsetTime;
			
			return gateTime;
		}
		
		/// <summary>
		/// Rebuilds a DateTime by adding the offset-adjusted second count back onto the local-time
		/// epoch, so the result differs from DateTime.Now by exactly the offset.
		/// </summary>
		public static DateTime GetCurrentGatewayServerDateTime()
		{
			int currentTime = Tools.GetCurrentLocalTimeStamp();
			int gateTime = currentTime - Tools.GatewayServerLocalOffsetTime;
			
			DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
			TimeSpan toNow = new TimeSpan(gateTime * TimeSpan.TicksPerSecond);
			DateTime gatewayServerTime = dtStart.Add(toNow);
			
			return gatewayServerTime;
		}
		
		public static int GetCurrentGameServerTime()
		{
			int currentTime = Tools.GetCurrentLocalTimeStamp();
			int gameTime = currentTime - Tools.GameServerLocalOffsetTime;

			return gameTime;
		}
		
		public static DateTime GetCurrentGameServerDateTime()
		{
			int currentTime = Tools.GetCurrentLocalTimeStamp();
			int gameTime = currentTime - Tools.GameServerLocalOffsetTime;
			
			DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
			TimeSpan toNow = new TimeSpan(gameTime * TimeSpan.TicksPerSecond);
			DateTime gameServerTime = dtStart.Add(toNow);
			
			return gameServerTime;
		}
		
		public static int GatewayServerLocalOffsetTime
		{
			get;
			set;
		}

		public static int GameServerLocalOffsetTime
		{
			get;
			set;
		}

		/// <summary>
		/// Returns null after logging when start_index + length runs past the array. Otherwise it
		/// decodes the range as UTF-8 and cuts at the first NUL, so the bytes "ab\0c" yield "ab".
		/// </summary>
		public static string ParseString(byte[] byte_array, int start_index, int length)
		{
			if (start_index + length > byte_array.Length)
			{
				NetLog.LogError("pNet Tools ParseString Error, array length " + byte_array.Length 
						+ ", start index " + start_index + ", parse length " + length);
				return null;
			}

			string strToRev = null;
			strToRev = System.Text.Encoding.UTF8.GetString(byte_array, start_index, length);
			
			int pos = strToRev.IndexOf('\0');
			if (pos < strToRev.Length && pos >= 0)
			{
				strToRev = strToRev.Substring(0, pos);
			}
			
			return strToRev;
		}
	}
}

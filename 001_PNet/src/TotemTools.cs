/*
 * Static helpers that parse vectors and colours from text and build hashtables from key/value
 * argument lists. Others format numbers, byte arrays, durations and Unix timestamps as strings,
 * and measure an object's rendered height. The rest pick a UI scale from screen DPI and adjust or
 * destroy renderer materials. The methods share no state and read only their arguments and Unity's
 * static screen, system and time data. Timestamp helpers take an int count of seconds since the
 * Unix epoch and convert through local time. Duration helpers instead treat the int as a plain
 * count of seconds.
 */
using UnityEngine;
using System.Collections;
using System;

public class TotemTools
{
	//取得vector3
	public static Vector3 toVector3(string vstr)
	{
		// Accepts "(x, y, z)" or bare "x, y, z". When a '(' is present, only the text between the
		// parentheses is used, so "(1, 2.5, 3)" gives Vector3(1, 2.5, 3). float.Parse follows the
		// current culture and skips surrounding spaces. Fewer than three parts, or a '(' with no
		// ')', throws.
		int s = vstr.IndexOf('(');
		int e = vstr.IndexOf(')');
		string vstrNew = vstr;
		if(s >= 0)
			vstrNew = vstr.Substring(s + 1, e - s - 1);
		string [] parts = vstrNew.Split(',');
		return new Vector3(float.Parse(parts[0]), float.Parse(parts[1]), float.Parse(parts[2]));
	}
    public static Vector2 toVector2(string vstr)
    {
        int s = vstr.IndexOf('(');
        int e = vstr.IndexOf(')');
        string vstrNew = vstr;
        if (s >= 0)
            vstrNew = vstr.Substring(s + 1, e - s - 1);
        // Same parsing as toVector3, but only the first two parts are read and any extra parts are
        // ignored.
        string[] parts = vstrNew.Split(',');
        return new Vector2(float.Parse(parts[0]), float.Parse(parts[1]));
    }
    //矢量点乘
    public static Vector3 VectorDot(Vector3 a, Vector3 b)
    {
        // Multiplies component by component and returns a vector rather than a scalar: (1,2,3) and
        // (4,5,6) give (4,10,18).
        return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    //颜色
    public static Color toColour(string vstr)
    {
        int s = vstr.IndexOf('(');
        int e = vstr.IndexOf(')');
        string vstrNew = vstr;
        if (s >= 0)
            vstrNew = vstr.Substring(s + 1, e - s - 1);
        // Needs four parts, read as r, g, b, a, so "RGBA(1, 0, 0, 1)" parses to opaque red.
        string[] parts = vstrNew.Split(',');
        return new Color(float.Parse(parts[0]), float.Parse(parts[1]), float.Parse(parts[2]), float.Parse(parts[3]));
    }

    public static Hashtable Hash(params object[] args)
	{
		// Arguments alternate key and value, so Hash("a", 1, "b", 2) gives {a:1, b:2}. An odd
		// count logs an error and returns null. A repeated key makes Hashtable.Add throw.
		Hashtable hashTable = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0) {
            HLog.LogError("TotemTools Error: Hash requires an even number of arguments!");
			return null;
		}else{
			int i = 0;
			while (i < args.Length - 1) {
				hashTable.Add(args[i], args[i+1]);
				i += 2;
			}
			return hashTable;
		} 
	}
	
	public static string Vector3ToString(Vector3 vec)
	{
        // The parenthesised, comma-separated layout is one toVector3 accepts; the digits follow
        // float.ToString in the current culture.
        return "("
			+ vec.x.ToString() + ", "
			+ vec.y.ToString() + ", "
            + vec.z.ToString() + ")";
	}

    public static string QuatToString(Quaternion quat)
    {
        // The output is wrapped in square brackets in x, y, z, w order, and the parsers in this
        // class do not strip brackets.
        return "["
            + quat.x.ToString() + ", "
            + quat.y.ToString() + ", "
            + quat.z.ToString() + ", "
            + quat.w.ToString() + "]";
    }


    public static float floatRemoveTail(float f)
    {
        // Returns its input unchanged; the Vector3 and Quaternion variants below do the same.
        return f;
    }
    public static Vector3 Vector3RemoveTail(Vector3 vec)
    {
        return vec;
    }
    public static Quaternion QuaternionRemoveTail(Quaternion quat)
    {
        return quat;
    }

    public static string Vector3ToStringText(Vector3 vec)
    {
        // Each component is rounded to three decimals and followed by 'f'. For example, (1.23456,
        // 0, -2) gives "(1.235f, 0.000f, -2.000f)".
        return "("
            + string.Format("{0:0.000}", vec.x) + "f, "
            + string.Format("{0:0.000}", vec.y) + "f, "
            + string.Format("{0:0.000}", vec.z) + "f)";
    }

    public static string GetString(byte[] data, int length)
    {
        // A length of 0 means the whole array, and any length beyond the array is cut to the
        // array's size. A negative length throws when the buffer is allocated.
        if (length == 0)
        {
            length = data.Length;
        }
        if (length > data.Length)
        {
            length = data.Length;
        }
        char[] tmp = new char[length * 2];
        for (int i = 0; i < length; ++i)
        {
            // The high nibble is masked and shifted down, so value0 ranges 0..15.
            int value0 = ((int)data[i] & 0xF0) >> 4;
            int value1 = (int)data[i] & 0x0F;
            // Nibbles 0..9 become '0'..'9' by adding 48, and nibbles 10..15 become 'A'..'F' by
            // adding 55. Each byte therefore yields two upper-case hex digits, so 0x3C gives "3C".
            if (value0 < 10)
            {
                value0 = value0 + 48;
            }
            else
            {
                value0 = value0 + 55;
            }

            if (value1 < 10)
            {
                value1 = value1 + 48;
            }
            else
            {
                value1 = value1 + 55;
            }

            tmp[2 * i] = (char)value0;
            tmp[2 * i + 1] = (char)value1;
        }

        return new string(tmp);
    }

    public static float Sqr(float fValue)
	{
		return fValue * fValue;
	}

	//得到一个游戏物体的高度
	public static float GetGameObjectYHeight(GameObject obj)
	{
		if(obj == null)
			return 0.0f;

		// When no skinned mesh is found, both bounds start at 0, so the span always reaches down
		// to world y 0. For example, meshes spanning y 5..7 report 7, not 2.
		float minY = 0.0f;
		float maxY = 0.0f;
		// Only one skinned mesh is counted: the object's own, otherwise the first found in its
		// hierarchy. Every MeshRenderer in the hierarchy is merged in afterwards.
		SkinnedMeshRenderer skinMesh = obj.GetComponent<SkinnedMeshRenderer>();
		if(skinMesh == null)
		{
			SkinnedMeshRenderer tempMash = obj.GetComponentInChildren<SkinnedMeshRenderer>();
			if(tempMash != null)
				skinMesh = tempMash;
		}
		
		MeshRenderer[] list = obj.GetComponentsInChildren<MeshRenderer>();
		if(skinMesh != null)
		{
			maxY = skinMesh.bounds.max.y;
			minY = skinMesh.bounds.min.y;
		}
		foreach(MeshRenderer each in list)
		{
			if(each != null)
			{
				maxY = Mathf.Max(each.bounds.max.y, maxY);
				minY = Mathf.Min(each.bounds.min.y, minY);
			}
		}
		return maxY - minY;
	}

    /// <summary>
    /// 判断低端机，不能用boolean，判断设备之后返回值不变；
    /// </summary>
    /// <returns></returns>
    public static bool IsLowShaderLevel
    {
        get
        {
            // Computed on every read from SystemInfo rather than cached. Shader levels below 20
            // count as low.
            return SystemInfo.graphicsShaderLevel < 20;
        }
    }

    /// <summary>
    /// The profiling hooks in this class have empty bodies, and their string arguments are ignored.
    /// </summary>
    public static void ProfilerBeginSample(string str)
    {
    }

    public static void ProfilerEndSample()
    {
    }

    public static void ProfilerBeginSample2(string str)
    {
    }

    public static void ProfilerEndSample2()
    {
    }

    public static string Color_string(string text, Color color) {
        // Wraps text in a hex colour tag closed by "[-]". Only a colour that Unity's Color ==
        // matches to one of the eight named colours below gets a tag; any other colour returns the
        // text unchanged. The tag values are not the Unity colours themselves: Color.red, for
        // example, gives "[f00100]".
        if (Color.grey == color) {
            return "[bebebe]" + text + "[-]";
        }
        if (Color.yellow == color) {
            return "[ffd926]" + text + "[-]";
        }
        if (Color.blue == color) {
            return "[7fc8e9]" + text + "[-]";
        }
        if (Color.green == color) {
            return "[18ff00]" + text + "[-]";
        }
        if (Color.red == color) {
            return "[f00100]" + text + "[-]";
        }
        if (Color.magenta == color) {
            return "[fd4101]" + text + "[-]";
        }
        if (Color.white == color) {
            return "[fefefe]" + text + "[-]";
        }
        if (Color.black == color) {
            return "[faf07b]" + text + "[-]";
        }
        return text;
    }

    //获取兵模型名称
    public static string Soldier3DModelName(int id_3d_model)
    {
        // For example, id 12 gives "12_soldier_3d_model".
        return id_3d_model + "_soldier_3d_model";
    }

    //获取AssetBundle中的物体名称
    public static string ObjectNameInAssetBundle(string package, string item_name)
    {
        // For example, package "ui" and item "btn" give "btn_in_ui".
        return item_name + "_in_" + package;
    }

    //格式化时间
    public static string FormatLeftTime(int left_time)
    {
        // Shows only the two largest non-zero units, without zero padding. For example, 90061 s
        // gives "1d 1h", 3725 s gives "1h 2m" and 65 s gives "1m 5s". Zero or a negative value
        // falls through to "00s".
        TimeSpan time = new TimeSpan(0, 0, left_time);
        string time_str = string.Empty;
        if ((int)time.TotalDays > 0)
        {
            time_str += time.Days + "d ";
            if ((int)time.TotalHours > 0)
            {
                time_str += time.Hours + "h";
            }
            else
            {
                time_str += "00h";
            }
        }
        else if ((int)time.TotalHours > 0)
        {
            time_str += time.Hours + "h ";
            if ((int)time.TotalMinutes > 0)
            {
                time_str += time.Minutes + "m";
            }
            else
            {
                time_str += "00m";
            }
        }
        else if ((int)time.TotalMinutes > 0)
        {
            time_str += time.Minutes + "m ";
            if ((int)time.TotalSeconds > 0)
            {
                time_str += time.Seconds + "s";
            }
            else
            {
                time_str += "00";
            }
        }
        else if ((int)time.TotalSeconds > 0)
        {
            time_str += time.Seconds + "s";
        }
        else
        {
            time_str += "00s";
        }
        return time_str;
    }

    //瞬间清除疲劳值只收取多少宝石和消耗战役时间表示一致
    public static int GetCostForClearTiredTime(int left_time)
    {
        int cost_point = 0;

        // Seconds round up to whole minutes m, then cost = ceil(1500·m/(m+3000)), which climbs
        // toward 1500 as m grows. For example, 600 s gives m = 10, 1500·10/3010 ≈ 4.98, so the
        // cost is 5. Negative results are clamped to 0 below.
        float left_miniutes = Mathf.Ceil(left_time / (float)60);
        float getAdvancedPointPrice = ((left_miniutes) / (left_miniutes + 3000)) * 500 * 3;
        cost_point = (int)Mathf.Ceil(getAdvancedPointPrice);

        if (cost_point < 0)
        {
            cost_point = 0;
        }

        return cost_point;
    }

    //格式化时间 输出11:16
    public static string GetHHMMTime(int time_stamp)
    {
        string strTime = string.Empty;
        System.DateTime dt = new System.DateTime(1970, 1, 1);
        // The epoch is converted to local time first and the seconds are added afterwards. The
        // local offset is therefore the one in force at the epoch, not at the timestamp's own
        // date.
        dt = TimeZone.CurrentTimeZone.ToLocalTime(dt);
        DateTime curDateTime = dt.AddSeconds(time_stamp);
        strTime = curDateTime.ToString("HH:mm");
        return strTime;
    }
    //返回2012/1/1
    public static string GetYYMMDDTime(int time_stamp)
    {
        string strTime = string.Empty;
        // Same local-epoch conversion as GetHHMMTime in a single expression; only the format
        // string differs.
        DateTime curDateTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(time_stamp);
        strTime = curDateTime.ToString("yyyy/M/d");
        return strTime;
    }
    //返回11:11:11
    public static string GetHHMMSSTime(int time_stamp)
    {
        string strTime = string.Empty;
        DateTime curDateTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(time_stamp);
        strTime = curDateTime.ToString("HH:mm:ss");
        return strTime;
    }

    /// <summary>
    /// 获取HH时间
    /// </summary>
    /// <param name="time_stamp"></param>
    /// <returns></returns>
    public static int GetHour(int time_stamp)
    {
        int time_hour = 0;
        DateTime curDateTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(time_stamp);
        // The hour of that local time, in the range 0..23.
        time_hour = curDateTime.Hour;
        return time_hour;
    }

    //获取时间 几天或HH:MM:SS
    public static string GetDayOrHHMMSS(int time_stamp)
    {
        string strTime = string.Empty;
        TimeSpan curtimeStamp;
        DateTime dtCuralarm = new DateTime();
        // Treats the value as a duration: adding the seconds to DateTime's minimum and taking its
        // ticks gives a TimeSpan of that length. 90000 s shows only "1 Day", while 3725 s gives
        // "1:2:5" with unpadded fields. A negative value throws because DateTime cannot go below
        // its minimum.
        dtCuralarm = dtCuralarm.AddSeconds(time_stamp);
        curtimeStamp = new TimeSpan(dtCuralarm.Ticks);

        if (curtimeStamp.Days > 0)
        {
            strTime = curtimeStamp.Days.ToString() + " Day";
        }
        else
        {
            strTime = curtimeStamp.Hours.ToString() + ":" + curtimeStamp.Minutes.ToString() + ":" + curtimeStamp.Seconds.ToString();
        }
        return strTime;
    }

    //获取时间 获取HH:MM:SS 适用于活动倒计时
    public static string GetHHMMSSByOffsetTime(int time_stamp)
    {
        // Negative values are clamped to 0, so a countdown shows 00:00:00. Only the time-of-day
        // part is formatted, so a day or more wraps: 90000 s shows "01:00:00".
        if (time_stamp < 0)
        {
            time_stamp = 0;
        }
        string strTime = string.Empty;
        DateTime dtCuralarm = new DateTime();
        dtCuralarm = dtCuralarm.AddSeconds(time_stamp);
        strTime = dtCuralarm.ToString("HH:mm:ss");
        return strTime;
    }

    //自1970年1日1日零点, 距该日期过了多少时间转化为DateTime格式
    public static DateTime GetDateTime(int time_stamp)
    {
        // Uses the same local-epoch conversion as GetHHMMTime.
        DateTime now = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        DateTime result = now.AddSeconds(time_stamp);
        return result;
    }

    //当前UTC时间戳(秒)
    public static string GetTimeStamp()
    {
        // Works in UTC, unlike the local-time helpers above. Convert.ToInt64 rounds the fractional
        // seconds to a whole number.
        return System.Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
    }

    //获得某日期之前最近的0点时间timestamp
    public static int GetPreZeroOclock(int time)
    {
        // Subtracts the seconds elapsed since local midnight, taken from the same local-epoch
        // conversion. A timestamp at 13:20:05 local time therefore moves back 48005 s.
        int preClockTime = time;
        DateTime now = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        DateTime localTime = now.AddSeconds(time);
        int hour = localTime.Hour;
        int min = localTime.Minute;
        int sec = localTime.Second;
        int deltaTime = hour * 3600 + min * 60 + sec;
        preClockTime -= deltaTime;
        return preClockTime;
    }

    //dpi : 1280x720  160
    //dpi : 1280x800 eg:samsung_tab_10.1  160
    //dpi : 1280x800 eg. htc k 10.1       149
    //dpi : 720x1280 189


    //dpi: 640x960
    //dpi: 640x1136
    //dpi : 320 1080x1920 = 3
    public static float ContentScaleFactor()
    {
        float xscale = 1;
        // Starts from dpi/160 and falls back to 1 when dpi is below 16, including 0. The screen
        // height can then override it: a height of 720 forces 2, and a height of 1080 forces 3 for
        // dpi 360..499 or 2 for dpi 300..359. For example, dpi 400 at height 1080 gives 3 instead
        // of 2.5.
        xscale = Screen.dpi / 160;
        if (xscale < 0.1f)
        {
            xscale = 1;
        }
        if (Screen.height == 720)
        {
            xscale = 2;
        }

        if (Screen.dpi < 500 && Screen.dpi >= 360 && Screen.height == 1080)
        {
            xscale = 3;
        }
        else if (Screen.dpi < 360 && Screen.dpi >= 300 && Screen.height == 1080)
        {
            xscale = 2;
        }

        return xscale;
    }


    //动态给Mut添加材质
    public static void SetMaterialRenderQueue(Transform trans, int renderQueue)
    {
        // Reading Renderer.material gives each renderer its own material instance, so the queue
        // change does not touch the shared materials. Each renderer's name is also logged at error
        // level.
        Renderer[] renderers = trans.GetComponentsInChildren<Renderer>() as Renderer[];
        if (renderers != null)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                HLog.LogError(renderers[i].name);
                if (renderers[i].material != null)
                {
                    HLog.LogError("here");
                    renderers[i].material.renderQueue = renderQueue;
                }
            }
        }
    }

    //动态给Mut销毁材质
    public static void ReleaseMaterialRenderQueue(Transform trans)
    {
        // Destroys each renderer's material instance at once with DestroyImmediate, rather than at
        // the end of the frame.
        Renderer[] renderers = trans.GetComponentsInChildren<Renderer>() as Renderer[];
        
        if (renderers != null)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i].material != null)
                {
                    GameObject.DestroyImmediate(renderers[i].material);
                }
            }
        }
    }

    /// <summary>
    /// 加密算法
    /// </summary>
    /// <param name="encryptParms"></param>
    /// <param name="addParms"></param>
    /// <returns></returns>
    public static int EncryptAdd(int encryptParms, int addParms)
    {
        // XOR with the same constant undoes itself, so the input is decoded, addParms is added,
        // and the sum is encoded again. If encryptParms is 5 XOR the constant, the result is (5 +
        // addParms) XOR the constant.
        return (((encryptParms ^ 140313) + addParms) ^ 140313);
    }
}

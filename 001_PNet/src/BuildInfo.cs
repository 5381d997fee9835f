/*
 * Holds build constants and builds a version label: in the editor the label adds BUILD_TIME after
 * the version, while on devices it carries only GAME_VERSION_MARK_SHOW.
 */
using UnityEngine;

public class BuildInfo {

	/// <summary>
	/// 现在使用的版本号
	/// 在检测手机版本号时，使用这个
	/// 
	/// 目前的规则为：数字项目之间的标识为 "."
	/// 比如 "7.7.7"
	/// 那么一共有 3位数字，范围是 [0.0.0-99.99.99]
	/// 每一位 09个一进位，比如7.7.7的下一个就是7.7.8，7.7.9的下一个是7.8.0
	/// </summary>
	public const string GAME_VERSION_MARK_SHOW = "2.6.1";
	
	/// 当前版本号，数字版本号，直接表示出计算上的大小
	/// 360的渠道使用这个，防止360的检测机制
	public const string GAME_VERSION_USING = "version";
	
	/// 最近一次修改地图大小等系列配置的时间
	public const string BUILD_TIME = "2014/08/26";

    public static int m_iAssetsID = 5095;
	public static string GetBuildInfo()
	{
		if (Application.isEditor) {
			return "Editor- version: "+ GAME_VERSION_MARK_SHOW + " " + BUILD_TIME;
		}
		else
		{
			// On a device this gives "version-2.6.1".
			return "version-"+ GAME_VERSION_MARK_SHOW;
		}
	}
};

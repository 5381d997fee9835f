/*
 * Holds small UI helpers: a coordinate pair compared by value under ==, NGUI atlas swapping
 * between a grey-shaded clone and the normal shader, NGUI color-tagged text, a capped per-frame
 * chat store, and two MonoBehaviours for click animation and camera mirroring. The atlas helpers
 * load from Resources first, then fall back to a fixed resource or to the ResManager cache and a
 * download with a listener. Each helper hides the sprite while it swaps the atlas. Chat messages
 * go from pushChatMsgElement through the configured showing rules into per-frame queues. Marquee
 * frames go to uiInGameMsgsMgr instead of a queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// 辅助helper,总代理Attachment
/// </summary>
///
[System.Serializable]
public class Point
{
	public int x;
	public int y;
	public Point(int iX, int iY)
	{
		x = iX;
		y = iY;
	}
	public override string ToString ()
	{
		return "Point(" + x.ToString () + " ," + y.ToString () + ")";
	}
	public override bool Equals (object obj)
	{
		return base.Equals (obj);
	}
	public override int GetHashCode ()
	{
		return base.GetHashCode ();
	}
	public static bool operator == (Point c1, Point c2)
	{
		// Compares coordinates only; two nulls are equal and one null is unequal. Equals and GetHashCode
		// still use reference identity, so == and Equals can disagree.
		if (object.ReferenceEquals (c1, c2))
			return true;
		if (object.ReferenceEquals (c1, null) || object.ReferenceEquals (c2, null))
			return false;
		if (c1.x == c2.x && c1.y == c2.y)
			return true;
		return false;
	}
	public static bool operator != (Point c1, Point c2)
	{
		return !(c1 == c2);
	}
}

#region 处理灰色图片Sprite,在图片不变的情况下，将shader,material加上去
public class TotemSpriteHelper
{
	/// <summary>
	/// Builds the grey version by cloning the source UIAtlas and its material under a new
	/// GameObject named GrayImage_ plus atlas_name. It then sets the clone's material to the
	/// Totem/GrayScale shader, so the source atlas keeps its own shader. If atlas_name cannot be
	/// loaded, the H1101 resource is cloned instead, but the copies are still named after
	/// atlas_name.
	/// </summary>
	public static void NGUI_SetGreySpriteInAtlas (UISprite sprite, string atlas_name, bool bDefFirstInList = true)
	{
		if (null == sprite || atlas_name == null) {
			HLog.LogWarning ("uiAttachment NGUI_SetGreySpriteInAtlas fail, invalid param ");
			return;
		}
		// Returns early only when the sprite already uses a grey copy of this atlas; the copy's
		// name is "GrayAtlas_" followed by atlas_name.
		if (null != sprite.atlas && sprite.atlas.name == string.Format ("GrayAtlas_{0}", atlas_name) && sprite.atlas.spriteMaterial.shader.name == "Totem/GrayScale") {
			return;
		}
		// The sprite stays disabled while its atlas is replaced and is only re-enabled at the end,
		// so the return taken when neither resource loads leaves it hidden.
		sprite.enabled = false;
		GameObject atlasObj = Resources.Load (atlas_name) as GameObject;
		if (null == atlasObj) {
			atlasObj = Resources.Load ("H1101") as GameObject;
			HLog.LogError ("uiAttachment NGUI_SetGreySpriteInAtlas error, not find atlas named " + atlas_name);
			if (atlasObj == null) {
				return;
			}
		}

		GameObject gObj = null;
		{
			gObj = new GameObject ();
			gObj.name = string.Format ("GrayImage_{0}", atlas_name);
		}
		UIAtlas src_atlas = atlasObj.GetComponent <UIAtlas> ();
		UIAtlas grayAtlas = GameObject.Instantiate (src_atlas) as UIAtlas;
		grayAtlas.name = string.Format ("GrayAtlas_{0}", atlas_name);
		grayAtlas.transform.parent = gObj.transform;
		Material mat = GameObject.Instantiate (grayAtlas.spriteMaterial) as Material;
		mat.name = string.Format ("GrayMat_{0}", atlas_name);
		grayAtlas.spriteMaterial = mat;
		grayAtlas.spriteMaterial.shader = Shader.Find ("Totem/GrayScale");
		sprite.atlas = grayAtlas;
		// With bDefFirstInList the sprite shows entry 0 of the clone's spriteList. Otherwise it
		// keeps its current spriteName.
		if (bDefFirstInList && null != sprite.atlas && sprite.atlas.spriteList.Count > 0) {
			//默认设置为图集第一张图片
			sprite.spriteName = sprite.atlas.spriteList [0].name;
		}
		sprite.enabled = true;
	}

	/// <summary>
	/// Unlike the grey variant, this uses the loaded atlas itself and sets the shader on that
	/// atlas's spriteMaterial, not on a copy. The early return compares against atlas_name, not the
	/// GrayAtlas_ name, so a sprite currently on a grey clone always goes through the reload.
	/// </summary>
	public static void NGUI_SetNormalSpriteInAtlas (UISprite sprite, string atlas_name)
	{
		if (null == sprite || atlas_name == null) {
			HLog.LogWarning ("uiAttachment NGUI_SetNormalSpriteInAtlas fail, invalid param ");
			return;
		}
		if (null != sprite.atlas && sprite.atlas.name == atlas_name && sprite.atlas.spriteMaterial.shader.name == "Unlit/Transparent Colored") {
			return;
		}
		sprite.enabled = false;
		GameObject atlasObj = Resources.Load (atlas_name) as GameObject;
		if (null == atlasObj) {
			atlasObj = Resources.Load ("H1101") as GameObject;  
			HLog.LogWarning ("uiAttachment NGUI_SetNormalSpriteInAtlas error, not find atlas named " + atlas_name);
			if (atlasObj == null) {
				return;
			}
		}
		UIAtlas src_atlas = atlasObj.GetComponent <UIAtlas> ();
		src_atlas.spriteMaterial.shader = Shader.Find ("Unlit/Transparent Colored");
		sprite.atlas = src_atlas;
		// A non-empty list always resets spriteName to its first entry. An empty list leaves the
		// previous name in place.
		if (src_atlas.spriteList.Count > 0) {
			sprite.spriteName = src_atlas.spriteList [0].name;
		}
		sprite.enabled = true;
	}
	/// <summary>
	/// Calls listener with null and the sprite on invalid input, on a sprite already in the normal
	/// state, and after a synchronous switch. When the atlas is neither in Resources nor in the
	/// ResManager cache, the sprite stays disabled and the listener is handed to LoadAtlas, so it
	/// is not called here.
	/// </summary>
	public static void NGUI_SetNormalSpriteInAtlasWithListener (UISprite sprite, string atlas_name, OnAssetBundleLoadDelegate listener)
	{
		if (null == sprite || atlas_name == null) {
			HLog.LogWarning ("uiAttachment NGUI_SetNormalSpriteInAtlas fail, invalid param ");
			if (listener != null)
				listener (null, sprite);
			return;
		}
		if (null != sprite.atlas && sprite.atlas.name == atlas_name && sprite.atlas.spriteMaterial.shader.name == "Unlit/Transparent Colored") {
			if (listener != null)
				listener (null, sprite);
			return;
		}
		sprite.enabled = false;
		GameObject atlasObj = Resources.Load (atlas_name) as GameObject;
		if (null == atlasObj) {
			// Second lookup, in ResManager's main-asset cache, before falling back to a download.
			atlasObj = ResManager.Instance.GetCachedGameObjectInMainAsset (atlas_name);
			if (null == atlasObj) {
				//开始加载
				LoadAtlas (atlas_name, sprite, listener);
				return;
			}
		}
		UIAtlas src_atlas = atlasObj.GetComponent <UIAtlas> ();
		src_atlas.spriteMaterial.shader = Shader.Find ("Unlit/Transparent Colored");
		sprite.atlas = src_atlas;
		if (src_atlas.spriteList.Count > 0) {
			sprite.spriteName = src_atlas.spriteList [0].name;
		}
		sprite.enabled = true;
		if (listener != null)
			listener (null, sprite);
		src_atlas = null;
	}


	/// <summary>
	/// Forces the download of atlas_name with 100 as the second argument and registers listener and
	/// sprite for that name. Nothing here assigns the atlas or re-enables the sprite.
	/// </summary>
	public static void LoadAtlas (string atlas_name, UISprite sprite, OnAssetBundleLoadDelegate listener)
	{	
		//下载图集。
		ResManager.Instance.ForceStartDownloadItem (atlas_name, 100);
		ResManager.Instance.AddDownLoadListener (atlas_name, listener, sprite);	
	}

	/// <summary>
	/// 实现获取 通用资源的名字列表. 暂时支持：gold energy ,........
	/// </summary>
	/// <returns>The name list in general atlas.资源名字列表</returns>
	/// <param name="type">Type.</param>
	public static string NGUI_GetResourceNameInGeneralAtlas (PRODUCT_TYPE type)
	{
		// Unmatched types log a warning and return this empty string rather than null.
		string result = string.Empty;
		//pic_lt_001	金币
		//pic_lt_007	魔魂
		//pic_lt_010	碎片
		//pic_lt_013	经验
		//pic_lt_019	体力
		//对应关系通过Product表进行查询
		switch (type) {
		case PRODUCT_TYPE.PT_NullReward:
			{
				result = "resource_nullReward";
			}
			break;
		case PRODUCT_TYPE.PT_Gold:
			{
				result = "resource_gold";
			}
			break;
		case PRODUCT_TYPE.PT_MHToken:
			{
				result = "sp32000004";
			}
			break;
		case PRODUCT_TYPE.PT_Honour:
			{
				result = "resource_honor";
			}
			break;
		case PRODUCT_TYPE.PT_HeroExp:
			{
				result = "exp";
			}
			break;
		case PRODUCT_TYPE.PT_Energy:
			{
				result = "resource_energy";
			}
			break;
		default:
			HLog.LogWarning ("uiAttachment NGUI_GetResourceNameInGeneralAtlas, no match type for " + type);
			break;
		}
		return result;
	}
}
#endregion

//////////////////////////////////////
public class TotemString
{
	/// <summary>
	/// Final text, possibly wrapped as [tag]text[-] for NGUI. It may be null when built empty or
	/// when the lookup yields null.
	/// </summary>
	private string m_text;
	public TotemString ()
	{
		m_text = null;
	}
	public TotemString (int string_id)
	{
		string text = GameConf.Instance.GetRandomTextByID (string_id);
		m_text = text;
	}
	
	public TotemString (int string_id, Color color)
	{
		string text = GameConf.Instance.GetRandomTextByID (string_id);
		// Null or empty lookup results are stored untouched, without color tags.
		if (text != null && text.Length > 0) {
			m_text = ColorString (text, color);
		} else {
			m_text = text;
		}
	}
	
	public TotemString (int string_id, string _colorString)
	{
		string text = GameConf.Instance.GetRandomTextByID (string_id);
		if (text != null && text.Length > 0) {
			// The color string is inserted as given: for example, "ff0000" and "Hi" give
			// "[ff0000]Hi[-]".
			m_text = string.Format ("[{0}]{1}[-]", _colorString, text);
		} else {
			m_text = text;
		}
	}
	
	public TotemString (string text)
	{
		m_text = text;
	}
	
	public TotemString (string text, Color color)
	{
		if (text != null && text.Length > 0) {
			m_text = ColorString (text, color);
		} else {
			m_text = text;
		}
	}
	
	public TotemString (string text, string _color)
	{
		if (text != null && text.Length > 0) {
			m_text = string.Format ("[{0}]{1}[-]", _color, text);
		} else {
			m_text = text;
		}
	}
	
	public string GetSystemString ()
	{
		return m_text;
	}
	
	/// <summary>
	/// Compares color against a fixed set of Unity named Color constants and wraps text in the tag
	/// paired with the first match. A color that matches none of them returns the text without
	/// tags.
	/// </summary>
	private string ColorString (string text, Color color)
	{
		if (Color.grey == color) {
			return "[ABABAB]" + text + "[-]";
		} else if (Color.yellow == color) {
			return "[ffd926]" + text + "[-]";
		} else if (Color.blue == color) {
			return "[0070D8]" + text + "[-]";
		} else if (Color.green == color) {
			return "[10D800]" + text + "[-]";
		} else if (Color.red == color) {
			return "[FF0000]" + text + "[-]";
		} else if (Color.magenta == color) {
			return "[F57A00]" + text + "[-]";
		} else if (Color.white == color) {
			return "[FEFEFE]" + text + "[-]";
		} else if (Color.black == color) {
			return "[000000]" + text + "[-]";
		} else if (Color.cyan == color) {
			return "[afef27]" + text + "[-]";
		}
		return text;
	}
	
	/// <summary>
	/// If exactly one operand is null, the other operand object itself is returned, not a new
	/// instance. Two non-null operands give a new TotemString with the concatenated text, and two
	/// nulls give one holding the empty string.
	/// </summary>
	public static TotemString operator + (TotemString tStr1, TotemString tStr2)
	{
		TotemString ts = new TotemString (string.Empty);
		if (tStr1 != null && tStr2 == null) {
			ts = tStr1;
		}
		if (tStr1 == null && tStr2 != null) {
			ts = tStr2;
		}
		if (tStr1 != null && tStr2 != null) {
			ts.m_text = tStr1.m_text + tStr2.m_text;
		}
		return ts;
	}
}
///点击之后会播放动画
public class AnimationOnClick : MonoBehaviour
{
	/// <summary>
	/// The clip plays once because of WrapMode.Once. A missing Animation component only logs an
	/// error.
	/// </summary>
	void OnClick ()
	{
		Animation animation = transform.GetComponent<Animation>();
		if (animation == null) {
			HLog.LogError ("No animation attached");
		}
		if (animation != null) {
			animation.wrapMode = WrapMode.Once;
			animation.Play ();
		}
	}
}
//////////////////////////////////////
public class ChatMsgElement
{
	public string strMsg = string.Empty;//消息内容
	public int iPlayerID = -1;//玩家唯一ID
	public string strPlayerName = string.Empty;//玩家名字
	public eChatMsgChannel eMsgChannel = eChatMsgChannel.eCMT_UnUsed;//聊天消息频道

	public ChatMsgElement ()
	{
	}
}

public class ChatMsgContaimer
{
	/// <summary>
	/// Per-queue cap. It is public static and mutable, so a change affects every container on its
	/// next push.
	/// </summary>
	public static int MAX_CONTAIM_LIMITE = 60;
	private Queue<ChatMsgElement> m_CurrentFrame;//各个聊天数据栈，显示在不同chatFrame时需要更新message信息
	private Queue<ChatMsgElement> m_GuildFrame;
	private Queue<ChatMsgElement> m_PrivateFrame;
	private Queue<ChatMsgElement> m_SystemFrame;
	private Queue<ChatMsgElement> m_SystemGGFrame;
	/// <summary>
	/// Chooses which queue CurShowFrame returns. It has no effect on where messages are stored.
	/// </summary>
	private eChatFrame m_eCurrentShowFrame;

	public eChatFrame CurrentShowFrame {
		get { return m_eCurrentShowFrame; }
		set { m_eCurrentShowFrame = value; }
	}

	public ChatMsgContaimer ()
	{
		m_eCurrentShowFrame = eChatFrame.eCC_Current;
		//默认显示closer频道 
		m_CurrentFrame = new Queue<ChatMsgElement> ();
		m_GuildFrame = new Queue<ChatMsgElement> ();
		m_PrivateFrame = new Queue<ChatMsgElement> ();
		m_SystemFrame = new Queue<ChatMsgElement> ();
		m_SystemGGFrame = new Queue<ChatMsgElement> ();
	}
	//更换聊天时需要重置消息栈
	public void Clear ()
	{
		// Empties every queue but leaves CurrentShowFrame unchanged.
		m_CurrentFrame.Clear ();
		m_GuildFrame.Clear ();
		m_PrivateFrame.Clear ();
		m_SystemFrame.Clear ();
		m_SystemGGFrame.Clear ();
	}
	//在合适的码头(channel数组设计了显示规则，当某中消息不携带eChatFrame信息时，查找所有显示规则数组，自适应码头,需要保证配置表中显示规则全面性)存入这个消息
	public ChatMsgElement pushChatMsgElement (eChatMsgChannel channel, string sendmsg, int sendPlayerID, string sendPlayerName)
	{
		ChatMsgElement chatmsg = new ChatMsgElement ();//记住结构体是值类型，是通过栈操作数据的;类才是引用类型
		chatmsg.eMsgChannel = channel;
		chatmsg.strMsg = sendmsg;
		chatmsg.strPlayerName = sendPlayerName;
		chatmsg.iPlayerID = sendPlayerID;
		//找到所有显示规则中支持这个消息频道的数组
		List<ChatShowingInfoTemplate> tplShowInfoList = GameConf.Conf4Instance.findShowingInfoContainChannel ((int)channel);
		// Each rule that lists this channel routes the same ChatMsgElement instance to the frame
		// whose eChatFrame value equals the rule id, so one message can sit in several queues. Ids
		// that are not defined in eChatFrame are skipped. With no matching rule, the message is
		// returned but not stored.
		if (tplShowInfoList.Count != 0) {
			foreach (ChatShowingInfoTemplate t in tplShowInfoList) {
				if (Enum.IsDefined (typeof(eChatFrame), t.id)) {
					//枚举判定显示规则，找到显示规则中包含ID在码头里的栈容器
					pushMsgToShowFrameList (chatmsg, (eChatFrame)(t.id));
				}
			}
		}
		return chatmsg;
	}

	//这样创建的消息前端可以只控制这里的队尾，使消息长度最大为MAX_CONTAIM_LIMITE，然后加入消息驱动事件通知，之后就是可以监听消息以驱动显示列表page
	public ChatMsgElement pushChatMsgElement (eChatMsgChannel channel, eChatFrame frame, string sendmsg, int sendPlayerID, string sendPlayerName)
	{
		ChatMsgElement chatmsg = new ChatMsgElement ();
		chatmsg.eMsgChannel = channel;
		chatmsg.strMsg = sendmsg;
		chatmsg.strPlayerName = sendPlayerName;
		chatmsg.iPlayerID = sendPlayerID;
		//已知栈的情况下推入栈中
		pushMsgToShowFrameList (chatmsg, frame);
		return chatmsg;
	}
	//推送一个chatmsg到某个码头frame中
	private void pushMsgToShowFrameList (ChatMsgElement msgele, eChatFrame frame)
	{
		//碰到为走马灯消息就执行跑马灯滚动
		if (frame == eChatFrame.eCC_ZouMaDeng) {
			//消息headerbar不认头部的“{}”字符串增加的时候
			string postName = string.Empty;
			bool bAddExisting = true;
			// A marquee line gets the bracketed player name only when the name is non-empty and
			// the id is non-zero. Otherwise it uses the configured text for that TotemString id
			// and passes false for bAddExisting.
			if (msgele.strPlayerName != null && msgele.strPlayerName.Length > 0 && msgele.iPlayerID != 0) {
				postName = "[" + msgele.strPlayerName + "]";
			} else {
				//没有玩家名字时候所属组织标记为副本中心
				postName = string.Format ((new TotemString (36000082)).GetSystemString ());
				bAddExisting = false;
			}
			//插入列表滚动
			uiInGameMsgsMgr.Instance.AddTrotMessage (postName + msgele.strMsg, 60, 16, Color.yellow, bAddExisting);
			return;
		}

		//如果算法正确则不会跳过
		Queue<ChatMsgElement> queue = getShowFrane (frame);
		if (queue != null) {
			// Drops the oldest entries until there is room, so with a limit of 60 and 60 queued,
			// one is dequeued and the new message becomes the 60th. The Count > 0 test ends the
			// loop once the queue is empty, so a limit of zero or below still leaves the queue
			// holding only the new message.
			while (queue.Count >= MAX_CONTAIM_LIMITE && queue.Count > 0) {
				//确保消息queue可以削减时进行严格的吐尾操作
				queue.Dequeue ();
			}
			queue.Enqueue (msgele);
		}
	}
	//切换集合后拿取最新的容器
	private Queue<ChatMsgElement> getShowFrane (eChatFrame frame)
	{
		// Frames not listed here, including eCC_ZouMaDeng, map to null, which
		// pushMsgToShowFrameList ignores.
		Queue<ChatMsgElement> queue = null;
		switch (frame) {
		case eChatFrame.eCC_Current:
			queue = m_CurrentFrame;
			break;
		case eChatFrame.eCC_Guild:
			queue = m_GuildFrame;
			break;
		case eChatFrame.eCC_Private:
			queue = m_PrivateFrame;
			break;
		case eChatFrame.eCC_System:
			queue = m_SystemFrame;			
			break;
		case eChatFrame.eCC_SystemGG:
			queue = m_SystemGGFrame;		
			break;
		}
		//当前默认需要显示的码头容器
		return queue;
	}

	/// <summary>
	/// Returns the live queue, not a copy, so callers see later pushes and Clear. It is null when
	/// CurrentShowFrame has no queue.
	/// </summary>
	public Queue<ChatMsgElement> CurShowFrame {
		get { return getShowFrane (m_eCurrentShowFrame); }
	}
}
///跟随主camera
///设置相同的参数
public class FollowMainCamera : MonoBehaviour
{
	//获得主camera
	public Camera mainCamera;

	public Camera m_Camera;
	void Start ()
	{

	}
	
	/// <summary>
	/// Copies the clip planes, field of view and depth from mainCamera every frame, so both camera
	/// fields must be assigned. Position and rotation are not copied.
	/// </summary>
	void Update ()
	{
		m_Camera.farClipPlane = mainCamera.farClipPlane;
		m_Camera.nearClipPlane = mainCamera.nearClipPlane;
		m_Camera.fieldOfView = mainCamera.fieldOfView;
		m_Camera.depth = mainCamera.depth;
	}
}

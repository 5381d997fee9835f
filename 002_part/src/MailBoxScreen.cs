/*
 * Runs the mailbox screen: on enable it registers a network callback, builds the tab bar and fills
 * a scrolling list for the chosen tab from the lists held by uiMailMgr. Each list is built into a
 * fresh, active clone of a hidden template panel, renamed "listParent", and every row's GameObject
 * name ends in "_" plus the mail hash, which the row button handlers read back to find their mail.
 * Row buttons send accept, delete, attachment-claim or revenge requests. Revenge stores the chosen
 * mail in m_RevengeMail, which the snipe confirm box, the PVP dialog callback and
 * DeleteMailAfterCallback later read. Public Notify and OnBeginFightResult methods turn reward
 * lists and fight result codes into on-screen messages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PNet;

public class MailBoxScreen : EventMonoBehavior {
	public GameObject m_grpRequest;
	public GameObject m_grpMessage;
	public GameObject m_grpBattleLog;
	public GameObject m_grpMsgDetail;
	private GameObject m_grpTags;
	
	/// <summary>
	/// Index of the tab whose list is shown. OnEnable resets it to MAIL_MSG, and InitMailList only
	/// builds a list whose type still equals it.
	/// </summary>
	public int m_curType=1;
	private MailBoxCallback m_callback;
	/// <summary>
	/// Guard so Init cannot start a second build while one is running. InitMailList clears it at
	/// its end, even when it skips the build.
	/// </summary>
	private bool isDoingInit = false;
	/// <summary>
	/// Template list panels, one per tab, found in OnEnable. The templates stay hidden, and
	/// InitMailList clones their parent drag area instead of filling them.
	/// </summary>
	private GameObject[] m_arrGrpItemList = new GameObject[(int)MAIL_TYPE.MAIL_TYPE_MAX];	
	private List<HiccupMailInfo> m_listCurShowMails = new List<HiccupMailInfo>();	
	/// <summary>
	/// Text ids for the tab names, indexed by tab number. InitMailTags reads entries 1 and 2,
	/// matching tabs S1 and S2.
	/// </summary>
	private int[] m_arrTag = new int[]{10000113,10000008,10000009};
	/// <summary>
	/// Clip range and local position of each template panel, recorded in OnEnable before the
	/// templates are hidden.
	/// </summary>
	private Vector4[] m_startPos = new Vector4[(int)MAIL_TYPE.MAIL_TYPE_MAX] {Vector4.zero, Vector4.zero, Vector4.zero};
	private Vector3[] m_startPos_Drag = new Vector3[(int)MAIL_TYPE.MAIL_TYPE_MAX] {Vector3.zero, Vector3.zero, Vector3.zero};
	private bool isFirstLogin = true;
	/// <summary>
	/// Age in whole days at or above which SetMailSendTimeText colours a message's time red.
	/// </summary>
	private const int MAXSAVEMAILDAYS = 5;
	private static string TAG_NAME = "tip_";
	/// <summary>
	/// Prefix of every row name. getHashFromObjName takes the text after the last "_", so the hash
	/// must come last in the name.
	/// </summary>
	private static string ITEM_NAME = "mail_";
	/// <summary>
	/// Mail picked by the last revenge click. EnterSnipeRevenge, EnterPVPOfflineRevenge and
	/// DeleteMailAfterCallback act on it, so it must be set before they run.
	/// </summary>
	public HiccupMailInfo m_RevengeMail = new HiccupMailInfo();

	private GameObject m_snipeConfirmBox;



	/// <summary>
	/// Localises the fixed labels, then finds the snipe confirm box under "View Popup_2", loading
	/// the prefab there if the child is missing. The box starts hidden. If "View Popup_2" is not
	/// found, the field stays null and every use of the box checks for null.
	/// </summary>
	void Awake() {
		//Item info init
		transform.FindChild("item2/REVENGE/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000097));
		transform.FindChild("SelectArr/S1/name").GetComponent<TotemUILabel>().SetText(new TotemString(10000008));
		transform.FindChild("item1/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000114));
		transform.FindChild("Title/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000128));
		transform.FindChild("SelectArr/S2/name").GetComponent<TotemUILabel>().SetText(new TotemString(10000009, Color.white));
		transform.FindChild("OverTime").GetComponent<TotemUILabel>().SetText(new TotemString(10000296, Color.yellow));
		transform.FindChild("item0/btn_accept/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000147, Color.white));

		if(m_snipeConfirmBox == null)
		{
			GameObject messageDialog = GameObject.Find("View Popup_2");
			if(messageDialog != null)
			{
				Transform tf = messageDialog.transform.Find("SnipeConfirmBox");
				if(tf != null)
				{
					m_snipeConfirmBox = tf.gameObject;
					if(m_snipeConfirmBox != null)
						m_snipeConfirmBox.SetActive(false);
				}
				else
				{
					m_snipeConfirmBox = ResManager.Instance.LoadPrefab("SnipeConfirmBox", "View Popup_2");
					if(m_snipeConfirmBox != null)
						m_snipeConfirmBox.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Order matters here. The network callback is registered before any request is sent, and the
	/// template positions are cached before the templates are hidden. The manager's mail lists are
	/// filled before Init reads them, and only after that is the read state of the message tab
	/// sent.
	/// </summary>
	void OnEnable() {
		// Tab click handlers are added with +=, so each enable adds another subscription to the
		// same tag objects.
		gameObject.SetActive(true);
		RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.MAILBOX_SCREEN;
		if(null == m_callback) {
			m_callback = new MailBoxCallback(this);
		}
		
		pNet.Instance.SetCallback(m_callback);		
		
		m_curType=(int)MAIL_TYPE.MAIL_MSG;
		m_grpTags = transform.FindChild("SelectArr").gameObject;
	
		for (int i = (int)MAIL_TYPE.MAIL_MSG; i < (int)MAIL_TYPE.MAIL_TYPE_MAX; ++i)
		{
			// Children are found by concatenated names, e.g. tab 2 gives
			// "DragArea_ItemList2/ItemList2". The template's parent drag area is then deactivated
			// so only clones are seen.
			m_arrGrpItemList[i] = transform.FindChild("DragArea_ItemList" + i + "/ItemList" + i).gameObject;
			m_startPos_Drag[i] = m_arrGrpItemList[i].transform.localPosition;
			m_startPos[i] = m_arrGrpItemList[i].GetComponent<UIPanel>().clipRange;
			m_arrGrpItemList[i].transform.parent.gameObject.SetActive(false);
		}
		for (int i = (int)MAIL_TYPE.MAIL_MSG; i < (int)MAIL_TYPE.MAIL_TYPE_MAX; ++i) {
			Transform tag = m_grpTags.transform.FindChild("S"+i);
			UIEventListener.Get(tag.gameObject).onClick += OnTagClick;
			tag.FindChild("mark").active = false;
		}
		//Get Unread Mail Data
		uiMailMgr.Instance.InitMailList();
		Init(m_curType);
		
		//Send UNRread Mail request
		uiMailMgr.Instance.SendAlreadyReadMails((int)MAIL_TYPE.MAIL_MSG);
		
		//Set The Sign for battlelog
		SetBattlogSignActive();
		
		//Set snipe confirm box info
		InitSnipeConfirmBox();
	}

	public void TutorialPostMessage()
	{
		int id = (int)tutorialStep.BTN_BACKFROM_MAILBOX;
		PostMessage(new TutorialScreenEvent(id));
	}
	/// <summary>
	/// The tab index comes from the clicked object's name: "S2" gives Substring(1) = "2", so type
	/// 2. A click on the tab already shown does nothing. Otherwise the read state of the new tab is
	/// sent and its list is rebuilt.
	/// </summary>
	private void OnTagClick(GameObject go) {
		if (null != m_arrGrpItemList) {
			int type = int.Parse(go.name.Substring(go.name.IndexOf("S")+1));
			GameObject table = m_arrGrpItemList[type].transform.FindChild("table").gameObject;

			HLog.Log(">>>type = " + type + "  curType = " + m_curType);
			if (type != m_curType) {
				m_curType = type;
				// This clears the rows under the hidden template's table. The visible rows belong
				// to the "listParent" clone, which InitMailList replaces.
				DestroyAllChildren(table.transform);
				
				// Send Unread Mail Operation
				uiMailMgr.Instance.SendAlreadyReadMails(type);
				Init(type);
			}
		}
	}
				
	/// <summary>
	/// The button's parent is the row, whose name carries the hash. The request is sent with the
	/// sender's player id taken from the mail.
	/// </summary>
	private void OnAcceptClick(GameObject go) {
		string hash = getHashFromObjName(go.transform.parent.name);
		HiccupMailInfo mail = uiMailMgr.Instance.getMailByHash(hash);		
		PNet.pNet.Instance.HandleSocialApply(mail.fromPlayerID);		
	}
	private void OnRefuseClick(GameObject go) {
		string hash = getHashFromObjName(go.transform.parent.name);
		// Refusing sends no accept: the request's mail is deleted, so no friend is added.
		uiMailMgr.Instance.sendDeleteMail(hash);
	}
	
	private void OnDeleteClick(GameObject go) {		
		string hash = getHashFromObjName(go.transform.parent.name);
		HLog.LogError("[CTX]!!!!send: " + hash);
		uiMailMgr.Instance.sendDeleteMail(hash);
	}
	/// <summary>
	/// The collider is disabled so a second tap cannot send another claim while the loading overlay
	/// waits for the reply. The second argument to GetMailItemRequest matches the mailType whose
	/// rows wire this handler (3).
	/// </summary>
	private void OnReceiveHiredRewards(GameObject go){
		go.GetComponent<BoxCollider>().enabled = false;
		LoadingNotify.Instance.Show(true);
		//Send GET attach request
		string hash = getHashFromObjName(go.transform.parent.name);
		pNet.Instance.GetMailItemRequest(hash,3);		
	}
	
	/// <summary>
	/// Same claim flow as the hired reward. The argument 1 matches mailType 1, whose rows with
	/// attachments use this handler.
	/// </summary>
	private void OnReceiveSystemRewards(GameObject go) {
		go.GetComponent<BoxCollider>().enabled = false;
		LoadingNotify.Instance.Show(true);
		//Send GET attach request
		string hash = getHashFromObjName(go.transform.parent.name);
		pNet.Instance.GetMailItemRequest(hash,1);		
	}
	
	private void OnReceivePublicRewards(GameObject go) {
		go.GetComponent<BoxCollider>().enabled = false;
		LoadingNotify.Instance.Show(true);
		//Send GET attach request
		string hash = getHashFromObjName(go.transform.parent.name);
		pNet.Instance.GetMailItemRequest(hash, 8);
	}


	/// <summary>
	/// Revenge expires after one day. For example, 90000 seconds since sending gives TotalDays of
	/// about 1.04, which casts to 1, so the mail is deleted and a notice shown. Otherwise snipe
	/// logs open the confirm box with the diamond cost and the sender's name filled in. PVP logs go
	/// straight to the offline revenge flow, or ask first through a select dialog while the local
	/// player is still protected.
	/// </summary>
	private void OnRevengeClick(GameObject go)
	{
		string hash = getHashFromObjName(go.transform.parent.name);
		m_RevengeMail = uiMailMgr.Instance.getMailByHash(hash);

		int time_now = GameController.Instance.GetCurrentGatewayServerTime();
		int subseconds = time_now - m_RevengeMail.sendTime;
		// TimeSpan(hours, minutes, seconds) with only seconds set. A send time in the future gives
		// a negative span, which casts to at most 0 and so does not count as expired.
		TimeSpan t = new TimeSpan(0, 0, subseconds);
		if ((int)t.TotalDays > 0)
		{
			NotifyScreen.Instance.ShowMessage(new TotemString(10000587).GetSystemString(), Color.white);
			uiMailMgr.Instance.sendDeleteMail(hash);
			return;
		}

		if ((int)BattleLog_Type.SNIPE == m_RevengeMail.BattleLogType)
		{
			if(null != m_snipeConfirmBox)
			{	
				m_snipeConfirmBox.SetActive(true);
				
				string toDisplayString = new TotemString(10001379).GetSystemString();
				m_snipeConfirmBox.transform.Find("Content").GetComponent<TotemUILabel>().SetText(
					new TotemString(
						toDisplayString.Replace("[P0]", pNet.Instance.GetLocalPlayer().GetSnipeDiamondCost().ToString()).Replace("[P1]", m_RevengeMail.fromPlayerName)
						));
			}
		}
		else if((int)BattleLog_Type.PVP == m_RevengeMail.BattleLogType)
		{
			if(Tools.GetCurrentGatewayServerTime() < pNet.Instance.GetLocalPlayer().GetProtectTime())
			{
				string msg = GameConf.Instance.GetRandomTextByID(10000393);
				// The dialog is given this GameObject and a method name, and it calls
				// OnConfirmClickMsgDialog by that name when confirmed.
				MessageDialog.Instance.Show(msg, EMESSAGEDIALOG.SELECT_BOX, gameObject, "OnConfirmClickMsgDialog");
			}
			else
				EnterPVPOfflineRevenge();
		}
		else
		{
			HLog.LogError("[CTX]--------- wrong battle log type: " + m_RevengeMail.BattleLogType);
		}
	}


	/// <summary>
	/// Reached only by name from MessageDialog. It continues the PVP revenge once the player
	/// accepts losing protection.
	/// </summary>
	private void OnConfirmClickMsgDialog()
	{
		EnterPVPOfflineRevenge();
	}

	/// <summary>
	/// Returns the text after the last "_". "mail_3600_ab12" gives "ab12", and a name with no "_"
	/// comes back whole, because LastIndexOf returns -1 and +1 gives 0. An empty name gives an
	/// empty hash.
	/// </summary>
	private string getHashFromObjName(string name) {
		string hash = string.Empty;
		if (name != string.Empty) {
			hash = name.Substring(name.LastIndexOf("_") + 1);
		}
		return hash;
	}
	/// <summary>
	/// Children are collected first and destroyed afterwards, so the loop never indexes a changing
	/// child list. The child named "panle" is kept. Destroy is deferred, so the removed rows still
	/// exist until the end of the frame.
	/// </summary>
	private void DestroyAllChildren(Transform table) {
		if (null != table) {
			int childCnt = table.GetChildCount();
			if (childCnt > 0) {
				List<GameObject> rmvList = new List<GameObject>();
				for (int i=0;i<childCnt;i++) {
					if (table.GetChild(i).gameObject.name != "panle") {
						rmvList.Add(table.GetChild(i).gameObject);
					}
				}
				for (int i=0;i<rmvList.Count;i++) {
					Destroy(rmvList[i]);
				}
			}
		}
	}

	/// <summary>
	/// Builds the tab bar and then the list for the given tab. Calls made while isDoingInit is set
	/// are ignored.
	/// </summary>
	public void Init(int type) {
		if(false == isDoingInit)
		{
			isDoingInit = true;
			InitMailTags(type);
			InitMailList(type);
		}
	}
		
	/// <summary>
	/// Sets the hint text under the tabs for the message and battle-log tabs. It then styles tabs 1
	/// and up: the selected tab gets yellow text and the "tip_select" sprite, and the others get
	/// text wrapped in NGUI colour markup [b89304]…[-] and the TAG_NAME sprite.
	/// </summary>
	public void InitMailTags(int type) {
		//show different notice below the tag lables according to the chosen tag
		if (null != m_grpTags) {
			if(type==(int)MAIL_TYPE.MAIL_MSG)
			{
				transform.FindChild("OverTime").GetComponent<TotemUILabel>().SetText(new TotemString(10000296,Color.yellow));
			}
			else if(type==(int)MAIL_TYPE.MAIL_BATTLE_LOG)
			{
				transform.FindChild("OverTime").GetComponent<TotemUILabel>().SetText(new TotemString(10000297,Color.yellow));
			}
					
			for (int i = 1; i < (int)MAIL_TYPE.MAIL_TYPE_MAX; ++i) {
				Transform tag = m_grpTags.transform.FindChild("S"+i);
				tag.FindChild("mark").active = false;
				if (type==i) {
					tag.FindChild("name").GetComponent<TotemUILabel>().SetText(new TotemString(m_arrTag[i] ,Color.yellow));
					tag.FindChild("pic").GetComponent<UISprite>().spriteName = "tip_select";
				} else {
					tag.FindChild("name").GetComponent<TotemUILabel>().SetText( (new TotemString("[b89304]") + new TotemString(m_arrTag[i])) +(new TotemString("[-]")));
					tag.FindChild("pic").GetComponent<UISprite>().spriteName = TAG_NAME;
				}
			}
		}
	}

	/// <summary>
	/// Shows the unread battle-log count on tab S2's badge, or hides the badge when the count is 0
	/// or less.
	/// </summary>
	public void SetBattlogSignActive() {
		int unreadBatCount = uiMailMgr.Instance.UnreadBatMails;
		Transform sign_BatLog = transform.FindChild("SelectArr/S2/sign_mail");
		if(unreadBatCount > 0)
		{
			sign_BatLog.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(unreadBatCount.ToString(), Color.white));
			sign_BatLog.gameObject.SetActive(true);
		}
		else
		{
			sign_BatLog.gameObject.SetActive(false);
		}}

	/// <summary>
	/// Builds a fresh list each time. The previous "listParent" is removed with DestroyImmediate,
	/// because a deferred Destroy would leave it findable and clashing with the new clone's name
	/// during this frame. The template's drag area is then cloned, parented under this screen at
	/// the template's position, and its table is cleared. The switch copies the manager's list for
	/// types 0, 1 and 2, so any other type builds an empty list.
	/// </summary>
	public void InitMailList(int type) {
		if (null != m_arrGrpItemList[type] && type == m_curType) {
			m_listCurShowMails.Clear();
			Transform sibling = transform.FindChild("listParent");
			if (null != sibling) {
				DestroyImmediate(sibling.gameObject);
			}
			// The clone takes over the template's parent drag area, so the hidden template stays
			// untouched for the next rebuild.
			GameObject parent = GameObject.Instantiate(m_arrGrpItemList[type].transform.parent.gameObject) as GameObject;
			parent.SetActive(true);
			parent.transform.parent = transform;
			parent.transform.localScale=Vector3.one;
			parent.transform.localPosition = m_arrGrpItemList[type].transform.parent.localPosition;
			parent.name = "listParent";

			Transform table = parent.transform.FindChild("ItemList"+type+"/table");
			//clear table
			DestroyAllChildren(table);

			switch(type) {
			case 0:
				m_listCurShowMails.AddRange(uiMailMgr.Instance.listMailApply);
				break;
			case 1:
				m_listCurShowMails.AddRange(uiMailMgr.Instance.listMailMsg);
				break;
			case 2:
				m_listCurShowMails.AddRange(uiMailMgr.Instance.listMsgLog);
				break;
			}



			if (m_listCurShowMails.Count > 0) {
				UIPanel panel = table.parent.GetComponent<UIPanel>();
				HLog.LogWarning("  m_listCurShowMails :  " + m_listCurShowMails.Count);
				for (int i=0; i<m_listCurShowMails.Count ; i++) {
					HiccupMailInfo mail = m_listCurShowMails[i];
					// Mails with a null or empty hash get no row, since every row button finds its
					// mail through the hash in the row name.
					if (!(mail.mailHash == null || mail.mailHash == string.Empty)) {
						if(type == (int)MAIL_TYPE.MAIL_APPLY){
							setRequestItem(mail, table);
						}else if(type == (int)MAIL_TYPE.MAIL_MSG){
							setMessageItem(mail, table);
						}else if(type == (int)MAIL_TYPE.MAIL_BATTLE_LOG){
							setBattleLogItem(mail, table);
						}
					}
				}
				//reposition
				table.GetComponent<UITable>().repositionNow = true;
				UIScrollView scroll = table.transform.parent.GetComponent<UIScrollView>();
				scroll.enabled = true;
			}
		}
		isDoingInit = false;
	}


	/// <summary>
	/// Request rows are named "mail_" plus the hash only. The time shows the remaining time in the
	/// largest whole unit, e.g. 90061 seconds gives Days = 1, then the days text, then the suffix
	/// text. A remaining time of 0 leaves the label empty.
	/// </summary>
	private void setRequestItem(HiccupMailInfo mail, Transform table) {
		if (null != m_grpRequest) {
			GameObject obj = GameObject.Instantiate(m_grpRequest) as GameObject;
			Transform tf = obj.transform;
			tf.parent = table;
			tf.name = ITEM_NAME + mail.mailHash;
			tf.localPosition = new Vector3(0,0,-2);
			tf.localScale = Vector3.one;
			
			// name
			tf.FindChild("Name").GetComponent<TotemUILabel>().SetText(new TotemString(mail.fromPlayerName));
			//time
			int lastseconds = this.GetLeftTime(mail.TimeOutDate);
			string deadLinetime = string.Empty;
			if(lastseconds > 0){
				TimeSpan t1 = new TimeSpan (0,0,0, lastseconds );
				if (t1.Days > 0) {
					deadLinetime = t1.Days + GameConf.Instance.GetRandomTextByID(10000256);
				} else if (t1.Hours > 0) {
					deadLinetime = t1.Hours + GameConf.Instance.GetRandomTextByID(10000257);
				} else if ((int)t1.TotalMinutes > 0) {
					deadLinetime += t1.Minutes + GameConf.Instance.GetRandomTextByID(10000258);
				} else if ((int)t1.TotalSeconds > 0) {
					deadLinetime += t1.Seconds + GameConf.Instance.GetRandomTextByID(10000259);
				}
				deadLinetime += GameConf.Instance.GetRandomTextByID(10000239);
			}
			tf.FindChild("Time").GetComponent<TotemUILabel>().SetText(new TotemString(deadLinetime));
			//icon
			string head = GameController.Instance.GetPlayerHeadIconName(mail.formPlayerHead);
			UISprite icon = tf.FindChild("Head").GetComponent<UISprite>();
			TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(icon , head);				
			icon.MakePixelPerfect();
			//Level
			tf.FindChild("Level").GetComponent<TotemUILabel>().SetText(new TotemString(mail.level.ToString()));
			
			//accept and refuse button
			UIEventListener.Get(tf.FindChild("btn_accept").gameObject).onClick += OnAcceptClick;
			UIEventListener.Get(tf.FindChild("btn_refuse").gameObject).onClick += OnRefuseClick;
		}
	}

	/// <summary>
	/// Message rows are named "mail_" plus the seconds since sending, "_" and the hash, e.g.
	/// "mail_3600_ab12". Mail types 1 and 8 show a fixed sender text in place of a player name. The
	/// body text depends on mailType, and the button under "Delete" becomes a claim button for
	/// rewardable mails or a delete button otherwise.
	/// </summary>
	private void setMessageItem(HiccupMailInfo mail, Transform table) {
		if (null != m_grpMessage) {
			int currentTime = GameController.Instance.GetCurrentGatewayServerTime();
			GameObject obj = GameObject.Instantiate(m_grpMessage) as GameObject;
			Transform tf = obj.transform;
			tf.name = ITEM_NAME + (currentTime - mail.sendTime) + "_" + mail.mailHash;
			tf.parent = table;
			tf.localPosition = new Vector3(0,0,-2);
			tf.localScale = Vector3.one;
			// name
			if(mail.mailType == 1 || mail.mailType == 8){
				tf.FindChild("FromName").GetComponent<TotemUILabel>().SetText(new TotemString(10000115));
			}else{
				tf.FindChild("FromName").GetComponent<TotemUILabel>().SetText(new TotemString(mail.fromPlayerName));
			}
			//time			
			this.SetMailSendTimeText(tf, mail.sendTime);
			
			HLog.LogWarning("===========mail.mailType : " + mail.mailType + "--mail.attachBigType :" + mail.attachBigType + "--mail.attachType :" + mail.attachType + "--mail.mailContent : " +mail.mailContent);

			//内容
			if(mail.mailType == (int)MAIL_TYPE.MAIL_MSG){
				string mail_content = string.Empty;
				if(mail.showContent)
				{
					mail_content = mail.mailContent;
				}
				else if(mail.attachBigType == 0){
					try{
						int mailContect = int.Parse(mail.mailContent);
						mail_content = GameConf.Instance.GetRandomTextByID(mailContect);
					}catch(Exception ex){
						HLog.LogError("mail 0 error :"+ex.ToString());
						mail_content = string.Empty;
					}
				 }
				 else if(mail.attachBigType == 1){
					int splitIndex = mail.mailContent.IndexOf("-");
					if(splitIndex > 0){
						int timevalue = int.Parse(mail.mailContent.Substring(splitIndex+1));
						// The cut content is kept in a local, so the shared mail object keeps its
						// "-" and later rebuilds still fill the placeholder.
						string contentId = mail.mailContent.Substring(0,splitIndex);
						int mailContect = int.Parse(contentId);
						mail_content = GameConf.Instance.GetRandomTextByID(mailContect);
						mail_content = mail_content.Replace("[P1]",timevalue.ToString());
					}else{
						int mailContect = int.Parse(mail.mailContent);
						mail_content = GameConf.Instance.GetRandomTextByID(mailContect);
					}
				}				
				 else if(mail.attachBigType == 2){
					int splitIndex = mail.mailContent.IndexOf("-");
					if(splitIndex > 0){
						int timevalue = int.Parse(mail.mailContent.Substring(splitIndex+1));
						string contentId = mail.mailContent.Substring(0,splitIndex);
						int mailContect = int.Parse(contentId);
						mail_content = GameConf.Instance.GetRandomTextByID(mailContect);
						mail_content = mail_content.Replace("[P1]",timevalue.ToString());
					}else{
						int mailContect = int.Parse(mail.mailContent);
						mail_content = GameConf.Instance.GetRandomTextByID(mailContect);
					}
				}
				else if(mail.attachBigType == 3){
					int splitIndex = mail.mailContent.IndexOf("-");
					if(splitIndex > 0){
						int timevalue = int.Parse(mail.mailContent.Substring(splitIndex+1));
						string contentId = mail.mailContent.Substring(0,splitIndex);
						int mailContect = int.Parse(contentId);
						mail_content = GameConf.Instance.GetRandomTextByID(mailContect);
						mail_content = mail_content.Replace("[DAYS]",timevalue.ToString());
					}else{
						int mailContect = int.Parse(mail.mailContent);
						mail_content = GameConf.Instance.GetRandomTextByID(mailContect);
					}
				}
				 else if(mail.attachBigType == 4){
					int splitIndex = mail.mailContent.IndexOf("-");
					if(splitIndex > 0){
						int timevalue = int.Parse(mail.mailContent.Substring(splitIndex+1));
						string contentId = mail.mailContent.Substring(0,splitIndex);
						int mailContect = int.Parse(contentId);
						mail_content = GameConf.Instance.GetRandomTextByID(mailContect);
						mail_content = mail_content.Replace("[DAYS]",timevalue.ToString());
					}else{
						int mailContect = int.Parse(mail.mailContent);
						mail_content = GameConf.Instance.GetRandomTextByID(mailContect);
					}
				}
				else if(mail.attachBigType == 99){
					mail_content = mail.mailContent;
				}
				else if(mail.attachBigType == 5 || 
					mail.attachBigType == 6|| 
					mail.attachBigType == 7){
					// The raw content assigned first is overwritten by the text looked up from the
					// parsed id.
					mail_content = mail.mailContent;
					int mailContect = int.Parse(mail.mailContent);
					mail_content = GameConf.Instance.GetRandomTextByID(mailContect);
				}
				HLog.LogWarning("  mail_content : " + mail_content);
				tf.FindChild("Detials").GetComponent<TotemUILabel>().SetText(new TotemString(mail_content));
			}else if(mail.mailType == (int)MAIL_TYPE.MAIL_HIRED){
				if(mail.social_type == (int)HIRED_MAIL_TYPE.SEND){
					tf.FindChild("Detials").GetComponent<TotemUILabel>().SetText(
									new TotemString( mail.fromPlayerName , Color.yellow) 
										+  new TotemString(10000283));
					
				}else if(mail.social_type == (int)HIRED_MAIL_TYPE.SEND_RETURN){
					tf.FindChild("Detials").GetComponent<TotemUILabel>().SetText(
									new TotemString( mail.fromPlayerName , Color.yellow) 
										+  new TotemString(10000284));
					
				}
				
			}else if(mail.mailType == (int)MAIL_TYPE.MAIL_SNIPE){
				
				tf.FindChild("Detials").GetComponent<TotemUILabel>().SetText(
								new TotemString( mail.fromPlayerName , Color.yellow) 
									+  new TotemString(10000287));
				
			}else if(mail.mailType == (int)MAIL_TYPE.MAIL_REMIND){
				
				if(mail.social_type == (int)REMIND_MAIL_TYPE.GIFT_ENERGY){
					tf.FindChild("Detials").GetComponent<TotemUILabel>().SetText(
									new TotemString( mail.fromPlayerName , Color.yellow) 
										+  new TotemString(10000286));
				
				}else if(mail.social_type == (int)REMIND_MAIL_TYPE.GIFT_HIRED){
					tf.FindChild("Detials").GetComponent<TotemUILabel>().SetText(
									new TotemString( mail.fromPlayerName , Color.yellow) 
										+  new TotemString(10000285));

				}else if(mail.social_type == (int)REMIND_MAIL_TYPE.JUST_CHAT){
					tf.FindChild("Detials").GetComponent<TotemUILabel>().SetText(
									new TotemString( mail.fromPlayerName , Color.yellow) 
										+  new TotemString(10000290));
				}
				
			}else if(mail.mailType == (int)MAIL_TYPE.MAIL_PRIVATE){
				
				tf.FindChild("Detials").GetComponent<TotemUILabel>().SetText(
								new TotemString( mail.fromPlayerName , Color.yellow) 
									+  new TotemString(10000284));
				
			}else if(mail.mailType == (int)MAIL_TYPE.MAIL_PUBLIC){

				tf.FindChild("Detials").GetComponent<TotemUILabel>().SetText(new TotemString(mail.mailContent));
				
			}else if(mail.mailType == (int)MAIL_TYPE.MAIL_BATTLE_NOTICE){
				if(mail.attachType == (int)BATTLE_NOTICE_TYPE.NEXT_NEED_NET){
					tf.FindChild("Detials").GetComponent<TotemUILabel>().SetText(new TotemString(10000549));
				}
			}
			
			// mailType 1 with an attachment gets the gift icon and the claim label, and gets the
			// system-reward handler only for attachment types 0, 1, 4, 6 and 11. The handlers are
			// assigned with =, which replaces any earlier one on the button.
			if(mail.mailType == 1 && mail.hasAttach){
				UISprite giftbox = tf.FindChild("Delete/pic").GetComponent<UISprite>();
				giftbox.spriteName = "Gift_Box";
				giftbox.MakePixelPerfect();
				
				if(mail.attachType == 0 ||
							mail.attachType == 1 ||
							mail.attachType == 4 ||
							mail.attachType == 6 ||
							mail.attachType == 11){
					UIEventListener.Get(tf.FindChild("Delete").gameObject).onClick = OnReceiveSystemRewards;
				}
				tf.FindChild("Delete/label").GetComponent<TotemUILabel>().SetText(new TotemString( 10000375));
			}
			else if (mail.mailType == 3) {
				//雇佣的奖励
				UISprite giftbox = tf.FindChild("Delete/pic").GetComponent<UISprite>();
				giftbox.spriteName = "Gift_Box";
				giftbox.MakePixelPerfect();
				UIEventListener.Get(tf.FindChild("Delete").gameObject).onClick = OnReceiveHiredRewards;
				tf.FindChild("Delete/label").GetComponent<TotemUILabel>().SetText(new TotemString( 10000375));
			}else if(mail.mailType == (int)MAIL_TYPE.MAIL_PUBLIC && mail.hasAttach) {
				UISprite giftbox = tf.FindChild("Delete/pic").GetComponent<UISprite>();
				giftbox.spriteName = "Gift_Box";
				giftbox.MakePixelPerfect();
				UIEventListener.Get(tf.FindChild("Delete").gameObject).onClick = OnReceivePublicRewards;
				tf.FindChild("Delete/label").GetComponent<TotemUILabel>().SetText(new TotemString(10000375));
			} else {
				//删除
				UIEventListener.Get(tf.FindChild("Delete").gameObject).onClick = OnDeleteClick;
				tf.FindChild("Delete/label").GetComponent<TotemUILabel>().SetText(new TotemString(10000500));
			}
		}
	}
	
	/// <summary>
	/// Battle-log rows use the same "mail_&lt;age&gt;_&lt;hash&gt;" naming as messages. The
	/// background, description and resource fields depend on the result and on whether the log is a
	/// snipe. A lost snipe shows honour lost as "-value" with gold hidden. A lost PVP shows energy,
	/// and shows gold only when the player's offline gold switch is 1. A win hides all resource
	/// fields.
	/// </summary>
	private void setBattleLogItem(HiccupMailInfo mail, Transform table) {
		if (null != m_grpBattleLog) {
			int currentTime = GameController.Instance.GetCurrentGatewayServerTime();
			GameObject obj = GameObject.Instantiate(m_grpBattleLog) as GameObject;
			Transform tf = obj.transform;

			tf.name = ITEM_NAME + (currentTime - mail.sendTime) + "_" + mail.mailHash;
			tf.parent = table;
			tf.localPosition = new Vector3(0,0,-2);
			tf.localScale = Vector3.one;
			
			// name
			tf.FindChild("Name").GetComponent<TotemUILabel>().SetText(new TotemString(mail.fromPlayerName));
			//time			
			int lastseconds = this.GetReceiveTime(mail.sendTime);					
			string sendTime = string.Empty;
			if(lastseconds > 0){
				TimeSpan t1 = new TimeSpan (0,0,0, lastseconds );
				if (t1.Days > 0) {
					sendTime = t1.Days + GameConf.Instance.GetRandomTextByID(10000256);
				} else if (t1.Hours > 0) {
					sendTime = t1.Hours + GameConf.Instance.GetRandomTextByID(10000257);
				} else if ((int)t1.TotalMinutes > 0) {
					sendTime += t1.Minutes + GameConf.Instance.GetRandomTextByID(10000258);
				} else if ((int)t1.TotalSeconds > 0) {
					sendTime += t1.Seconds + GameConf.Instance.GetRandomTextByID(10000259);
				}
				sendTime += GameConf.Instance.GetRandomTextByID(10000239);
			}
			tf.FindChild("Time").GetComponent<TotemUILabel>().SetText(new TotemString(sendTime));
			
			//Level
			tf.FindChild("Level").GetComponent<TotemUILabel>().SetText(new TotemString(mail.level.ToString()));
			string honorIconName = uiAttachment.Instance.get_honor_rank (uiAttachment.RANK_SHOW_TYPE.ICON, mail.vipLevel);
			tf.FindChild("honor_rank/Icon_rank").GetComponent<UISprite>().spriteName = honorIconName;
			
			string head = GameController.Instance.GetPlayerHeadIconName(mail.formPlayerHead);
			UISprite icon = tf.FindChild("Head").GetComponent<UISprite>();
			TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(icon, head);
			icon.MakePixelPerfect();
			// MakePixelPerfect sets the sprite's native size first, so the 0.85 shrink has to come
			// after it.
			icon.transform.localScale = icon.transform.localScale * 0.85f;
			
			HLog.LogError("[CTX]--------- setBattleLogItem  hash: "+mail.mailHash+"  name: "+mail.fromPlayerName+"  type: "+mail.BattleLogType+"  energy: "+mail.TakenEngreyVaule+"  gold: "+mail.TakenGoldValue);
			if(mail.result == (int)BATTLE_RESULT.LOSE){
				tf.FindChild("BG").GetComponent<UISprite>().spriteName = "back_lose";
				if ((int)BattleLog_Type.SNIPE == mail.BattleLogType)
				{
					string current = new TotemString(10001377).GetSystemString().Replace("[P0]", mail.fromPlayerName);
					tf.FindChild("Description").GetComponent<TotemUILabel>().SetText(current);
					tf.FindChild("Engery").GetComponent<UISprite>().spriteName = "resource_honor";
					tf.FindChild("Engery_Value").GetComponent<TotemUILabel>().SetText(new TotemString("-"+ mail.TakenEngreyVaule));
					tf.Find("Gold").gameObject.SetActive(false);
					tf.Find("Gold_Value").gameObject.SetActive(false);
				}
				else
				{
					tf.FindChild("Description").GetComponent<TotemUILabel>().SetText(new TotemString(10000368));
					tf.FindChild("Engery").GetComponent<UISprite>().spriteName = "resource_energy";
					tf.FindChild("Engery_Value").GetComponent<TotemUILabel>().SetText(new TotemString(mail.TakenEngreyVaule.ToString()));
					if(pNet.Instance.GetLocalPlayer().GetOfflineGoldSwitch() == 1)
					{
						tf.Find("Gold").gameObject.SetActive(true);
						tf.Find("Gold_Value").gameObject.SetActive(true);
						tf.Find("Gold_Value").GetComponent<TotemUILabel>().SetText(new TotemString(mail.TakenGoldValue.ToString()));
					}
					else
					{
						tf.Find("Gold").gameObject.SetActive(false);
						tf.Find("Gold_Value").gameObject.SetActive(false);
					}
				}

				tf.FindChild("Engery").gameObject.SetActive(true);
				tf.FindChild("Engery_Value").gameObject.SetActive(true);
			}else if(mail.result == (int)BATTLE_RESULT.WIN){
				tf.FindChild("BG").GetComponent<UISprite>().spriteName = "back_win";
				if ((int)BattleLog_Type.SNIPE == mail.BattleLogType)
				{
					string current = new TotemString(10001378).GetSystemString().Replace("[P0]", mail.fromPlayerName);
					tf.FindChild("Description").GetComponent<TotemUILabel>().SetText(current);
				}
				else
				{
					tf.FindChild("Description").GetComponent<TotemUILabel>().SetText(new TotemString(10000367));
				}
				tf.FindChild("Engery").gameObject.SetActive(false);
				tf.FindChild("Engery_Value").gameObject.SetActive(false);
				tf.Find("Gold").gameObject.SetActive(false);
				tf.Find("Gold_Value").gameObject.SetActive(false);
			}
			// Only logs flagged 1 get the revenge handler. The others turn the same button into
			// delete with the delete label.
			if(mail.isStrikeBack == 1){
				//反击
				tf.FindChild("REVENGE/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000097));
				UIEventListener.Get(tf.FindChild("REVENGE").gameObject).onClick = OnRevengeClick;
			}else{
				//删除
				tf.FindChild("REVENGE/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000500));
				UIEventListener.Get(tf.FindChild("REVENGE").gameObject).onClick = OnDeleteClick;
			}
		}
	}
	
	/// <summary>
	/// Runs only when no snipe is running and a revenge mail has been picked. The opponent's info
	/// is stored in GameController before the start request is sent.
	/// </summary>
	public void EnterSnipeRevenge()
	{
		if (!pNet.Instance.IsSnipeBegin()) {
			if (string.Empty != m_RevengeMail.mailHash) {
				this.SetSnipePlayerInfo (m_RevengeMail);
			
				pNet.Instance.SendSnipeStartGameRequest(m_RevengeMail.fromPlayerID, (int)SnipeStartGame_Tyep.Revenge);
			}
			else {
				HLog.LogError("mail does not exist !");
			}			
		}
		else {
			HLog.LogError("pNet already begin Snipe, you should end it first!!!");
		}
	}

	/// <summary>
	/// Same guards as the snipe path, but for offline challenges. It stores the opponent's info and
	/// opens the reinforcement selection with the opponent's id and level, tagged as a revenge.
	/// </summary>
	public void EnterPVPOfflineRevenge()
	{
		if (!pNet.Instance.IsOfflineChallengeBegin()) {
			if (string.Empty != m_RevengeMail.mailHash) {
				this.SetOfflinePlayerInfo (m_RevengeMail);
			
				RootScript.Instance.ReinforcementScreen.GetComponent<SelectReinforcementScreen>().ShowReinforcementSelectScreen(
					m_RevengeMail.fromPlayerID, 
					m_RevengeMail.level, 
					EOFFLINE_CHALLENGE_TYPE.REVENGE);
			}
			else {
				HLog.LogError("this mail does not exist !");
			}			
		}
		else {
			HLog.LogError("pNet already begin OfflineChallenge, you should end it first!!!");
		}
	}

	/// <summary>
	/// Hides the loading overlay and deletes the revenge mail. Protection time is cleared to 0 for
	/// every log type except snipe.
	/// </summary>
	public void DeleteMailAfterCallback()
	{
		if (LoadingNotify.Instance != null) {
			LoadingNotify.Instance.Show (false);
		}
		
		if( (int)BattleLog_Type.SNIPE != m_RevengeMail.BattleLogType )
		{
			pNet.Instance.GetLocalPlayer().SetProtectTime(0);
		}
		
		uiMailMgr.Instance.sendDeleteMail (m_RevengeMail.mailHash);
	}
	
	/// <summary>
	/// Copies the sender's profile and gear from the mail into a challenge info record. The (short)
	/// casts wrap values outside the short range in C#'s default unchecked context. The three magic
	/// ids are left at 0.
	/// </summary>
	private void SetSnipePlayerInfo(HiccupMailInfo mail)
	{
		OfflineChallengePlayInfo _pInfo = new OfflineChallengePlayInfo();
		_pInfo.user_id = mail.fromPlayerID;
		_pInfo.nick_name = mail.fromPlayerName;
		_pInfo.head_pic = (short)mail.formPlayerHead;
		_pInfo.hero_level = (short)mail.level;
		_pInfo.vip_level = (short)mail.vipLevel;
		_pInfo.soldier_id = mail.soldierID;
		_pInfo.soldier_level = mail.soldierLevel;
		_pInfo.soldier_skill_level_1 = mail.soldier_skill_level_1;
		_pInfo.soldier_skill_level_2 = mail.soldier_skill_level_2;
		_pInfo.weapon_id = mail.weapon;
		_pInfo.armor_id = mail.armor;
		_pInfo.ornament_id = mail.ornament;
		_pInfo.magicIds = new int[3];
		
		GameController.Instance.SnipePlayerInfoFromRevenge=_pInfo;
	}

	/// <summary>
	/// Same copy as SetSnipePlayerInfo, but stored as the offline-challenge opponent.
	/// </summary>
	private void SetOfflinePlayerInfo(HiccupMailInfo mail)
	{
		OfflineChallengePlayInfo _pInfo = new OfflineChallengePlayInfo();
		_pInfo.user_id = mail.fromPlayerID;
		_pInfo.nick_name = mail.fromPlayerName;
		_pInfo.head_pic = (short)mail.formPlayerHead;
		_pInfo.hero_level = (short)mail.level;
		_pInfo.vip_level = (short)mail.vipLevel;
		_pInfo.soldier_id = mail.soldierID;
		_pInfo.soldier_level = mail.soldierLevel;
		_pInfo.soldier_skill_level_1 = mail.soldier_skill_level_1;
		_pInfo.soldier_skill_level_2 = mail.soldier_skill_level_2;
		_pInfo.weapon_id = mail.weapon;
		_pInfo.armor_id = mail.armor;
		_pInfo.ornament_id = mail.ornament;
		_pInfo.magicIds = new int[3];
		
		GameController.Instance.OfflinePleyInfoFromRevenge=_pInfo;
	}
	
	/// <summary>
	/// Result 4 shows a notice, and that check is independent of the others. Result 1 opens the
	/// strength purchase panel. USR_NOT_FIND removes the missing friend from the reinforcement list
	/// and shows a notice.
	/// </summary>
	public void OnBeginFightResult(int result)
	{
		if(4 == result)
		{	
			string temp = GameConf.Instance.GetRandomTextByID(10000364);
			NotifyScreen.Instance.ShowMessage(temp);
		}
		
		if(1 == result)
		{
			RootScript.Instance.m_strengthBuy.SetActive(true);
		}
		else if((int)PNet.RESULT.USR_NOT_FIND == result)
		{
			RootScript.Instance.ReinforcementScreen.GetComponent<SelectReinforcementScreen>().DeleteNotExistFriendRein();
			NotifyScreen.Instance.ShowMessage(new TotemString( 10000292).GetSystemString(), Color.white);
		}
	}
	
	/// <summary>
	/// Starts from a header text and appends one entry per reward, each ended by a space. Gold-type
	/// (0) and diamonds get count + unit. Equipment gets count + name: item_type 3 is resolved
	/// through the enhance template to the equip class name, other equipment through the item
	/// template. Soldiers get only their name, and id 0 is skipped. A reward with a missing
	/// template, or of any other type, adds nothing, so an empty list shows only the header.
	/// </summary>
	public void NotifyMailAttachResult(List<GameRewardInfo> rewardList)
	{
		string strResult = GameConf.Instance.GetRandomTextByID(10000024);
		
		foreach(GameRewardInfo _gameRewardInfo in rewardList)
		{
			int rewardType = (int)_gameRewardInfo.reward_type;
			if(rewardType == 0)
			{
				strResult = strResult + _gameRewardInfo.item_offset + GameConf.Instance.GetRandomTextByID(10000157) + " ";
			}
			else if(_gameRewardInfo.reward_type == PRODUCT_TYPE.PRODUCT_DIAMOND)
			{
				strResult = strResult + _gameRewardInfo.item_offset + GameConf.Instance.GetRandomTextByID(10000158) + " ";
			}
			else if(_gameRewardInfo.reward_type == PRODUCT_TYPE.PRODUCT_EQUIP)
			{
				if(_gameRewardInfo.item_type==3)
				{	
					EquipEnhanceTemplate _equipEnhanceTemplate = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(_gameRewardInfo.reward_id);
					
					if(_equipEnhanceTemplate != null)
					{
						EquipTemplate _equipTemplate = GameConf.Instance.GetEquipTemplateByEquipClassID(_equipEnhanceTemplate.equipClassID);
						
						if(_equipTemplate != null)
						{
							strResult = strResult + _gameRewardInfo.item_offset + GameConf.Instance.GetRandomTextByID(_equipTemplate.equipNameID) + " ";
						}
					}
				}
				else
				{
					ItemInfoTemplate _itemInfoTemplate = GameConf.Instance.GetItemInfoTemplateByID(_gameRewardInfo.reward_id);
					
					if(_itemInfoTemplate != null)
					{
						strResult = strResult + _gameRewardInfo.item_offset + GameConf.Instance.GetRandomTextByID(_itemInfoTemplate.m_ItemName_ID) + " ";
					}
				}
			}
			else if(_gameRewardInfo.reward_type == PRODUCT_TYPE.PRODUCT_SOLDIER)
			{
				if(_gameRewardInfo.reward_id != 0)
				{
					SoldierBaseAttributeTemplate _soldierBaseAttributeTemplate = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(_gameRewardInfo.reward_id);
					
					if(_soldierBaseAttributeTemplate != null)
					{
						strResult = strResult + GameConf.Instance.GetRandomTextByID(_soldierBaseAttributeTemplate.soldier_name_ID) + " ";
					}
				}
			}
		}
		
		NotifyScreen.Instance.ShowMessage(strResult);
	}
	
	/// <summary>
	/// Like NotifyMailAttachResult, but any reward with a count of 0 or less is logged and skipped.
	/// Equipment entries get an extra prefix text before the count, and types 7 and PRODUCT_POINT
	/// are also listed as count + unit.
	/// </summary>
	public void NotifyMailGiftBagResult(List<GameRewardInfo> rewardList)
	{
		string strResult = GameConf.Instance.GetRandomTextByID(10000024);
		
		foreach(GameRewardInfo _gameRewardInfo in rewardList)
		{
			HLog.LogWarning("  reward_info.reward_type : " + _gameRewardInfo.reward_type 
			                 + "  item_offset : " + _gameRewardInfo.item_offset);
			
			int type = (int)_gameRewardInfo.reward_type;
			int id = _gameRewardInfo.reward_id;
			int offset = _gameRewardInfo.item_offset;

			if (offset <= 0) {
				HLog.LogError("Error ! type : " + type + "  offset : " + offset);
			}else{
				if(type == (int)PRODUCT_TYPE.PRODUCT_DIAMOND)
				{
					strResult = strResult + offset + GameConf.Instance.GetRandomTextByID(10000158) + " ";
				}
				else if(type == 0)
				{
					strResult = strResult + offset + GameConf.Instance.GetRandomTextByID(10000157) + " ";
				}
				else if(type == 7)
				{
					strResult = strResult + offset + GameConf.Instance.GetRandomTextByID(10000162) + " ";
				}
				else if(type == (int)PRODUCT_TYPE.PRODUCT_EQUIP)
				{
					if(_gameRewardInfo.item_type==3)
					{	
						EquipEnhanceTemplate _equipEnhanceTemplate = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(_gameRewardInfo.reward_id);
						
						if(_equipEnhanceTemplate != null)
						{
							EquipTemplate _equipTemplate = GameConf.Instance.GetEquipTemplateByEquipClassID(_equipEnhanceTemplate.equipClassID);
							
							if(_equipTemplate != null)
							{
								strResult = strResult + GameConf.Instance.GetRandomTextByID(10000521) + offset + 
											GameConf.Instance.GetRandomTextByID(_equipTemplate.equipNameID) + " ";
							}
						}
					}
					else
					{
						ItemInfoTemplate _itemInfoTemplate = GameConf.Instance.GetItemInfoTemplateByID(id);
						
						if(_itemInfoTemplate != null)
						{
							strResult = strResult + GameConf.Instance.GetRandomTextByID(10000521) + offset + 
										GameConf.Instance.GetRandomTextByID(_itemInfoTemplate.m_ItemName_ID) + " ";
						}
					}
				}
				else if(type == (int)PRODUCT_TYPE.PRODUCT_SOLDIER)
				{
					if(id != 0)
					{
						SoldierBaseAttributeTemplate _soldierBaseAttributeTemplate = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(id);
						
						if(_soldierBaseAttributeTemplate != null)
						{
							strResult = strResult + GameConf.Instance.GetRandomTextByID(_soldierBaseAttributeTemplate.soldier_name_ID) + " ";
						}
					}
				}
				else if (type == (int)PRODUCT_TYPE.PRODUCT_POINT) {
					strResult = strResult + offset + GameConf.Instance.GetRandomTextByID(10000470) + " ";
				}
			}
		}
		
		HLog.LogWarning("  strResult : " + strResult);
		NotifyScreen.Instance.ShowMessage(strResult);
	}

	/// <summary>
	/// Gives the current screen back to the main UI and removes the built list clone. It refreshes
	/// the unread count and drops the callback, so the next OnEnable creates a new one.
	/// </summary>
	void OnDisable() {
		RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.MAINUI_SCREEN;
		
		Transform sibling = transform.FindChild("listParent");
		if (null != sibling) {
			Destroy(sibling.gameObject);
		}
		uiMailMgr.Instance.RefreshUnreadMailCount();
		m_callback = null;
   	}
	
	/// <summary>
	/// Shows the elapsed time since sending in its largest whole unit, e.g. 7300 seconds gives
	/// Hours = 2. Mails 5 or more days old are shown in red. When the difference is 0 the label is
	/// not touched.
	/// </summary>
	public void SetMailSendTimeText(Transform trans, int sendTime)
	{
		int lastseconds = this.GetReceiveTime(sendTime);
		string sendTimeDes = string.Empty;
		if(lastseconds > 0){
			TimeSpan t1 = new TimeSpan (0,0,0, lastseconds );
			
			if (t1.Days > 0) {
				sendTimeDes = t1.Days + GameConf.Instance.GetRandomTextByID(10000256);
			} else if (t1.Hours > 0) {
				sendTimeDes = t1.Hours + GameConf.Instance.GetRandomTextByID(10000257);
			} else if ((int)t1.TotalMinutes > 0) {
				sendTimeDes += t1.Minutes + GameConf.Instance.GetRandomTextByID(10000258);
			} else if ((int)t1.TotalSeconds > 0) {
				sendTimeDes += t1.Seconds + GameConf.Instance.GetRandomTextByID(10000259);
			}
			sendTimeDes += GameConf.Instance.GetRandomTextByID(10000239);
			if(t1.Days >= MAXSAVEMAILDAYS){
				
				//	save  >= 5 days
				trans.FindChild("Time").GetComponent<TotemUILabel>().SetText(new TotemString(sendTimeDes,Color.red));
			}else{
				trans.FindChild("Time").GetComponent<TotemUILabel>().SetText(new TotemString(sendTimeDes));
			}
		}
	}
	
	/// <summary>
	/// Absolute difference between server time and the given time. For example, now 1000 and sent
	/// at 400 gives 600, and a send time ahead of the clock also gives a positive value.
	/// </summary>
	private int GetReceiveTime(int send_time){
		int t =  GameController.Instance.GetCurrentGatewayServerTime();
		return Mathf.Abs( t - send_time);
	}
	private int GetLeftTime(int expire_time){
		int t =  GameController.Instance.GetCurrentGatewayServerTime();
		return Mathf.Abs( expire_time - t);
	}
	
	//Reset confirm box and set content according to infodata table
	public void InitSnipeConfirmBox() {
		if (null != m_snipeConfirmBox) {
			m_snipeConfirmBox.transform.Find("Title").GetComponent<TotemUILabel>().SetText(new TotemString(10001380, Color.blue));
			Transform button = m_snipeConfirmBox.transform.Find("ConfirmBtn");
			if (null != button) {
				button.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000642));
				UIEventListener.Get(button.gameObject).onClick = OnConfirmSnipeClick;
			}
			Transform button_1 = m_snipeConfirmBox.transform.Find("CancelBtn");
			if(null != button_1) {
				button_1.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001298));
				UIEventListener.Get(button_1.gameObject).onClick = OnCancelSnipeClick;
			}
		}
	}

	/// <summary>
	/// Runs only when no snipe is running. A player with fewer diamonds than the snipe cost is sent
	/// to the mall. Otherwise the revenge snipe starts for m_RevengeMail. The box is not hidden on
	/// this path.
	/// </summary>
	public void OnConfirmSnipeClick(GameObject go)
	{
		if (!pNet.Instance.IsSnipeBegin())
		{
			if (pNet.Instance.GetLocalPlayer().GetMoney(PRODUCT_TYPE.PRODUCT_DIAMOND) < pNet.Instance.GetLocalPlayer().GetSnipeDiamondCost())
			{
				uiAttachment.Instance.ToMall();
			}
			else
			{
				EnterSnipeRevenge();
			}
		}
		else
		{
			HLog.LogError("Snipe Battle Has Begun!");
		}
	}

	public void OnCancelSnipeClick(GameObject go)
	{
		if (null != m_snipeConfirmBox)
		{
			m_snipeConfirmBox.SetActive(false);
		}
	}
}

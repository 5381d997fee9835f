/*
 * Renders the chat history held in uiChatBoxMgr.Instance.m_listParagraph as a scrollable list of
 * rows cloned from a hidden DemoItem template, filtered by three tabs (all, user, system). Add
 * appends a paragraph to that shared store, capped at 60 entries, and can call UpdateChatMsgList.
 * UpdateChatMsgList destroys every row, rebuilds the rows from top to bottom, recomputes content
 * height, then positions the list and scroll bar. Dragging moves the msgList transform between
 * fixed bounds and feeds its offset back into the scroll bar. Clicking a name on a paragraph's
 * first row opens a player popup, animated in Update by widening or narrowing a panel clip range,
 * with a friend-request button chosen from the cached friend list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PNet;

/// <summary>
/// UpdateChatMsgList relies on textList and textPanel, which only OnEnable looks up, so rows can be
/// rebuilt only after the component has been enabled at least once.
/// </summary>
class ChatMessageList : EventMonoBehavior
{
    /// <summary>
    /// Upper bound on paragraphs kept in the shared store; Add drops the oldest once the count
    /// reaches it, so at most 60 remain after each add.
    /// </summary>
    public const int m_maxLineCount = 60;
    /// <summary>
    /// Vertical step, in list units, for the first row of a paragraph; continuation rows step 30
    /// instead, and totalHeight is summed from the same two values.
    /// </summary>
    public const int m_lineHeight = 60;
    /// <summary>
    /// Local y of msgList when its top is in view; scroll offsets are measured upward from here, up
    /// to centerLine plus the overflow height.
    /// </summary>
    private const float centerLine = 250f;

    /// <summary>
    /// Hidden template row; each displayed row is an Instantiate copy of it, and Add also reads its
    /// label sizes.
    /// </summary>
    GameObject m_demoChat;
    UIScrollBar m_scrollBar;

    /// <summary>
    /// When true, the next rebuild snaps the list to its newest rows whatever the scroll bar shows;
    /// resetTextListPos clears it after snapping.
    /// </summary>
    bool m_isOnEnable = true;
    public bool IsOnEnable { get { return m_isOnEnable; } set { m_isOnEnable = value; } }

    Chat_Message_Info m_newChatInfo;

    /// <summary>
    /// First nick seen for each player id during rebuilds; a later nick for the same id is not
    /// stored, and the name-click popup reads names from here.
    /// </summary>
    Dictionary<int, string> m_playerIDToName = new Dictionary<int, string>();

    TotemUILabel textLabel;

    float mScroll = 0;
    /// <summary>
    /// Count of paragraph-first rows laid out in the last rebuild; together with the continuation
    /// count it gives totalHeight.
    /// </summary>
    int m_totalLine = 0;
    Transform textList;
    Transform textPanel;
    /// <summary>
    /// Height of the clipping panel (its clipRange.w); content overflow beyond it is kept in
    /// subHeight, which bounds dragging.
    /// </summary>
    float canSeeAreaHeight = 0;
    float totalHeight = 0;
    float subHeight = 0;

    /// <summary>
    /// Players in the READY2ADD or REMOTE relation lists, reloaded on enable and after a successful
    /// request; isContainFriend searches it to choose the popup button state.
    /// </summary>
    List<SocialHumanInfo> m_friendList = new List<SocialHumanInfo>();

    private struct PlayerInfo
    {
        public int playerID;
        public string playerName;
    }

    /// <summary>
    /// Target of the open popup; CloseInfo resets it to id 0 and an empty name, and OnHandleFriend
    /// ignores ids of 100 or below.
    /// </summary>
    PlayerInfo m_playerInfo = new PlayerInfo();

    /// <summary>
    /// Flags that drive the popup clip animation in Update; OpenInfo and CloseInfo each set one and
    /// clear the other, and both restart m_Time from 0.
    /// </summary>
    bool bStartOpen = true;
    bool bStartClose;

    GameObject m_objPlayerInfo;
    float m_Time = 0f;


    /// <summary>
    /// Tab buttons found as siblings under the parent; tag_0 shows all messages, tag_1 user
    /// messages, tag_2 system messages.
    /// </summary>
    GameObject tag_0;
    GameObject tag_1;
    GameObject tag_2;

    /// <summary>
    /// Tab filter applied by UpdateChatMsgList; reset to mAllMsg on every enable.
    /// </summary>
    ChatMessageType m_msgType;
    void Start()
    {
    }

    /// <summary>
    /// Each enable resets the tab, popup and scroll state, looks up child objects and rebuilds the
    /// rows from the shared store, so messages added while disabled appear here.
    /// </summary>
    void OnEnable()
    {
        m_msgType = ChatMessageType.mAllMsg;
        m_friendList.Clear();
        // The friend list is rebuilt from the two relation lists each time, so entries do not pile
        // up across enables.
        m_friendList.AddRange(GameController.Instance.LocalPlayer.PNetPlayer.GetSocialRelationList(SOCIAL_RELATION_TYPE.READY2ADD));
        m_friendList.AddRange(GameController.Instance.LocalPlayer.PNetPlayer.GetSocialRelationList(SOCIAL_RELATION_TYPE.REMOTE));
        bStartOpen = false;
        bStartClose = false;
        m_playerInfo.playerID = 0;
        m_playerInfo.playerName = string.Empty;

        if (m_demoChat == null)
        {
            // Looked up only when not cached, since Add may already have resolved it.
            m_demoChat = this.transform.FindChild("DemoItem").gameObject;
        }

        if (m_scrollBar == null)
        {
            m_scrollBar = this.transform.FindChild("Scroll Bar").GetComponent<UIScrollBar>();
        }
        textPanel = transform.FindChild("dragPanel");
        m_objPlayerInfo = this.transform.FindChild("PlayerInfo").gameObject;
        // Clicking the popup's own root object closes the popup.
        UIEventListener.Get(m_objPlayerInfo).onClick = OnCancelPlayerInfo;
        tag_0 = transform.parent.Find("tag_0").gameObject;
        tag_1 = transform.parent.Find("tag_1").gameObject;
        tag_2 = transform.parent.Find("tag_2").gameObject;
        tag_0.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000839));
        tag_1.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000840));
        tag_2.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000841));
        // Any copy left by an earlier enable is removed before adding, so each tab keeps one
        // handler from this list.
        UIEventListener.Get(tag_0).onClick -= OnTag0Click;
        UIEventListener.Get(tag_1).onClick -= OnTag1Click;
        UIEventListener.Get(tag_2).onClick -= OnTag2Click;
        UIEventListener.Get(tag_0).onClick += OnTag0Click;
        UIEventListener.Get(tag_1).onClick += OnTag1Click;
        UIEventListener.Get(tag_2).onClick += OnTag2Click;

        m_objPlayerInfo.SetActive(false);

        textList = transform.FindChild("dragPanel/msgList");
        textLabel = m_demoChat.transform.FindChild("LAB_chat").GetComponent<TotemUILabel>();
        // Resting position of the list; resetTextListPos returns to it whenever the content fits
        // without scrolling.
        drag_old_pos = textList.localPosition;

        // Forces the rebuild below to open scrolled to the newest message.
        m_isOnEnable = true;

        // Tab 0 is highlighted to match the mAllMsg filter set above.
        tag_0.transform.FindChild("BG").GetComponent<UISprite>().spriteName = "tip_select";
        tag_1.transform.FindChild("BG").GetComponent<UISprite>().spriteName = "tip_";
        tag_2.transform.FindChild("BG").GetComponent<UISprite>().spriteName = "tip_";

        UpdateChatMsgList();
    }

    /// <summary>
    /// Each tab handler sets the filter, highlights its own tab background and dims the other two,
    /// then rebuilds the whole list under the new filter.
    /// </summary>
    void OnTag0Click(GameObject go)
    {
        m_msgType = ChatMessageType.mAllMsg;
        this.tag_0.transform.FindChild("BG").GetComponent<UISprite>().spriteName = "tip_select";
        this.tag_1.transform.FindChild("BG").GetComponent<UISprite>().spriteName = "tip_";
        this.tag_2.transform.FindChild("BG").GetComponent<UISprite>().spriteName = "tip_";
        UpdateChatMsgList();
    }

    /// <summary>
    /// Same pattern as OnTag0Click, keeping only USER_MSG paragraphs.
    /// </summary>
    void OnTag1Click(GameObject go)
    {
        m_msgType = ChatMessageType.mPlayerMsg;
        this.tag_0.transform.FindChild("BG").GetComponent<UISprite>().spriteName = "tip_";
        this.tag_1.transform.FindChild("BG").GetComponent<UISprite>().spriteName = "tip_select";
        this.tag_2.transform.FindChild("BG").GetComponent<UISprite>().spriteName = "tip_";
        UpdateChatMsgList();
    }

    /// <summary>
    /// Same pattern, keeping only SYSTEM_MSG paragraphs; WARNING paragraphs therefore show only
    /// under the all tab.
    /// </summary>
    void OnTag2Click(GameObject go)
    {
        m_msgType = ChatMessageType.mSystemMsg;
        this.tag_0.transform.FindChild("BG").GetComponent<UISprite>().spriteName = "tip_";
        this.tag_1.transform.FindChild("BG").GetComponent<UISprite>().spriteName = "tip_";
        this.tag_2.transform.FindChild("BG").GetComponent<UISprite>().spriteName = "tip_select";
        UpdateChatMsgList();
    }


    
    /// <summary>
    /// Empties the store shared through uiChatBoxMgr.Instance, not the rows on screen; those rows
    /// go away only at the next UpdateChatMsgList.
    /// </summary>
    public void ClearMessageList() {
        uiChatBoxMgr.Instance.m_listParagraph.Clear();
    }

    /// <summary>
    /// Appends one paragraph holding the whole message text as a single line; pass isUpdateList
    /// false while adding a batch and true on the last item so the list is rebuilt once.
    /// </summary>
    public void Add(Chat_Message_Info info,bool isUpdateList)
    {
        // Resolved lazily because Add can run before OnEnable has looked up the children.
        if (m_demoChat == null)
        {
            m_demoChat = this.transform.FindChild("DemoItem").gameObject;
        }

        if (m_scrollBar == null)
        {
            m_scrollBar = this.transform.FindChild("Scroll Bar").GetComponent<UIScrollBar>();
        }

        m_newChatInfo = info;
        uiChatBoxMgr.Paragraph p = new uiChatBoxMgr.Paragraph();

        // keep list size within the limit
        if (uiChatBoxMgr.Instance.m_listParagraph.Count >= m_maxLineCount)
        {
            uiChatBoxMgr.Instance.m_listParagraph.RemoveAt(0);
        }

        p.info = info;

        string info_1 = info.chat_msg;
        float length_1 = m_demoChat.transform.FindChild("LAB_name").GetComponent<TotemUILabel>().printedSize.x;
        length_1 += m_demoChat.transform.FindChild("LAB_time").GetComponent<TotemUILabel>().printedSize.x;
        
        //一个空格的长度
        float length_2 = m_demoChat.transform.FindChild("LAB_chat").GetComponent<TotemUILabel>().printedSize.x;
        int times = (int)(length_1 / length_2);
        
        string space = string.Empty;
        for (; times > 0; times--)
        {
            space += " ";
        }
        // A one-element lines array means each paragraph added here lays out as a single row with
        // the 60-unit step.
        p.lines = new string[] { info_1 };
        // add new Paragraph
        uiChatBoxMgr.Instance.m_listParagraph.Add(p);

        if (isUpdateList)
            UpdateChatMsgList();
    }

    /// <summary>
    /// Works in four stages: destroy existing rows, filter the shared store by tab, instantiate one
    /// row per non-blank line while moving pos_y downward, then derive heights, bar size and list
    /// position from the rows placed.
    /// </summary>
    void UpdateChatMsgList()
    {
        Clear();
        // Rows are placed below this start; example: three single-line paragraphs land at y -20,
        // -80 and -140, and totalHeight comes to 180.
        float pos_y = 40f;
        m_totalLine = 0;
        int lineChat = 0;
        List<uiChatBoxMgr.Paragraph> listTemp = new List<uiChatBoxMgr.Paragraph>();

        if (m_msgType == ChatMessageType.mPlayerMsg)
        {
            for (int i = 0; i < uiChatBoxMgr.Instance.m_listParagraph.Count; i++)
            {
                if (uiChatBoxMgr.Instance.m_listParagraph[i].info.chat_type == ChatType.USER_MSG)
                {
                    listTemp.Add(uiChatBoxMgr.Instance.m_listParagraph[i]);
                }
            }
        }
        else if (m_msgType == ChatMessageType.mSystemMsg)
        {
            for (int i = 0; i < uiChatBoxMgr.Instance.m_listParagraph.Count; i++)
            {
                if (uiChatBoxMgr.Instance.m_listParagraph[i].info.chat_type == ChatType.SYSTEM_MSG)
                {
                    listTemp.Add(uiChatBoxMgr.Instance.m_listParagraph[i]);
                }
            }
        }
        else
        {
            listTemp.AddRange(uiChatBoxMgr.Instance.m_listParagraph);
        }

        for (int paragraphIndex = 0; paragraphIndex < listTemp.Count; ++paragraphIndex)
        {
            uiChatBoxMgr.Paragraph p = listTemp[paragraphIndex];
            if (!m_playerIDToName.ContainsKey(p.info.player_id))
            {
                m_playerIDToName.Add(p.info.player_id, p.info.player_nick);
            }

            Color msgColor = Color.white;
            Color nameColor = Color.yellow;
            Color timeColor = Color.blue;
            // Own messages are matched by nick, not id, and this test comes first, so the local
            // player's warnings and system lines also render green.
            if (p.info.player_nick.Equals(GameController.Instance.LocalPlayer.PlayerName))
            {
                msgColor = Color.green;
                nameColor = Color.green;
                timeColor = Color.green;
            }
            else if (p.info.chat_type == ChatType.WARNING)
            {
                msgColor = Color.red;
                nameColor = Color.red;
                timeColor = Color.red;
            }
            else if (p.info.chat_type == ChatType.SYSTEM_MSG)
            {
                msgColor = Color.yellow;
                nameColor = Color.yellow;
                timeColor = Color.yellow;
            }
            for (int lineIndex = 0, lineCount = p.lines.Length; lineIndex < lineCount; ++lineIndex)
            {
                // skip empty message
                if (p.lines[lineIndex].Trim() == string.Empty)
                {
                    continue;
                }
                GameObject row = Instantiate(m_demoChat) as GameObject;
                // All three sender badges start hidden; the branches below turn on at most one,
                // and only on a paragraph's first line.
                row.transform.FindChild("Me").gameObject.SetActive(false);
                row.transform.FindChild("Player").gameObject.SetActive(false);
                row.transform.FindChild("System").gameObject.SetActive(false);

                row.transform.parent = textList;
                // The row name packs time, line index and sender id between underscores;
                // OnPlayerNameClick splits it back by position, so the two must stay in step.
                row.name = "msg_" + p.info.time + "_" + lineIndex + "_" + p.info.player_id;
                // Scale is reset after reparenting so the copy keeps the template's size under
                // msgList.
                row.transform.localScale = Vector3.one;

                Transform t_player = row.transform.FindChild("LAB_name");
                Transform t_time = row.transform.FindChild("LAB_time");
                Transform t_content = row.transform.FindChild("LAB_chat");
                Transform t_Colon = row.transform.FindChild("Label");

                string name = string.Empty;
                string time = string.Empty;
                string Colon = string.Empty;
                string content = p.lines[lineIndex];

                content = content.TrimStart();
                // Only the first line of a user message carries name, time, colon and a Me or
                // Player badge; continuation lines show the text alone.
                if (p.info.chat_type == ChatType.USER_MSG)
                {
                    if (lineIndex == 0)
                    {
                        name = p.info.player_nick;
                        time = " (" + getMsgTime(p.info.time) + ")";
                        Colon = ":";

                        if (p.info.player_nick.Equals(GameController.Instance.LocalPlayer.PlayerName))
                        {
                            row.transform.FindChild("Me").gameObject.SetActive(true);
                            row.transform.FindChild("Player").gameObject.SetActive(false);
                            row.transform.FindChild("System").gameObject.SetActive(false);
                        }
                        else
                        {
                            row.transform.FindChild("Me").gameObject.SetActive(false);
                            row.transform.FindChild("Player").gameObject.SetActive(true);
                            row.transform.FindChild("System").gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        name = string.Empty;
                        time = string.Empty;
                        Colon = string.Empty;

                        row.transform.FindChild("Me").gameObject.SetActive(false);
                        row.transform.FindChild("Player").gameObject.SetActive(false);
                        row.transform.FindChild("System").gameObject.SetActive(false);
                    }
                }
                else if (p.info.chat_type == ChatType.WARNING)
                {
                    // Warnings have no name or time, so their text is moved to the row's left
                    // edge.
                    t_content.localPosition = new Vector3(0,t_content.localPosition.y,t_content.localPosition.z);
                }
                else if (p.info.chat_type == ChatType.SYSTEM_MSG)
                {
                    if (lineIndex == 0)
                    {
                        name = p.info.player_nick;
                        time = " (" + getMsgTime(p.info.time) + ")";
                        Colon = ":";
                        row.transform.FindChild("Me").gameObject.SetActive(false);
                        row.transform.FindChild("Player").gameObject.SetActive(false);
                        row.transform.FindChild("System").gameObject.SetActive(true);
                    }
                    else
                    {
                        name = string.Empty;
                        time = string.Empty;
                        Colon = string.Empty;

                        row.transform.FindChild("Me").gameObject.SetActive(false);
                        row.transform.FindChild("Player").gameObject.SetActive(false);
                        row.transform.FindChild("System").gameObject.SetActive(false);
                    }             
                }

                // A separator is drawn above each paragraph except the first one shown.
                if (lineIndex == 0 && paragraphIndex != 0)
                {
                    row.transform.FindChild("Line").gameObject.SetActive(true);
                }
                else 
                {
                    row.transform.FindChild("Line").gameObject.SetActive(false);
                }

                t_player.GetComponent<TotemUILabel>().SetText(new TotemString(name,nameColor));
                t_content.GetComponent<TotemUILabel>().SetText(new TotemString(content,msgColor));
                t_time.GetComponent<TotemUILabel>().SetText(new TotemString(time,timeColor));
                t_Colon.GetComponent<TotemUILabel>().SetText(new TotemString(Colon, msgColor));
                float InfoLength = name.Length;
                // The time label is placed just past the rendered width of the name, so the width
                // is read after SetText has filled the label.
                InfoLength = t_player.GetComponent<TotemUILabel>().printedSize.x;

                // Every row's name label gets the handler, but OnPlayerNameClick acts only on
                // first lines.
                UIEventListener.Get(t_player.gameObject).onClick = OnPlayerNameClick;
                t_time.localPosition = new Vector3(InfoLength + 10, t_time.localPosition.y, t_time.localPosition.z);           
                // The 13-unit shift is relative to the cloned template's position, and each row is
                // a fresh clone, so it applies once per row.
                t_player.localPosition = new Vector3(t_player.localPosition.x + 13, t_player.localPosition.y, t_player.localPosition.z);

                // First lines step down 60 and count in m_totalLine; continuation lines step 30
                // and count in lineChat, matching the totalHeight formula below.
                if (lineIndex == 0)
                {
                    pos_y -= m_lineHeight;
                    m_totalLine += 1;
                }
                else
                {
                    pos_y -= 30;
                    lineChat += 1;
                }
                
                row.transform.localPosition = new Vector3(0, pos_y, 0f);
            }
        }

        canSeeAreaHeight = textPanel.GetComponent<UIPanel>().clipRange.w;

        totalHeight = m_totalLine * m_lineHeight + lineChat * 30;

        // Bar fraction is visible height over content height; example: 400 visible over 900
        // content gives about 0.44.
        m_scrollBar.barSize = canSeeAreaHeight / totalHeight;

        // Positive only when content overflows; OnDrag uses it as the largest offset above
        // centerLine.
        subHeight = totalHeight - canSeeAreaHeight;
        // Position is set before UpdateScrollBar so the bar value is computed from the new list
        // offset.
        resetTextListPos();

        UpdateScrollBar();
    }

    /// <summary>
    /// Delegates timestamp formatting to TotemTools.GetHHMMTime for the time label suffix.
    /// </summary>
    private string getMsgTime(int timeTicker)
    {
        return TotemTools.GetHHMMTime(timeTicker);
    }

    public void Clear()
    {
        if (textList != null)
        {
            // index is decremented and incremented each pass, so it stays 0 and the loop keeps
            // destroying child 0 until none remain; DestroyImmediate is what makes GetChildCount
            // shrink within the same call.
            for (int index = 0; index < textList.GetChildCount(); --index, ++index)
            {
                DestroyImmediate(textList.GetChild(0).gameObject);
            }
        }
    }

    /// <summary>
    /// Snaps to the newest rows only on a forced rebuild or when the bar already sits at the bottom
    /// (value near 0), so a reader who scrolled up keeps the place as messages arrive; content that
    /// fits returns to the resting position.
    /// </summary>
    void resetTextListPos()
    {
        if (uiChatBoxMgr.Instance.m_listParagraph.Count > 0 && totalHeight > canSeeAreaHeight)
        {
            if (m_isOnEnable || m_scrollBar.value <= float.Epsilon)
            {
                Vector3 v3 = textList.localPosition;
                // Example: totalHeight 900 and visible 400 give y = 250 + 500 = 750, the largest
                // offset OnDrag allows, which shows the bottom rows.
                v3.y = centerLine + (totalHeight - canSeeAreaHeight);
                textList.localPosition = v3;
                m_isOnEnable = false;
                // Value 0 is the bottom in calculateScrollValue; the coroutine applies 0 again
                // after 0.25 s, later than UpdateScrollBar sets its own value in this rebuild.
                StartCoroutine(DelayResetScrollbarValueOriginal());
            }
        }
        else
        {
            textList.localPosition = drag_old_pos;
        }
    }

    IEnumerator DelayResetScrollbarValueOriginal()
    {
        yield return new WaitForSeconds(0.25f);
        m_scrollBar.value = 0;
    }

    Vector3 drag_old_pos = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// The vertical drag is doubled, clamped to centerLine through centerLine + subHeight, and
    /// applied as a 0.67 step toward that target, so each event covers two thirds of the remaining
    /// distance.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if (enabled && gameObject.active && textList != null)
        {
            Vector2 move = new Vector2(0f, delta.y * 2f);

            float final_y = textList.localPosition.y + move.y;

            // Content that fits, or a drag past the top bound, pins the list at centerLine.
            if (final_y <= centerLine || canSeeAreaHeight >= totalHeight)
            {
                final_y = centerLine;
            }
            if (subHeight > 0 && final_y - centerLine > subHeight)
            {
                final_y = centerLine + subHeight;
            }

            textList.transform.localPosition = Vector2.Lerp(textList.localPosition, new Vector3(textList.localPosition.x, final_y, textList.localPosition.z), 0.67f);
            UpdateScrollBar();
        }
    }

    /// <summary>
    /// Hides the bar when all content fits, otherwise sets its value from the list's current
    /// offset; does nothing while the shared store is empty.
    /// </summary>
    void UpdateScrollBar()
    {
        if (textPanel != null && uiChatBoxMgr.Instance.m_listParagraph.Count > 0)
        {
            if (canSeeAreaHeight >= totalHeight)
            {
                m_scrollBar.gameObject.SetActive(false);
            }
            else
            {
                m_scrollBar.gameObject.SetActive(true);
            }

            if (m_scrollBar.gameObject.activeSelf)
            {
                m_scrollBar.value = calculateScrollValue();
            }
        }
    }

    /// <summary>
    /// Maps list offset to bar value, 1 at the top and 0 at the bottom; example: overflow 500 and
    /// list at y 500 (offset 250) give (500 - 250) / 500 = 0.5.
    /// </summary>
    float calculateScrollValue()
    {
        float scrollValue = 0f;

        //最底下值 绝对值
        float totalDelta = totalHeight - canSeeAreaHeight;

        //当前位置 绝对值
        float touchDelta = textList.localPosition.y - centerLine;

        scrollValue = (Mathf.Abs(totalDelta) - Mathf.Abs(touchDelta)) / totalDelta;

        return scrollValue;
    }

    float calculateListValue()
    {
        float tmpY = 0f;

        float oldValue = m_scrollBar.scrollValue;
        float totalDelta = totalHeight - canSeeAreaHeight;

        float newValue = Mathf.Abs(totalDelta) - (oldValue * totalDelta - 15);
        tmpY = newValue + centerLine;

        return tmpY;
    }


    void OnPlayerNameClick(GameObject go)
    {
        string name = go.transform.parent.name;
        string[] strs = name.Split('_');
        int playerid = int.Parse(strs[3]);
        int Flag = int.Parse(strs[2]);
        HLog.LogWarning("curClickPlayerId = " + playerid + " " + pNet.Instance.GetLocalPlayer().GetPlayerId());

        if (Flag == 0 && playerid > 100 && playerid != pNet.Instance.GetLocalPlayer().GetPlayerId() && m_playerIDToName.ContainsKey(playerid))
        {
            string playerName = m_playerIDToName[playerid];
            if (playerName.Trim() != string.Empty)
            {
                Vector3 PlayerMsgPos = new Vector3(0, 0, 0);

                // The popup is anchored at the clicked row's world x and y.
                PlayerMsgPos.y = go.transform.parent.position.y;
                PlayerMsgPos.x = go.transform.parent.position.x;
                m_playerInfo.playerID = playerid;
                m_playerInfo.playerName = playerName;

                PopPlayerWindow(PlayerMsgPos);
            }
        }
    }

    /// <summary>
    /// Moves the popup's tag to the given point at its own depth, shifts it 200 local units right,
    /// sets the button by relation state, then starts the reveal.
    /// </summary>
    void PopPlayerWindow(Vector3 pos)
    {
        pos.z = m_objPlayerInfo.transform.FindChild("tag").transform.position.z;
        m_objPlayerInfo.SetActive(true);
        m_objPlayerInfo.transform.FindChild("tag").transform.position = pos;
        Vector3 tag = m_objPlayerInfo.transform.FindChild("tag").transform.localPosition;
        tag.x += 200;
        m_objPlayerInfo.transform.FindChild("tag").transform.localPosition = tag;

        // Players already in the relation lists get a grey button with no click handler; others
        // get a green one that sends a request.
        if (isContainFriend(m_playerInfo.playerID))
        {
            UIEventListener.Get(m_objPlayerInfo.transform.FindChild("tag/Button").gameObject).onClick = null;
            m_objPlayerInfo.transform.FindChild("tag/Button").GetComponentInChildren<TotemUILabel>().SetText(new TotemString(10000274));
            m_objPlayerInfo.transform.FindChild("tag/Button").GetComponentInChildren<UISprite>().spriteName = "btn_grey_small";
        }
        else
        {
            UIEventListener.Get(m_objPlayerInfo.transform.FindChild("tag/Button").gameObject).onClick = OnHandleFriend;
            m_objPlayerInfo.transform.FindChild("tag/Button").GetComponentInChildren<TotemUILabel>().SetText(new TotemString(10000073));
            m_objPlayerInfo.transform.FindChild("tag/Button").GetComponentInChildren<UISprite>().spriteName = "btn_green_small";
        }

        OpenInfo();
    }

    void OnCancelPlayerInfo(GameObject go)
    {
        CloseInfo();
    }

    /// <summary>
    /// Sends a relation request for the popup's player; ids of 100 or below, including the reset
    /// value 0, are ignored.
    /// </summary>
    void OnHandleFriend(GameObject go)
    {
        if (m_playerInfo.playerID > 100)
        {
            pNet.Instance.ApplySocialRelation(m_playerInfo.playerID);
        }
    }

    /// <summary>
    /// On failure posts a message through uiChatBoxMgr; on success shows a notice and reloads
    /// m_friendList so the next popup for that player gets the grey button. The popup closes in
    /// both cases.
    /// </summary>
    public void handleResult(bool result)
    {
        CloseInfo();
        if (!result)
        {
            uiChatBoxMgr.Instance.SendPlayerMessageSuccess(new TotemString(36000002).GetSystemString());
        }
        else
        {
            NotifyScreen.Instance.ShowMessage(new TotemString(10000154).GetSystemString());

            m_friendList.Clear();
            m_friendList.AddRange(GameController.Instance.LocalPlayer.PNetPlayer.GetSocialRelationList(SOCIAL_RELATION_TYPE.READY2ADD));
            m_friendList.AddRange(GameController.Instance.LocalPlayer.PNetPlayer.GetSocialRelationList(SOCIAL_RELATION_TYPE.REMOTE));
        }
    }

    /// <summary>
    /// Collapses the clip to width 1 and starts the reveal; Update widens it from there.
    /// </summary>
    void OpenInfo()
    {
        m_Time = 0f;
        m_objPlayerInfo.transform.FindChild("tag").GetComponent<UIPanel>().clipRange = new Vector4(-102, 0, 1, 127);
        bStartOpen = true;
        bStartClose = false;

        
    }

    /// <summary>
    /// Clears the target and starts the hide animation; Update deactivates the popup once the clip
    /// width is back at 1.
    /// </summary>
    void CloseInfo()
    {
        m_playerInfo.playerID = 0;
        m_playerInfo.playerName = string.Empty;
        m_Time = 0f;
        bStartOpen = false;
        bStartClose = true;
    }

    /// <summary>
    /// Clip width z is lerped over 0.3 s from m_Time; example: 0.15 s into opening gives 1 + 0.5 *
    /// 413 = 207.5. Lerp clamps the fraction at 1, so the width reaches 414 (or 1) and a later
    /// frame ends the phase.
    /// </summary>
    void Update()
    {
        if (bStartOpen)
        {
            m_Time += Time.deltaTime;
            if (m_objPlayerInfo.transform.FindChild("tag").GetComponent<UIPanel>().clipRange.z < 414)
            {
                m_objPlayerInfo.transform.FindChild("tag").GetComponent<UIPanel>().clipRange = Vector4.Lerp(new Vector4(-102, 0, 1, 127), new Vector4(-102, 0, 414, 127), m_Time / 0.3f);
            }
            else
            {
                bStartOpen = false;
            }
        }

        if (bStartClose)
        {
            m_Time += Time.deltaTime;
            if (m_objPlayerInfo.transform.FindChild("tag").GetComponent<UIPanel>().clipRange.z > 1)
            {
                m_objPlayerInfo.transform.FindChild("tag").GetComponent<UIPanel>().clipRange = Vector4.Lerp(new Vector4(-102, 0, 414, 127), new Vector4(-102, 0, 1, 127), m_Time / 0.3f);
            }
            else
            {
                bStartOpen = false;
                m_objPlayerInfo.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Linear search of m_friendList by user_id, logging each comparison.
    /// </summary>
    bool isContainFriend(int playerID)
    {
        bool ret = false;

        foreach (var friend in m_friendList)
        {
            HLog.LogWarning("testid = " + playerID + " hasid = " + friend.user_id);
            if (friend.user_id == playerID)
            {
                ret = true;
                break;
            }
        }

        return ret;
    }
}

/*
 * Shows the server selection popup: the current server at the top and a scrollable list built from
 * the infos passed in through SetServertInfoList. Each time the object is enabled, it turns on the
 * popup camera, finds the StartScreen, fills the current-server row, and rebuilds the list from a
 * fresh copy of a hidden template. Disabling destroys that copy and turns the camera off. List
 * rows are named item_ plus their index, and the click handlers parse that suffix back into
 * m_serverInfoList, so the list must not be replaced between building and clicking. Picking a
 * server stores it in uiAttachment.Instance.CurServerInfo and refreshes the StartScreen button.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerListScreen : MonoBehaviour
{
    private const string NEW_ITEM = "item_";
    private StartScreen m_startScreen;
    private List<ServerListInfo> m_serverInfoList = new List<ServerListInfo> ();
    //区服列表状态防止越界
    string[] arrSerStatus = new string[] { string.Empty, "block_red", "block_green", "block_gray" };
    private GameObject m_dragAreaParent;
    private GameObject listArea;

    void Awake()
    {
        transform.FindChild ("Title/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000557));
        transform.FindChild ("Bottom/Label_1").GetComponent<TotemUILabel> ().SetText (new TotemString (10000558));
        transform.FindChild ("Bottom/Label_2").GetComponent<TotemUILabel> ().SetText (new TotemString (10000559));
        transform.FindChild ("Bottom/Block_gary/Label").GetComponent<TotemUILabel> ().SetText (new TotemString (10000562));
        transform.FindChild ("Bottom/Block_green/Label").GetComponent<TotemUILabel> ().SetText (new TotemString (10000560));
        transform.FindChild ("Bottom/Block_red/Label").GetComponent<TotemUILabel> ().SetText (new TotemString (10000561));
        transform.FindChild ("AllServer/DemoItem/NewName").GetComponent<TotemUILabel> ().SetText (new TotemString (10000578));
        // Template for the list area; it stays hidden and is cloned on each build.
        m_dragAreaParent = transform.FindChild("AllServer/DragAreaParent").gameObject;
    }

    void OnEnable()
    {
        if(!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        transform.parent.FindChild("PopScreenCamera").gameObject.SetActive(true);
        // The StartScreen is looked up by hierarchy path on every enable. InitCurServerUI and
        // OnItemClick skip their StartScreen calls when it is null.
        m_startScreen = GameObject.Find("UI Root (2D)").transform.FindChild("StartScreen").GetComponent<StartScreen>();

        InitCurServerUI();
        InitServerList();
    }

    public void SetServertInfoList(List < ServerListInfo > serverInfoList)
    {
        m_serverInfoList = serverInfoList;
    }

    private void InitCurServerUI()
    {
        ServerListInfo tempInfo = uiAttachment.Instance.CurServerInfo;
        // A server_id of 0 is treated as having no current server, so the StartScreen's
        // recommended server is used instead.
        if(0 == tempInfo.server_id && null != m_startScreen)
        {
            tempInfo = m_startScreen.GetRecommendServer();
        }
        //当前状态
        GameObject go = transform.FindChild("CurrServer/CurrItem").gameObject;
        if (null != go)
        {
            SetServerStatusUI(go, tempInfo.status);
        }
        //当前区服的名字
        if (string.Empty != tempInfo.server_name)
        {
            transform.FindChild("CurrServer/CurrItem/Label").GetComponent<TotemUILabel>().SetText(new TotemString(tempInfo.server_name));
        }
        else
        {
            HLog.LogError("Not find current server ");
        }
    }

    private void InitServerList()
    {
        // Any earlier clone is destroyed so a rebuild never stacks two lists.
        if (null != listArea)
        {
            Destroy(listArea);
            listArea = null;
        }
        // The template is active only while it is cloned, so the clone starts active; the template
        // is then hidden again.
        m_dragAreaParent.SetActive (true);
        listArea = Instantiate(m_dragAreaParent) as GameObject;
        listArea.transform.parent = m_dragAreaParent.transform.parent;
        listArea.transform.localPosition = m_dragAreaParent.transform.localPosition;
        listArea.transform.localScale = m_dragAreaParent.transform.localScale;

        m_dragAreaParent.SetActive (false);
        GameObject tableObj = listArea.transform.FindChild("DragArea/List/Table").gameObject;
        if (null != tableObj)
        {
            for (int index = 0; index < m_serverInfoList.Count; index++)
            {
                ServerListInfo temp = m_serverInfoList[index];
                GameObject go = Instantiate (transform.FindChild("AllServer/DemoItem").gameObject) as GameObject;
                go.transform.parent = tableObj.transform;
                //方便点的回调函数处理
                go.transform.name = NEW_ITEM + index;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                go.transform.FindChild("ServerName").GetComponent<TotemUILabel>().SetText(new TotemString(temp.server_name));
                SetServerStatusUI(go, temp.status);
                SetTagUI(go,temp.tag);

                //维护状态的区服点击时显示维护信息
                if(3 == temp.status)
                {
                    UIEventListener.Get(go).onClick = OnMaintenaceItemClick;
                }
                else
                {
                    UIEventListener.Get(go).onClick = OnItemClick;
                }
                // Each row is tied to the scroll view so that dragging on a row scrolls the list.
                go.transform.GetComponent<UIDragScrollView>().scrollView = tableObj.transform.parent.GetComponent<UIScrollView>();
            }
            tableObj.transform.GetComponent<UITable>().repositionNow = true;
        }
    }

    public void SetServerStatusUI(GameObject go, int i)
    {
        HLog.LogWarning (" obj ： "+go+" info.status : "+i);
        // A status at or beyond the array length leaves the template's sprite unchanged.
        if (arrSerStatus.Length > i)
        {
            go.transform.FindChild("Block").GetComponent<UISprite>().spriteName = arrSerStatus[i];
        }
    }

    //设置tag状态
    void SetTagUI(GameObject go, int i)
    {
        // Tags other than RECOMMEND and NEW leave both markers as the template set them.
        if (i == (int)ServerTag.RECOMMEND)
        {
            go.transform.FindChild("NewName").gameObject.SetActive(false);
            go.transform.FindChild("recommend").gameObject.SetActive(true);
        }
        else if(i == (int)ServerTag.NEW)
        {
            go.transform.FindChild("NewName").gameObject.SetActive(true);
            go.transform.FindChild("recommend").gameObject.SetActive(false);
        }
    }

    //处于维护时设置回调
    void OnMaintenaceItemClick(GameObject go)
    {
        string name = go.name;
        // For example, item_4 gives index 4; the count check ignores an index past the current
        // list.
        int idx = int.Parse(name.Substring(NEW_ITEM.Length));
        HLog.LogWarning("    idx  "+idx);
        if (m_serverInfoList.Count > idx)
        {
            LoginNotifyShowMessage(m_serverInfoList[idx].server_desc);
        }
    }

    void LoginNotifyShowMessage(string message)
    {
        LoginNotifyScreen loginNotifyScreen = GameObject.Find("PopScreen").transform.FindChild("LoginNotifScreen").transform.GetComponent<LoginNotifyScreen>();
        if(null != loginNotifyScreen)
        {
            loginNotifyScreen.ShowMessage(message);
        }
        else
        {
            HLog.LogError(" loginNotifyScreen is null");
        }
    }

    void OnItemClick(GameObject go)
    {
        string name = go.name;
        int idx = int.Parse(name.Substring(NEW_ITEM.Length));
        HLog.LogWarning("    idx  "+idx);
        if(m_serverInfoList.Count > idx)
        {
            // The chosen server becomes the shared current server, which InitCurServerUI shows the
            // next time the popup opens.
            uiAttachment.Instance.CurServerInfo = m_serverInfoList[idx];
            if(null != m_startScreen)
            {
                m_startScreen.RefreshCurServerBtn();
            }
        }
        // The popup closes even when the index is out of range.
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        if (null != listArea)
        {
            Destroy(listArea);
            listArea = null;
        }
        gameObject.SetActive(false);
        transform.parent.FindChild("PopScreenCamera").gameObject.SetActive(false);
    }
}

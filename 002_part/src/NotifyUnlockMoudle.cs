/*
 * Blocks clicks on a locked game module and explains the lock. On Start the component registers
 * with UnlockMoudleManager for its system and module, but only if both are set. The callback
 * stores the lock state reported for that pair. A click while locked looks up the unlock info.
 * When the condition is a player level, it shows the configured text with [P1] replaced by the
 * required level. OnDestroy unregisters the listener.
 */
using UnityEngine;

public class NotifyUnlockMoudle : EventMonoBehavior
{
    public eGameSystemType mSystemType;    //监听的游戏系统
    public eGameMoudleType mMoudleType;    //监听的游戏模块
    
    private bool m_isRegistered = false;       //是否已经注册监听
    /// <summary>
    /// Stays false until the manager reports a locked state, so clicks show nothing before the
    /// first report.
    /// </summary>
    private bool m_isLocked = false;

    // Use this for initialization
    public void Start()
    {
        RegisterUnlockEvenListener();
    }

    /*
     * 注册监听.
     */
    public bool RegisterUnlockEvenListener()
    {
        // Registers at most once; a component whose system or module is still NONE never
        // registers.
        if (!m_isRegistered &&
            mSystemType != eGameSystemType.eSYSTEM_NONE &&
            mMoudleType != eGameMoudleType.eTYPE_NONE)
        {
            UnlockMoudleManager.Instance.RegisterListener(mSystemType, mMoudleType, OnUnlockMoudleEvent);
            m_isRegistered = true;
            return true;
        }

        return false;
    }

	public void OnUnlockMoudleEvent(UnlockMoudleEventType eventType, eGameSystemType systemType, eGameMoudleType moudleType, bool islcok)
    {
        // The manager may report other system and module pairs through this callback, so only
        // matching ones change the state.
        if (mSystemType == systemType &&
          mMoudleType == moudleType)
        {
            m_isLocked = islcok;
        }
    }

    /*
      *  当自己被点击
      */
    protected void OnClick()
    {
        if (m_isLocked)
        {
            UnlockMoudleInfo info = UnlockMoudleManager.Instance.FindUnlockMoudleInfoByID(mSystemType, mMoudleType);
            HLog.Log("~~~UnlockMoudleInfo info is null ?  " + (info == null));
            if (info != null)
            {              
                HLog.Log("~~~~ UNLOCK SYSTEM = " + info.m_GameSystem);
                if (info.m_Condition == eUnlockConditionType.eUCT_PlayerLevel)
                {
                    // Text 10000628 holds a [P1] placeholder that is replaced by the required
                    // level.
                    string con = GameConf.Instance.GetRandomTextByID(10000628);
                    con =con.Replace("[P1]",info.m_ConditionParam.ToString());
                     HLog.Log("~~~~ condition "+con);
                     NotifyScreen.Instance.ShowMessage(con);
                }
                else
                {
                    // other unlock condition
                }
            }
        }
	}


    public void OnDestroy()
    {
        UnregisterUnlockEvenListener();
    }

        /*
	 * 取消监听.
	 */
	public bool UnregisterUnlockEvenListener()
    {
        // Unregisters only after a successful registration, so OnDestroy is harmless on a
        // component that never registered.
        if (m_isRegistered)
        {
            HLog.Log("[Dev Log] UnregisterUnlockEvenListener mSystemType:"+mSystemType + " mMoudleType:" +mMoudleType);
            UnlockMoudleManager.Instance.UnregisterListener(OnUnlockMoudleEvent);
            m_isRegistered = false;
            return true;
        }


        return false;
    }
}

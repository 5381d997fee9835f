/*
 * MonoBehaviour that publishes itself as the static Instance in Start, so Instance stays null
 * until this component's Start has run; it also holds HUD flags such as game over.
 * flushGameStartAnim waits one frame, then unlocks the main camera's CameraController and clears
 * the loading flag on uiAttachment.
 */
using System.Collections.Generic;
using UnityEngine;

public class uiHud : MonoBehaviour
{
    public bool m_bGameOver;
    /// <summary>
    /// The setter logs each change before storing it; the backing field is public, so writes
    /// straight to m_bGameOver skip the log.
    /// </summary>
    public bool bGameOver { set { HLog.Log("[Orin] game over " + value); m_bGameOver = value; } get { return m_bGameOver; } }
    public bool m_isShowBlood;
    public bool m_bGameAlarm;
    public bool m_bInitialize;

    static private uiHud m_Instance;

    void Start()
    {
        m_Instance = this;

        m_bGameOver = false;
        m_bGameAlarm = false;

        m_bInitialize = true;
    }

    static public uiHud Instance
    {
        get
        {
            return m_Instance;
        }
    }

    /// <summary>
    /// 金币飘过通知界面 用于去除金币战斗界面显示
    /// </summary>
    public void FlushCoins(Vector2 startPos, int coins)
    {
        StartCoroutine(addFlushCoinsFx(startPos, coins));
    }

    public void FlushMorale(Vector2 startPos, int morales)
    {
    }

    System.Collections.IEnumerator addFlushCoinsFx(Vector2 startPos, int coins)
    {
        yield return 0;
    }

    System.Collections.IEnumerator addFlushMoraleFx(Vector2 startPos, int morales)
    {
        yield return 0;
    }

    public System.Collections.IEnumerator flushGameStartAnim()
    {
        yield return 0;
        

        HLog.Log("零零零零零零零零零零零零零零零零零零 Time:" + Time.time + " FixTime:" + Time.fixedTime + " NetTime:" + NetEventManager.Instance.curTime);

        CameraController gameCamera = Camera.mainCamera.gameObject.GetComponent<CameraController>();
        gameCamera.Locked = false;

        //游戏开始撤销屏蔽层
        uiAttachment.Instance.m_bLoading = false;
    }
}

/*
 * Shows tutorial pointer hands and passes tutorial steps on to listeners through one lazily
 * created manager. Creating the instance fills a table that maps every tutorial type except eStart
 * to one forwarder, which hands the type and transform to whatever OnOpenScreenHandler subscribers
 * are attached. NewATutorial loads the Hand prefab, parents it under a given transform at a
 * configured start position and records it by tutorial ID. CheckContainTutorial asks that record
 * whether a hand exists, and Init and ClearHandList only empty the record.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Values are tutorial config IDs, and the same integers key the hand record, so eClickQuest and
/// config ID 20004 name the same entry.
/// </summary>
public enum eCommonTutorialType
{
    eStart = 0,
    eSoldierTrainning = 10008,
    eSkillSelection = 10010,
    eSoldierSelect = 10034,
    eClickLeftDoor = 20001,
    eClickStartButton = 20002,
    eClickQuest = 20004,
    eClickQuestClose = 20005,
    eClickSoldierUpdate = 20010,
    eClickTrainning = 20011,
    eClickBarrack = 20013,
    eUnlockNewBigLevel = 30010,
    eUnlockPlayerMagic = 100008,
}

/// <summary>
/// 通用教程
/// </summary>
public class CommonTutorialMgr
{
    /// <summary>
    /// The returned bool is what OnOpenScreenAction passes back to its own caller.
    /// </summary>
    public delegate bool CommonTutorialHandler(eCommonTutorialType param, Transform trans);

    private static CommonTutorialMgr m_instance = null;
    public event CommonTutorialHandler OnOpenScreenHandler;
    private bool m_is_at_tutorial = false;

    private Dictionary<eCommonTutorialType, CommonTutorialHandler> m_CommonTutorialDictionary = new Dictionary<eCommonTutorialType, CommonTutorialHandler>();
    /// <summary>
    /// Keyed by integer tutorial config ID, holding at most one hand per ID.
    /// </summary>
    private Dictionary<int, GameObject> m_handList = new Dictionary<int, GameObject>();
    public int m_curTurorialID = 0;
    public GameObject m_curOpenScreen = null;

    public static CommonTutorialMgr instance
    {
        get
        {
            // RegisterAction runs only on this first creation, which matters because
            // Dictionary.Add throws on a key already present.
            if (m_instance == null)
            {
                m_instance = new CommonTutorialMgr();
                m_instance.RegisterAction();
            }
            return m_instance;
        }
    }

    public void Init()
    {
        // Resets step state and the hand record but leaves the registered handler table as it was.
        m_curTurorialID = 0;
        m_is_at_tutorial = false;
        ClearHandList();
    }

    private void RegisterAction()
    {
        ClearHandList();
        m_CommonTutorialDictionary.Add(eCommonTutorialType.eSoldierTrainning, OnOpenScreenAction);
        m_CommonTutorialDictionary.Add(eCommonTutorialType.eSoldierSelect, OnOpenScreenAction);
        m_CommonTutorialDictionary.Add(eCommonTutorialType.eSkillSelection, OnOpenScreenAction);
        m_CommonTutorialDictionary.Add(eCommonTutorialType.eClickLeftDoor, OnOpenScreenAction);
        m_CommonTutorialDictionary.Add(eCommonTutorialType.eClickStartButton, OnOpenScreenAction);
        m_CommonTutorialDictionary.Add(eCommonTutorialType.eClickQuest, OnOpenScreenAction);
        m_CommonTutorialDictionary.Add(eCommonTutorialType.eClickQuestClose, OnOpenScreenAction);
        m_CommonTutorialDictionary.Add(eCommonTutorialType.eClickSoldierUpdate, OnOpenScreenAction);
        m_CommonTutorialDictionary.Add(eCommonTutorialType.eClickTrainning, OnOpenScreenAction);
        m_CommonTutorialDictionary.Add(eCommonTutorialType.eClickBarrack, OnOpenScreenAction);
        m_CommonTutorialDictionary.Add(eCommonTutorialType.eUnlockNewBigLevel, OnOpenScreenAction);
        m_CommonTutorialDictionary.Add(eCommonTutorialType.eUnlockPlayerMagic, OnOpenScreenAction);
    }
    public void PostCommonTutorialAction(eCommonTutorialType actionId, Transform trans)
    {

    }

    /// <summary>
    /// With several subscribers the multicast call runs them all and returns only the last one's
    /// result; with none it returns false.
    /// </summary>
    private bool OnOpenScreenAction(eCommonTutorialType param, Transform trans)
    {
        if (OnOpenScreenHandler != null)
        {
            return OnOpenScreenHandler(param, trans);
        }
        return false;
    }

    public bool CheckContainTutorial(eCommonTutorialType confID)
    {
        // The enum is cast to its ID, so eClickBarrack looks up key 20013.
        return m_handList.ContainsKey((int)confID);
    }

    public void NewATutorial(int confID, Transform trans)
    {
        m_curTurorialID = confID;
        // The config supplies startPos, whose x and y place the hand relative to trans.
        ConfCommonTutorial conf = GameConf.Instance.GetCommonTutorialByID(confID);

        if (!m_handList.ContainsKey(confID))
        {
            // The cast yields null when the loaded asset is not a GameObject, and then nothing is
            // recorded for this ID.
            GameObject hand = Object.Instantiate(Resources.Load("Hand")) as GameObject;

            if (hand != null)
            {
                hand.transform.parent = trans;
                // The z value is fixed at -40 here whatever the config holds.
                hand.transform.localPosition = new Vector3(conf.startPos.x, conf.startPos.y, -40);
                hand.transform.localRotation = Quaternion.identity;
                hand.transform.localScale = Vector3.one;
                // Requires the prefab to carry a TweenScale component; enabling it starts the
                // scale tween.
                hand.GetComponent<TweenScale>().enabled = true;
                m_handList.Add(confID, hand);
            }
        }
        else
        {
            // When the ID already has a hand, the tutorial is ended first and the new hand takes
            // over the record entry, placed at z -20 rather than -40.
            EndATutorial((eCommonTutorialType)confID, true);

            GameObject hand = Object.Instantiate(Resources.Load("Hand")) as GameObject;

            if (hand != null)
            {
                hand.transform.parent = trans;
                hand.transform.localPosition = new Vector3(conf.startPos.x, conf.startPos.y, -20);
                hand.transform.localRotation = Quaternion.identity;
                hand.transform.localScale = Vector3.one;
                hand.GetComponent<TweenScale>().enabled = true;
                m_handList[confID] = hand;
            }
        }
    }


    public void EndATutorial(eCommonTutorialType actionId, bool isWithoutSetInt)
    {
    }

    public void ClearHandList()
    {
        m_handList.Clear();
    }

    public void DeleteKey()
    {
        // Removes every PlayerPrefs key the game stored, not only tutorial ones.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Set and read by callers; within this class only Init resets it.
    /// </summary>
    public bool IsAtTutorial
    {
        set { m_is_at_tutorial = value; }
        get { return m_is_at_tutorial; }
    }
}

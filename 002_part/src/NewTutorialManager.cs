/*
 * Runs the game's guided tutorials: it decodes which guides the server's bitmap marks as finished,
 * waits for a start-tutorial event on the current screen, and then plays the chosen guide one
 * sub-step at a time. A guide is picked from the trigger table, and its unfinished sub-steps are
 * loaded into a dictionary keyed by sub id. Each step is shown after a delay as a pointing hand, a
 * moving hand or a mask, and it registers a listener for the event that ends it. The exit handler
 * reports key steps to the server and advances to the next sub id. When a guide's steps run out,
 * it either starts a forced follow-up guide or listens again for the next start event.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime;
using UnityEngine;

public class NewTutorialManager
{
    /// <summary>
    /// Set while a main-scene soldier step is waiting; cleared when the soldier view event arrives.
    /// </summary>
    public bool bSoldierTutorial = false;

    private static GameObject m_NewTutorialMar = null;
    /// <summary>
    /// Guide rows are keyed by guide_id plus sub_id, so one guide spans several entries.
    /// </summary>
    private List<ConfNewTutorialGuide> m_mainGuideList = new List<ConfNewTutorialGuide>();
    /// <summary>
    /// Sub-steps of the guide now running, keyed by sub_id; entries are removed as each step
    /// completes.
    /// </summary>
    private Dictionary<int, ConfNewTutorialGuide> m_subGuideDir = new Dictionary<int, ConfNewTutorialGuide>();

    private Camera tutorial_camera = null;
    private GameObject m_tutorialHand = null;
    private GameObject m_curObject = null;

    /// <summary>
    /// Guide rows whose guide_id is not in the finished list; key steps are removed from it once
    /// reported.
    /// </summary>
    private List<ConfNewTutorialGuide> m_guideList = new List<ConfNewTutorialGuide>();
    /// <summary>
    /// One-based guide ids: bit j of bitmap word i maps to id i * 32 + j + 1.
    /// </summary>
    private List<int> m_finishedGuideIndexList = new List<int>();
    private int m_nextGuideId = 0;         //  下一个引导的Id
    /// <summary>
    /// Filled from a completed key step and used only when the current guide has no sub-steps left;
    /// zero means no forced guide.
    /// </summary>
    private int m_force_guide_id = 0;

    /// <summary>
    /// Number of staggered hand animations a move step plays, each TUTORIAL_MOVE_TIMES seconds
    /// long.
    /// </summary>
    private const int TUTORIAL_MOVE_NUM = 2;
    private const float TUTORIAL_MOVE_TIMES = 1;
    private const int BIT_SIZE_INT = 32;

    /// <summary>
    /// Type of the step on screen; OnExitMsg reads it to decide how a UI click ends the step.
    /// </summary>
    private eTutorialType m_currTutorialType = eTutorialType.eNone;

    /// <summary>
    /// Mask added for an eOnMask step; OnExitMsg destroys it.
    /// </summary>
    private TotemUIBackMask m_tutorialMask = null;
    private int m_soldierId = -1;

    /// <summary>
    /// Container that holds the moving-hand copies; it is rebuilt for each animation.
    /// </summary>
    private GameObject m_moveTutorial;
    /// <summary>
    /// Retry counter for OpenNewTutorialUI; callers reset it to zero before they start a step.
    /// </summary>
    private int m_tryTime;

    // Screen ids the summon page posts with its tutorial event; the summon page is part of the mall.
    public enum SUMMON_SCREEN_STATE
    {
        GENERAL_TYPE = (int)RootScript.SCREEN_STATE.MALL_SCREEN,
    }

    #region
    private static NewTutorialManager m_Instance = null;
    public bool isStarted { private set; get; }

    /// <summary>
    /// Created on first access; Init must still be called for the finished list to be built and the
    /// start listener to be registered.
    /// </summary>
    public static NewTutorialManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new NewTutorialManager();
            }
            return m_Instance;
        }
    }
    #endregion

    /// <summary>
    /// The finished and unfinished lists must exist before the listener can pick a guide.
    /// </summary>
    public void Init()
    {
        InitUnfinishedTutorialList();
        // Start Tutorial
        StartTutorial();
    }

    private void InitUnfinishedTutorialList()
    {
        HLog.Log("~~~~InitUnfinishedTutorialList ----");
        // Worked example: a bitmap of {0, 8} has only bit 3 of word 1 set, so 1 * 32 + 3 + 1 makes
        // guide 36 finished.
        int[] guideBitmap = PNet.pNet.Instance.GetLocalPlayer().GetTutorialBitmap();
        m_finishedGuideIndexList.Clear();

        for (int i = 0; i < guideBitmap.Length; i++)
        {
            int v = guideBitmap[i];

            HLog.Log(" bitmap : " + v);
            // The mask starts at the lowest bit and shifts left once per pass; on the 32nd pass it
            // reaches the sign bit, which the != 0 test still counts.
            int mask = 1;
            for (int j = 0; j < BIT_SIZE_INT; j++)
            {
                int n = (v & mask);
                if (n != 0)
                {
                    int b = i * BIT_SIZE_INT + j;

                    int index = b + 1;
                    m_finishedGuideIndexList.Add(index);
                    HLog.Log("  Finished Tutorial guideId : " + index);
                }

                mask = mask << 1;
            } 
        }

        // A table row goes into m_guideList only when its guide_id is absent from the finished
        // list.
        ConfNewTutorialGuide[] guideArray = GameConf.Instance.m_ConfTotemTutorialTemplate.m_ConfNewTutorialGuides;
        m_guideList.Clear();

        foreach (ConfNewTutorialGuide guide in guideArray)
        {
            int guideId = m_finishedGuideIndexList.IndexOf(guide.guide_id);
            if (guideId == -1)
            {
                HLog.Log(" Unfinished Tutorial guide_id " + guide.guide_id);
                m_guideList.Add(guide);
            }
        }
    }

    // 引导完成后删除该组引导
    private void ModfiyTutorialGuideList(ConfNewTutorialGuide guide)
    {
        HLog.Log("------pre------m_guideList count :"+m_guideList.Count);
        // Walks backwards so that removing an entry does not shift the rows still to be visited.
        for (int i = m_guideList.Count-1; i>=0 ; i--)
        {
            if (guide.guide_id == m_guideList[i].guide_id)
            {
                m_guideList.Remove(m_guideList[i]);
            }
            m_finishedGuideIndexList.Add(guide.guide_id);
        }
        HLog.Log("------now------m_guideList count :" + m_guideList.Count);      
    }

    public void StartTutorial()
    {
        RegisterTutorialListener();
    }

    // Listen For Next Tutorial
    private void RegisterTutorialListener()
    {
        TotemEventCenter.RegisterListener(eTotemEventType.eStartTutorial, OnStartMainStepMsg);
    }

    private void UnRegisterTutorialListener()
    {
        TotemEventCenter.UnRegisterListener(eTotemEventType.eStartTutorial, OnStartMainStepMsg);
    }

    private void OnMainUISoldierMsg(TotemEvent evt)
    {
        HLog.Log(" ~~~~~  Receive soldier Listener : " + evt.eventType);
        bSoldierTutorial = false;
        TotemEventCenter.UnRegisterListener(eTotemEventType.eMainUISoldierView, OnMainUISoldierMsg);
    }

    /// <summary>
    /// Runs only for a start event whose screen id matches the current screen; other events keep
    /// param_screenId at 0, which fails the match unless the current screen id is 0.
    /// </summary>
    protected void OnStartMainStepMsg(TotemEvent evt)
    {
        HLog.Log(" ~~~~~  Receive Listener : " + evt.eventType);
        int param_screenId = 0;

        switch (evt.eventType)
        {
            case eTotemEventType.eStartTutorial:
                TutorialScreenEvent e = evt as TutorialScreenEvent;
                param_screenId = e.nScreenId;
                break;
        }
        // 判断当前场景是否正确
        int cur_screenId = (int)RootScript.Instance.CurrentScreen;
        if (param_screenId != cur_screenId)
        {
            HLog.Log("  cur_screen : " + cur_screenId + "  param screen : " + param_screenId);
            return ;
        }

        // 先找到一组值 : GuideList   guide_id  sub_id
        int guideId = GetTutorialGuideId();
        HLog.Log("   guideId : " + guideId);

        // Gathers every unfinished row of the chosen guide, from a copy of m_guideList, into
        // m_subGuideDir.
        if (0 != guideId)
        {
            m_subGuideDir.Clear();
            List<ConfNewTutorialGuide> guideList = new List<ConfNewTutorialGuide>();
            guideList.AddRange(m_guideList);

            m_nextGuideId = 0;
            HLog.Log("  guideList.count " + guideList.Count);

            foreach (ConfNewTutorialGuide guide in guideList)
            {
                if (guideId == guide.guide_id)
                {
                    // The guide starts at sub id 1; if no such row exists, m_nextGuideId stays 0
                    // and the lookup below fails unless a sub id 0 exists.
                    if (guide.sub_id == 1)
                    {
                        m_nextGuideId = guide.sub_id;
                    }

                    // Only the first row for a repeated sub id is kept, so Add cannot throw here.
                    if (m_subGuideDir.ContainsKey(guide.sub_id))
                    {
                        HLog.Log(String.Format("Dupe guide sub Id :{0} in guideId:{1}", guide.sub_id, guideId));
                        continue;
                    }

                    m_subGuideDir.Add(guide.sub_id, guide);
                }
            }
            HLog.Log("    ------m_SubGuideDir.Values.Count :" + m_subGuideDir.Values.Count);
        }
        else
        {
            HLog.LogError("Not found trigger id ! ");
            return;
        }

        // 读取表中的数据
        ConfNewTutorialGuide RelativeGuideConf = null;
        if (!m_subGuideDir.TryGetValue(m_nextGuideId, out RelativeGuideConf))
        {
            HLog.LogError("Not found ConfNewTutorialGuide!");
            return;
        }

        if (RelativeGuideConf != null)
        {
            // A main-scene soldier step draws nothing: it stores the soldier id parsed from
            // target_param1 and waits for the soldier view event.
            if (RelativeGuideConf.type == (int)eTutorialType.eEnterMainScene)
            {
                HLog.Log("~~~进入主场景小兵引导~~~");
                bSoldierTutorial = true;
                m_soldierId = int.Parse(RelativeGuideConf.target_param1);
                TotemEventCenter.RegisterListener(eTotemEventType.eMainUISoldierView, OnMainUISoldierMsg);
            }
            else
            {
                // start_delay is divided by 1000 and passed as the wait in seconds.
                m_tryTime = 0;
                CoroutineLite.StartCoroutine(OpenNewTutorialUI(RelativeGuideConf, RelativeGuideConf.start_delay / 1000));
            }
        }       
    }


    /// <summary>
    /// Returns the guide id of the first trigger in table order that passes CheckTutorialTrigger,
    /// or 0 when none does.
    /// </summary>
    private int GetTutorialGuideId()
    {
        // 总引导步骤
        ConfNewTutorialTrigger[] triggerArray = GameConf.Instance.m_ConfTotemTutorialTemplate.m_ConfNewTutorialTriggers;

        foreach (ConfNewTutorialTrigger trigger in triggerArray)
        {
            if (CheckTutorialTrigger(trigger))
            {
                HLog.Log("  GetTutorialGuideId   guide_id : " + trigger.guide_id);
                return trigger.guide_id;
            }
        }

        return 0;
    }

    /// <summary>
    /// Checked in order: the guide is not already finished, the screen matches and the player level
    /// is at least the trigger level; then the trigger type decides.
    /// </summary>
    private bool CheckTutorialTrigger(ConfNewTutorialTrigger triggerConf)
    {
        int index = m_finishedGuideIndexList.IndexOf(triggerConf.guide_id);
        if (index >= 0)
        {
            return false;
        }

        int curScreenId = (int)RootScript.Instance.CurrentScreen;
        int curPlayerLevel = PNet.pNet.Instance.GetLocalPlayer().GetPlayerLevel();
            
        bool bTrigger = false;

        // 判断触发条件
        HLog.Log("  screen_id : " + curScreenId + "  triggerConf.screen_id : " + triggerConf.screen_id
            + "  curr_level : " + curPlayerLevel + "  triggerConf.level :  " + triggerConf.level);
   
        if (curScreenId != triggerConf.screen_id
               || curPlayerLevel < triggerConf.level)
        {
            return false;
        }

        //0总引导 1交任务获得的引导 2接任务获得的引导
        if(triggerConf.type ==(int)TOTEM_TUTORIAL_TYPE.TUTORIAL_MAIN)
        {
            bTrigger = true;
        }
        else if(triggerConf.type == (int)TOTEM_TUTORIAL_TYPE.TUTORIAL_COMPLETEQUEST)
        {
            // Type TUTORIAL_COMPLETEQUEST passes when the quest id in param is among the quests in
            // progress; param must be an integer or int.Parse throws.
            List<ConfQuest> list_DoingQuest = new List<ConfQuest>();
            list_DoingQuest.AddRange(uiQuestMgr.Instance.m_listDoingQuest);
            foreach(ConfQuest quest in list_DoingQuest)
            {
                HLog.Log(" quest.m_iQuestID : " + quest.m_iQuestID);
                if (quest.m_iQuestID == int.Parse(triggerConf.param ))
                {
                    bTrigger = true;
                }
            }        
        }
        else if(triggerConf.type  ==(int) TOTEM_TUTORIAL_TYPE.TUTORIAL_FINISHEDQUEST)
        {
            // Type TUTORIAL_FINISHEDQUEST passes when the quest id in param is among the completed
            // quests.
            List<ConfQuest> list_CompleteQuest = new List<ConfQuest>();
          
            list_CompleteQuest.AddRange(uiQuestMgr.Instance.m_listCompleteQuest);
            HLog.Log(" complete_quest_list.Count : " + list_CompleteQuest.Count);
            foreach (ConfQuest quest in list_CompleteQuest)
            {
                if (quest.m_iQuestID  == int.Parse(triggerConf.param ))
                {
                    bTrigger = true;
                }
            }    
        }

        // Type 3 replaces bTrigger with the module's unlock state.
        if (triggerConf.type == 3)
        {
            // param holds "system-module", so "2-5" gives system 2 and module 5; a param without
            // "-" makes splitIndex -1 and Substring throws.
            int splitIndex = triggerConf.param.IndexOf("-"); //-的索引          
            int sysType = int.Parse( triggerConf.param.Substring(0, splitIndex));//截取字符串-的左边==一级菜单ID
            int moudleType = int.Parse(triggerConf.param.Substring(splitIndex + 1));//截取字符串-的右边==二级菜单ID
            eGameSystemType systemType = (eGameSystemType)sysType;
            eGameMoudleType mouduleType = (eGameMoudleType)moudleType;
            bool isUnlock = UnlockMoudleManager.Instance.IsMoudleUnlocked(systemType, mouduleType);
            bTrigger = isUnlock;
        }

        HLog.Log(" bTrigger : " + bTrigger);
        if (bTrigger) return true;
        return false;
    }
    

    /// <summary>
    /// Each step subscribes OnExitMsg to its own end event; only the click and delay cases
    /// unsubscribe it again.
    /// </summary>
    private void PrepareExitStep(eTotemEventType type)
    {
        TotemEventCenter.RegisterListener(type, OnExitMsg);
    }

    protected void OnExitMsg(TotemEvent evt)
    {
        HLog.Log("   OnExitMsg ： " + evt.eventType);

        //消除Tutorial
        bool isComfrim = false;
        switch (evt.eventType)
        {
            case eTotemEventType.eMainUIMsg:
                // 点击其他界面图标 取消引导
                if (m_currTutorialType == eTutorialType.eOnClick)
                {
                    // Names are compared up to the first '(' because a GameObject's ToString reads
                    // "name (UnityEngine.GameObject)".
                    string objName = GetObjectName(evt.target.ToString());
                    if (m_curObject != null)
                    {
                        string curObjName = GetObjectName(m_curObject.ToString());
                        if (objName.Equals(curObjName))
                        {
                            EndTheTutorial(m_tutorialHand);
                            isComfrim = true;
                            TotemEventCenter.UnRegisterListener(evt.eventType, OnExitMsg);
                        }
                    }
                }
                else if (m_currTutorialType == eTutorialType.eOnMask)
                {
                    // ReferenceEquals tests the C# reference, while Unity's overloaded != also
                    // treats a destroyed mask as null, so a mask destroyed elsewhere is only
                    // cleared and not destroyed twice.
                    if (!ReferenceEquals(m_tutorialMask, null))
                    {
                        if (null != m_tutorialMask)
                        {
                            m_tutorialMask.DestroyTutorialMask();
                        }
                        m_tutorialMask = null;
                        isComfrim = true;
                    }
                }
                break;

            // Raised by DestroyMoveHand once a move step's animations have finished.
            case eTotemEventType.eDelayTime:
                HLog.Log("------eDelayTime------");
                isComfrim = true;
                TotemEventCenter.UnRegisterListener(evt.eventType, OnExitMsg);
                break;

            case eTotemEventType.eMainUISoldierView:
                bSoldierTutorial = false;
                isComfrim = true;
                break;
        }

        // Finishing a step reports it, drops it from m_subGuideDir, and moves on to the sub id one
        // higher.
        if (isComfrim)
        {
            // 若第n个引导已完成，给服务器发送消息 并删除之
            if (m_subGuideDir.ContainsKey(m_nextGuideId))
            {
                ApplyTutorialStepToServer(m_subGuideDir[m_nextGuideId]);
            }
            m_subGuideDir.Remove(m_nextGuideId);

            // 下一个引导
            m_nextGuideId++;
            // Remaining sub-steps are expected under consecutive sub ids, because the next one is
            // read straight from the dictionary by the incremented id.
            if (m_subGuideDir.Values.Count > 0)
            {
                ConfNewTutorialGuide RelativeGuideConf = m_subGuideDir[m_nextGuideId];
                if (RelativeGuideConf != null)
                {
                    m_tryTime = 0;
                    CoroutineLite.StartCoroutine(OpenNewTutorialUI(RelativeGuideConf, RelativeGuideConf.start_delay / 1000));
                }
            }
            else    //  等待Force_id 下一步引导
            {
                HLog.Log("   m_force_guide_id ：" + m_force_guide_id);
                // A forced guide is tried once and then cleared, even if its trigger check fails.
                if (m_force_guide_id != 0)
                {
                    StartForceGuideByForceId(m_force_guide_id);
                    m_force_guide_id = 0;
                }
                else    //  没有强制下一个引导Id 则打开(重置)触发引导监听
                {
                    // Registering again lets the next start-tutorial event choose a new guide.
                    RegisterTutorialListener();
                }
            }
        }
    }

    /// <summary>
    /// isStarted is cleared only when there is an object to destroy; DestroyImmediate removes it at
    /// once rather than at the end of the frame.
    /// </summary>
    private void EndTheTutorial(GameObject go)
    {
        if (null != go)
        {
            isStarted = false;
            GameObject.DestroyImmediate(go);
        }
    }

    // 强制下一步引导
    private void StartForceGuideByForceId(int forceGudeId)
    {
        // 先判断是否满足引导要求,不满足 则提示引导未开启
        ConfNewTutorialTrigger[] triggerArray = GameConf.Instance.m_ConfTotemTutorialTemplate.m_ConfNewTutorialTriggers;
        bool bCanTrigger = false;
        // The forced guide runs only if its trigger row passes the same checks as a normal start.
        foreach (ConfNewTutorialTrigger trigger in triggerArray)
        {
            if (forceGudeId == trigger.guide_id)
            {
                if (CheckTutorialTrigger(trigger))
                {
                    bCanTrigger = true;
                }
            }
        }
        HLog.Log("  bCanTrigger : " + bCanTrigger);
        if (!bCanTrigger)
        {
            return;
        }

        // Builds the forced guide's sub-steps the same way OnStartMainStepMsg does, starting from
        // sub id 1.
        m_subGuideDir.Clear();
        List<ConfNewTutorialGuide> guideList = new List<ConfNewTutorialGuide>();
        guideList.AddRange(m_guideList);

        m_nextGuideId = 0;
        foreach (ConfNewTutorialGuide guide in guideList)
        {
            if (forceGudeId == guide.guide_id)
            {
                if (guide.sub_id == 1)
                {
                    m_nextGuideId = guide.sub_id;
                }

                m_subGuideDir.Add(guide.sub_id, guide);
            }
        }

        // 读表
        ConfNewTutorialGuide RelativeGuideConf = null;
        if (!m_subGuideDir.TryGetValue(m_nextGuideId, out RelativeGuideConf))
        {
            HLog.LogError("Not found ConfNewTutorialGuide!");
            return;
        }

        if (RelativeGuideConf != null)
        {
            if (RelativeGuideConf.type == (int)eTutorialType.eEnterMainScene)
            {
                HLog.Log("~~~进入主场景小兵引导~~~");
                bSoldierTutorial = true;

            }
            else
            {
                m_tryTime = 0;
                CoroutineLite.StartCoroutine(OpenNewTutorialUI(RelativeGuideConf, RelativeGuideConf.start_delay / 1000));
            }
        }
    }

    // 打开引导界面
    private IEnumerator OpenNewTutorialUI(ConfNewTutorialGuide guideConf, float delayTime)
    {
        // 锁屏
        isStarted = true;

        HLog.Log(" ~~~ OpenNewTutorialUI ~~~  delayTime : " + delayTime);

        // While a step is shown, start events are ignored; the listener comes back only when a
        // guide runs out of steps and no forced guide follows.
        UnRegisterTutorialListener();

        // 延迟等待
        yield return new myDelaySeconds(delayTime);

        // end_type and type are table integers cast straight to the enums, so the table values
        // must match their numbering.
        m_currTutorialType = (eTutorialType)guideConf.type;

        //  引导显示类型
        string target_param1 = guideConf.target_param1;
        // target_param2 gives the hand offset as "x,y,angle".
        Vector3 offset3d = SplitStringToVector3(guideConf.target_param2);

        bool bSuccess = true;
        switch (m_currTutorialType)
        {
            case eTutorialType.eOnClick:
                bSuccess = TutorialOnClick(target_param1, offset3d);
                break;
            case eTutorialType.eOnMove:
                bSuccess = TutorialOnMove(target_param1, offset3d);        
                break;
            // A halo step builds nothing and keeps bSuccess true, so it only waits for its end
            // event.
            case eTutorialType.eOnHalo:
                break;
            case eTutorialType.eOnMask:
                bSuccess = TutorialOnMask(target_param1, offset3d);             
                break;
       }

        // 创建成功 注册本步骤的退出消息
        if (bSuccess)
        {
            // The step's end event is registered only after its UI is built.
            PrepareExitStep((eTotemEventType)guideConf.end_type);
        }
        else //  尝试10次
        {
            // Failed builds retry every 0.5 seconds; the counter is checked before it is
            // incremented, so counts 0 through 10 allow 11 retries.
            if(m_tryTime  <= 10)
            {
                m_tryTime++;
                HLog.LogError("  m_tryTime : " + m_tryTime);
                CoroutineLite.StartCoroutine(OpenNewTutorialUI(guideConf, 0.5f));
            }            
        }
    }

    /// <summary>
    /// Only key steps (is_key == 1) are sent; the others finish locally and leave no record.
    /// </summary>
    private void ApplyTutorialStepToServer(ConfNewTutorialGuide guideConf)
    {
        if (guideConf.is_key == 1)
        {
            // Stored for OnExitMsg, which starts this guide once the current one has no sub-steps
            // left.
            m_force_guide_id = guideConf.force_guide_id;
            HLog.Log("  -----SendTutorialStepRequest   guide_id : " + guideConf.guide_id + "  m_force_guide_id : " + m_force_guide_id);
            PNet.pNet.Instance.SendTutorialStepRequest(guideConf.guide_id);

            // The local bit index is guide_id - 1, matching the +1 used when the bitmap is
            // decoded.
            PNet.pNet.Instance.GetLocalPlayer().SetTutorialBitmap(guideConf.guide_id - 1);
            ModfiyTutorialGuideList(guideConf);
        }
    }

    // 点击功能
    private bool TutorialOnClick(string path, Vector3 offset)
    {
        HLog.Log("  target object path : " + path);
        GameObject go = FindGameObject(path);
        HLog.Log("  go is  : " + (null != go));
        if (null != go)
        {
            // Kept so that OnExitMsg can match the clicked object by name.
            m_curObject = go;
            InitTutorialHand(go, offset);
            return true;
        }
        else
        {
            HLog.LogError(path + "  go is  null !  ");
        }
        return false;
    }

    // 移动功能
    public bool TutorialOnMove(string strPoint, Vector3 offset)
    {
        List<GameObject> targetGameObject = new List<GameObject>();
        targetGameObject = SplitStringToArrGameObject(strPoint);

        //  TimeItralTime移动手指
        if (targetGameObject.Count > 1)
        {
            // With two passes, hands start at 0 s and 1 s and each moves for 1 s, so the cleanup
            // at 2 s follows the second animation.
            for (int i = 0; i < TUTORIAL_MOVE_NUM; i++)
            {
                CoroutineLite.StartCoroutine(StartMoveHand(targetGameObject[0], targetGameObject[1], offset, i * TUTORIAL_MOVE_TIMES, TUTORIAL_MOVE_TIMES));
            }
            // The step counts as built without any end event; DestroyMoveHand ends it by sending
            // eDelayTime to OnExitMsg.
            CoroutineLite.StartCoroutine(DestroyMoveHand(TUTORIAL_MOVE_NUM * TUTORIAL_MOVE_TIMES));
            return true;
        }
        return false;
    }
    /// <summary>
    /// Puts a TotemUIBackMask on the panel two levels below the UI root and sizes it to the
    /// target's BoxCollider.
    /// </summary>
    public bool TutorialOnMask(string strPath, Vector3 offset)
    {
        HLog.Log(" ~~TutorialOnMask~~~ target object path : " + strPath);
        //  去前两个 “/” 即 /UI Root/BasePanel
        GameObject rootObj = FindGameObject(strPath, '/', 2);
        GameObject targetObject = FindGameObject(strPath);
        HLog.Log(" ~~root : " + (null != rootObj) + "   tagert : " + (null != targetObject));

        if (null != rootObj && null != targetObject)
        {
            // AddComponent runs on every mask step, so each step adds another component to the
            // panel.
            m_tutorialMask = rootObj.AddComponent<TotemUIBackMask>();

            if (null != m_tutorialMask && null != targetObject)
            {
                BoxCollider targetCollider = targetObject.GetComponent<BoxCollider>();
                if (null != targetCollider)
                {
                    Vector3 size = targetCollider.size;
                    Vector3 offsetPos = targetCollider.center;

                    // The mask size is the collider size scaled by the target's local scale: a 200
                    // by 80 collider at scale (1.5, 1) gives 300 by 80.
                    float width = size.x * targetObject.transform.localScale.x;
                    float height = size.y * targetObject.transform.localScale.y;
                    m_tutorialMask.Init(targetObject.transform.position,
                        width, height, offsetPos, offset);
                }
                else
                {
                    // Without a collider the mask is removed, but the step still returns true and
                    // waits for its end event.
                    GameObject.Destroy(rootObj.GetComponent<TotemUIBackMask>());
                }
            }

            return true;
        }
        return false;
    }
    /// <summary>
    /// Places a copy of the "Hand" prefab on fromObj and tweens it toward toObj over duration
    /// seconds, inside a "MoveTutorial" container.
    /// </summary>
    private void MovePointToPont(GameObject fromObj, GameObject toObj, Vector3 offset, float duration)
    {
        if (null == fromObj || null == toObj)
        {
            return;
        }

        //  获取特定层级 目标父节点GameObj
        GameObject tempFromObj = FindGameObject(GetHierarchy(fromObj), '/', 2);
        // The container from the previous animation is destroyed before a new one is created.
        if (null != m_moveTutorial)
        {
            GameObject.DestroyObject(m_moveTutorial);
        }
        if (null == tempFromObj)
        {
            return;
        }
        Transform TempToTrans = tempFromObj.transform.FindChild("MoveTutorial");
        if (null == TempToTrans)
        {
            m_moveTutorial = new GameObject();
            m_moveTutorial.name = "MoveTutorial";
            //  设置手指的父节点
            m_moveTutorial.transform.parent = tempFromObj.transform;
            // The container gets a 1300 by 1000 collider at z -100, set in the container's local
            // space.
            BoxCollider move_collider = m_moveTutorial.AddComponent<BoxCollider>();
            move_collider.size = new Vector3(1300, 1000, 0);
            move_collider.center = new Vector3(0, 0, -100);
            //  由于父节点下含有Panel处理 故对该物体归0摆放
            m_moveTutorial.transform.localPosition = Vector3.zero;
            m_moveTutorial.transform.localRotation = Quaternion.identity;
            m_moveTutorial.transform.localScale = Vector3.one;
        }

        // The prefab's TweenScale is turned off so that only the position tween animates the hand.
        GameObject moveObj = GameObject.Instantiate(Resources.Load("Hand")) as GameObject;
        if (null != moveObj)
        {
            moveObj.GetComponent<TweenScale>().enabled = false;

            //  添加移动手指 && 设置缩放
            moveObj.transform.parent = m_moveTutorial.transform;
            moveObj.transform.position = fromObj.transform.position;
            Vector3 pos = moveObj.transform.localPosition;
            moveObj.transform.localPosition = new Vector3(pos.x, pos.y, -10);
            moveObj.transform.localRotation = Quaternion.identity;
            moveObj.transform.localScale = Vector3.one;

            //  处理3D 世界坐标 至 NGUI 层级坐标
            Transform goRootObj = NGUITools.GetRoot(toObj).transform;
            if (null != goRootObj)
            {
                GameObject tempObj = new GameObject();
                tempObj.transform.parent = goRootObj;
                tempObj.transform.position = new Vector3(toObj.transform.position.x,
                                                         toObj.transform.position.y,
                                                           -10);
                //  为手指添加移动组件
                TweenPosition moveTweenPos = moveObj.AddComponent<TweenPosition>();
                moveTweenPos.from = moveObj.transform.localPosition;
                moveTweenPos.to = tempObj.transform.localPosition;
                moveTweenPos.method = UITweener.Method.EaseOut;
                moveTweenPos.duration = duration;
                moveTweenPos.enabled = true;
                // The tween keeps the copied local position, so the helper object can be destroyed
                // right away.
                GameObject.DestroyObject(tempObj);
            }
        }
        else
        {
            HLog.LogError("tutorialHand is null");
        }
    }

    /// <summary>
    /// Removes the hand container after delayTime and then ends the step as if an eDelayTime event
    /// had arrived.
    /// </summary>
    private IEnumerator DestroyMoveHand(float delayTime)
    {
        yield return new myDelaySeconds(delayTime);
        EndTheTutorial(m_moveTutorial);
        TotemEvent evt = new TotemEvent(eTotemEventType.eDelayTime);
        OnExitMsg(evt);
    }

    private IEnumerator StartMoveHand(GameObject fromObj, GameObject toObj, Vector3 offset, float delayTime, float duration)
    {
        yield return new myDelaySeconds(delayTime);
        MovePointToPont(fromObj, toObj, offset, duration);
    }

    private void TutorialOnHalo(System.Object data)
    {
    }


    #region 初始化hand 函数

    /// <summary>
    /// Public entry point that places a hand on the object at objPath without registering any exit
    /// event.
    /// </summary>
    public void PlayNewTutorial(string objPath, Vector3 offset)
    {
        HLog.Log("  target object path : " + objPath);

        GameObject go = FindGameObject(objPath);
        if (null != go)
        {
            m_curObject = go;
            InitTutorialHand(go, offset);
        }
    }

    /// <summary>
    /// Adds a fresh "Hand" copy beside the target, offset by (offset.x, offset.y), at z -100 and
    /// turned offset.z degrees about z.
    /// </summary>
    private void InitTutorialHand(GameObject go, Vector3 offset)
    {
        if (null != go)
        {
            Transform curParentTrans = go.transform.parent;
            if (null != curParentTrans)
            {
                // When the target's parent is a UITable, the hand goes one level higher, so it
                // does not become a child of the table.
                UITable table = curParentTrans.GetComponent<UITable>();
                if (null != table)
                {
                    curParentTrans = curParentTrans.parent;
                }
                // Instantiate appends "(Clone)" to the name, so this finds a hand left by an
                // earlier step.
                Transform handTrans = curParentTrans.FindChild("Hand(Clone)");

                if (null != handTrans)
                {
                    GameObject.DestroyObject(handTrans.gameObject);
                }

                m_tutorialHand =
                    GameObject.Instantiate(Resources.Load("Hand")) as GameObject;
                if (null != m_tutorialHand)
                {
                    m_tutorialHand.transform.parent = curParentTrans;
                    m_tutorialHand.transform.localPosition = go.transform.localPosition;
                    Vector3 pos = m_tutorialHand.transform.localPosition;
                    m_tutorialHand.transform.localPosition = new Vector3(pos.x + offset.x, pos.y + offset.y, -100);
                    m_tutorialHand.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, offset.z));
                    m_tutorialHand.transform.localScale = Vector3.one;
                }
            }
        }
        else
        {
            HLog.LogError("m_tutorialHand is null");
        }

    }

    /// <summary>
    /// Returns the first Camera found under the NGUI root of his_obj, or null.
    /// </summary>
    private Camera FindCameraHisScene(GameObject his_obj)
    {
        GameObject root_obj = NGUITools.GetRoot(his_obj);

        if (null != root_obj)
        {
            return root_obj.transform.GetComponentInChildren<Camera>();
        }
        return null;
    }

    #endregion


    /// <summary>
    /// "10,20,90" gives (10, 20, 90); fewer than three parts give the zero vector, and a
    /// non-integer part makes int.Parse throw.
    /// </summary>
    private Vector3 SplitStringToVector3(string strPoint)
    {
        HLog.Log(" strPoint : " + strPoint);
        string[] strArr = new string[3];
        strArr = strPoint.Split(',');
        Vector3 p;
        p = new Vector3();
        if (strArr.Length >= 3)
        {
            p.x = int.Parse(strArr[0]);
            p.y = int.Parse(strArr[1]);
            p.z = int.Parse(strArr[2]);
        }
        return p;
    }

    //  初始化动画执行点
    private List<GameObject> SplitStringToArrGameObject(string strPoint)
    {
        HLog.Log(" strPoint : " + strPoint);
        // Paths are separated by ';'; objects that are not found are left out, so the count can be
        // lower than the number of paths.
        string[] strArs = strPoint.Split(';');
        List<GameObject> point = new List<GameObject>();
        for (int i = 0; i < strArs.Length; i++)
        {
            string tempStr = strArs[i];
            GameObject p = FindGameObject(tempStr);
            HLog.Log(" Point object  :  " + p);
            if (null != p)
            {
                point.Add(p);
            }
        }
        return point;
    }

    //  获取Root名字
    private GameObject GetRoot(string name)
    {
        // Only the part before the first '/' is looked up; the trimmed name is not used
        // afterwards.
        int index = name.IndexOf('/');
        string root_name = name;
        if (index > 0)
        {
            root_name = name.Substring(0, index);
            name = name.Substring(index + 1);
        }
        return GameObject.Find(root_name);
    }

    /// <summary>
    /// Looks up the root with GameObject.Find and the rest with FindChild, so "UI
    /// Root/BasePanel/Btn" finds root "UI Root" and child path "BasePanel/Btn"; a path without '/'
    /// is used as both.
    /// </summary>
    private GameObject FindGameObject(string name)
    {
        int index = name.IndexOf('/');
        string root_name = name;
        if (index > 0)
        {
            root_name = name.Substring(0, index);
            name = name.Substring(index + 1);
        }
        HLog.Log("  root_name : " + root_name + "  name : " + name);
        GameObject parent = GameObject.Find(root_name);
        if (parent != null)
        {
            Transform trans = parent.transform.FindChild(name);
            if (null != trans)
            {
                return trans.gameObject;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    //  添加 查找特定 “/” 个数 的物体
    private GameObject FindGameObject(string name, char value, int index)
    {
        HLog.LogWarning("  name : " + name);
        // Searches begin at curIndex + 1, so a separator at position 0 is skipped; for "UI
        // Root/BasePanel/Btn" and index 2 the search stops at 17, leaving "UI Root/BasePanel".
        int curIndex = 0;
        for (int i = 0; i < index; i++)
        {
            curIndex = name.IndexOf(value, curIndex + 1);
            HLog.LogWarning("  idx : " + curIndex);
        }
        // After the cut, the first '/' splits the text into the root name and a child path.
        if (curIndex > 0)
        {
            name = name.Substring(0, curIndex);
            curIndex = name.IndexOf('/');
        }

        string root_name = name;
        // With fewer than index separators the whole string is passed to both GameObject.Find and
        // FindChild.
        if (curIndex > 0)
        {
            root_name = name.Substring(0, curIndex);
            name = name.Substring(curIndex + 1);
        }
        GameObject parent = GameObject.Find(root_name);
        if (parent != null)
        {
            Transform trans = parent.transform.FindChild(name);
            if (null != trans)
            {
                return trans.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Builds the full scene path by prefixing ancestor names, so a button under BasePanel under UI
    /// Root gives "UI Root/BasePanel/Btn".
    /// </summary>
    private string GetHierarchy(GameObject obj)
    {
        if (null == obj)
            return string.Empty;
        string path = obj.name;
        while (obj.transform.parent != null)
        {
            obj = obj.transform.parent.gameObject;
            path = obj.name + "/" + path;
        }
        return path;
    }

    /// <summary>
    /// "Hand (UnityEngine.GameObject)" gives "Hand " with the trailing space; text with no '('
    /// gives an empty string.
    /// </summary>
    private string GetObjectName(string objName)
    {
        int index = objName.IndexOf('(');
        if (index == -1)
        {
            return string.Empty;
        }
        return objName.Substring(0, index);
    }
}

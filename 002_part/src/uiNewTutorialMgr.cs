/*
 * Holds one tutorial page's settings, plus a singleton that loads all pages from GameConf when it
 * is first built and answers page lookups by id. Pages are chained through m_iNextPageID. The
 * manager also tracks whether the tutorial is running or finished; ExitNewTutorial marks it
 * finished and returns the game to single-player, non-matching mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

[System.Serializable]
public class newTutorialPageInfo
{
    public int m_iPageId;                   //当前的pageID，用于判断下一步教学要干什么,等于配置表中的金币基数减一

    public bool m_bShowTrainer;             //是否显示教官
    public string m_strPageDesp;            //当前页面的说明文字
    public string m_strTrainerName;         //教官的名字
    public bool m_bIsTrainerLeft;           //是否在左边
    public string m_strTrainerPic;          //教官的图标
    public Vector2 m_vecTrainerPos;

    public bool m_bIsShowExtraBtn;          //是否有额外按钮
    public string m_strTextInExtraBtn;      //按钮上的文字
    public int m_iExtraBtnToScreen;         //额外按钮需要到达哪个界面

    public eNewTutorialPageID m_ePageType;  //当前页面的类型
    public int m_iNextPageID;               //下一个页面的ID

    public string[] m_lstPic;               //高亮图片列表
    public Vector2[] m_lstPicPos;           //高亮位置列表
    public Vector2[] m_lstPicSize;          //高亮大小列表

    public newTutorialPageInfo() { }

    /// <summary>
    /// Reads 33 positional values. First come the id, trainer flag, description, trainer name,
    /// side, trainer picture, trainer x and y, extra-button flag, button text, target screen, page
    /// type and next id. Then follow four groups of picture, x, y, width and height. Numbers must
    /// be boxed ints, since each is unboxed to int before widening to float; fewer than 33 values
    /// throw an index error.
    /// </summary>
    public newTutorialPageInfo(params object[] initobjs)
    {
        int index = 0;
        this.m_iPageId = (int)initobjs[index++];
        // Flags are true only when the cell equals the fixed marker text; any other text,
        // including empty, gives false.
        this.m_bShowTrainer = (string)initobjs[index++] == "是"; ;
        this.m_strPageDesp = (string)initobjs[index++];
        this.m_strTrainerName = (string)initobjs[index++];
        this.m_bIsTrainerLeft = (string)initobjs[index++] == "左";
        this.m_strTrainerPic = (string)initobjs[index++];
        this.m_vecTrainerPos = new Vector2();
        this.m_vecTrainerPos.x = (int)initobjs[index++];
        this.m_vecTrainerPos.y = (int)initobjs[index++];
        this.m_bIsShowExtraBtn = (string)initobjs[index++] == "是";
        this.m_strTextInExtraBtn = (string)initobjs[index++];
        this.m_iExtraBtnToScreen = (int)initobjs[index++];
        // Only the one fixed assistant text selects ASSISTANT; every other value gives TRAINER.
        this.m_ePageType = (string)initobjs[index++] == "贴心的助手" ? eNewTutorialPageID.ASSISTANT : eNewTutorialPageID.TRAINER;
        this.m_iNextPageID = (int)initobjs[index++];
        this.m_lstPic = new string[4];
        this.m_lstPicPos = new Vector2[4];
        this.m_lstPicSize = new Vector2[4];
        for (int i = 0; i < 4; i++)
        {
            this.m_lstPic[i] = (string)initobjs[index++];
            this.m_lstPicPos[i].x = (int)initobjs[index++];
            this.m_lstPicPos[i].y = (int)initobjs[index++];
            this.m_lstPicSize[i].x = (int)initobjs[index++];
            this.m_lstPicSize[i].y = (int)initobjs[index++];
        }
    }
}
public class uiNewTutorialMgr
{
    private static uiNewTutorialMgr m_Instance = null;
    
    private List<newTutorialPageInfo> m_tutorialStepList;   //存放每一步的页面配置
    private bool m_bIsDoingTutorial;
    public bool IsDoingTutorial()
    {
        return m_bIsDoingTutorial;
    }
    public void setIsDoingTutorial(bool bIsDoing)
    {
        m_bIsDoingTutorial = bIsDoing;
    }

    public void InitTutorialStepList()
    {
        // Loads only once; later calls keep the existing list even if the config has changed
        // since.
        if (m_tutorialStepList == null)
        {
            m_tutorialStepList = new List<newTutorialPageInfo>();
            for (int i = 0; i < GameConf.Conf2Instance.m_ConfNewTutorialTemplate.m_TutorialPageInfoTemplates.Length; i++)
            {
                m_tutorialStepList.Add(GameConf.Conf2Instance.m_ConfNewTutorialTemplate.m_TutorialPageInfoTemplates[i]);
            }
        }
    }

    private bool m_bHasFinishTutorial;
    public bool HasFinishTutorial
    {
        get { return m_bHasFinishTutorial; }
        set { m_bHasFinishTutorial = value; }
    }

    public static uiNewTutorialMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new uiNewTutorialMgr();
            }
            return m_Instance;
        }
    }

    public uiNewTutorialMgr()
    {
        InitTutorialStepList();
    }

    public bool m_bShowAsistent;

    public void ExitNewTutorial()
    {
        m_bIsDoingTutorial = false;
        m_bHasFinishTutorial = true;
        GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;
        GameController.Instance.MatchInfo.m_bMatchingGame = false;
    }

    #region 客户端接口
    public void ShowConfirmSkipTutorialScreen(int id)
    {
    }

    public void HideTutorialScreen()
    {
    }

    //在教学列表寻找对应的pageid
    public newTutorialPageInfo GetNewTutorialPageInfoByID(int pageid)
    {
        // Linear search that returns the first page with the given id, or null when none matches.
        foreach (newTutorialPageInfo pageInfo in m_tutorialStepList)
        {
            if (pageInfo.m_iPageId == pageid)
            {
                return pageInfo;
            }
        }

        return null;
    }
    #endregion
}

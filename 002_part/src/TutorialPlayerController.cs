/*
 * Drives a scripted tutorial match for a player flagged as AI. Each major step is split into
 * numbered small steps: StartWithSetp runs the setup for the current small step, and
 * UpdateWithSetp checks each frame for the condition that ends it. A small step ends in one of two
 * ways: the tutorial UI manager calls TutorialUICallback, or an update branch sees its condition
 * met and calls MoveOnSmallStep itself. MoveOnSmallStep runs EndWithSetp cleanup, increments the
 * small step, and either starts the next one or calls OnTutorialEnd once the count table for the
 * current step is used up. Major step 1 has two sequences, and the manager's bIsDoingTraining flag
 * chooses between them at every dispatch.
 */
using UnityEngine;

/// <summary>
/// Extends HiccupPlayer and overrides Start and Update. All scene access goes through the
/// singletons GameController, uiNewTutorialPracticeMgr, uiHud, GirdManager and CursorInfo, and
/// through the main camera's CameraController.
/// </summary>
public class TutorialPlayerController : HiccupPlayer 
{
	/// <summary>
	/// Major step index. Start copies it from the manager's TutorialStep, and nothing in this class
	/// changes it afterwards. MoveOnSmallStep uses it to index both count tables.
	/// </summary>
	private int m_iCurrentStep;
	/// <summary>
	/// Small step within m_iCurrentStep. Start resets it to 0, and only MoveOnSmallStep increments
	/// it. Several start and update methods switch on this field directly instead of on their
	/// parameter.
	/// </summary>
	private int m_iCurrentSmallStep;
	/// <summary>
	/// Small-step counts per major step for the non-training path, indexed by m_iCurrentStep
	/// (0..11). A step with count n runs small steps 0 to n-1, so index 1 gives the sequence 0..44
	/// handled by startStep_100. Steps 6 to 10 have count 0, so their first MoveOnSmallStep gives
	/// 1, which is not below 0, and the tutorial ends.
	/// </summary>
	private int[] SmallStepCount = { 5, 45, 8, 5, 2, 3, 0, 0, 0, 0, 0, 4 };
	/// <summary>
	/// Counts used when bIsDoingTraining is set. They match SmallStepCount except at index 1, where
	/// training step 1 runs only small steps 0..5 through startStep_1.
	/// </summary>
	private int[] trainingSmallStepCount = { 5, 6, 8, 5, 2, 3, 0, 0, 0, 0, 0, 4 };
	/// <summary>
	/// Arms the per-frame check in the update method for the current small step. Start cases set
	/// it, and the update case clears it once its condition is met, so the action fires only once.
	/// </summary>
	private bool m_isNeedCheckDoSomething		= false;
	/// <summary>
	/// Second-phase check flag. It is used by small step 5 of training step 1 and by small step 1
	/// of step 4, where a further condition is checked after or alongside the first flag.
	/// </summary>
	private bool m_isNeedCheckDoSomething_next	= false;

	private float m_fSmallStepStartTime			= 0;
	/// <summary>
	/// Seconds spent in the current small step. Each playable Update adds
	/// GlobalDef.UerFixedDeltaTime to it, and StartWithSetp and EndWithSetp zero it. Timed waits
	/// compare it against 1.5, 5 or 10 seconds.
	/// </summary>
	private float m_fSmallStepCurrntTime		= 0;

	/// <summary>
	/// Time.time stamp for delayed actions. float.MaxValue means unarmed, because Time.time minus
	/// float.MaxValue is hugely negative and never passes a "&gt; 1" or "&gt; 3" test. Small steps
	/// 13 and 32 of the non-training step 1 arm it and reset it.
	/// </summary>
	private float m_checkTimer = float.MaxValue;
  
    private bool m_isHasCastJineng = false;//是否释放技能
	
    /// <summary>
    /// Nothing in this class sets this to true. Update cases 28 and 32 of step 1 and case 2 of step
    /// 2 read it as the signal that a cast happened, and reset it to false before moving on.
    /// </summary>
    public  bool HasCastJineng
    {
        get { return m_isHasCastJineng; }
        set 
        { 
            // Logs every assignment, including the resets to false made by the update checks.
            HLog.Log("HasCastJineng: " + value);
            m_isHasCastJineng = value;
        }
    }

	//for tutorial UI.

	// those array are essential.
	static public readonly int[] step_1_soldiers	= new int[] {5011 , 5013 , 5014 , 10003 };
	/// <summary>
	/// Public and static, so UI code can read these without an instance. readonly fixes only the
	/// array reference; the elements can still be written.
	/// </summary>
	static public readonly int[] step_2_soldiers	= new int[] {5011 , 5013};

	// step 11 need these soldiers.
	static public readonly int[] step_11_soldiers	= new int[] {10001 , 10002 , 10003};

	/// <summary>
	/// The same two ids that startStep_100, startStep_2, startStep_4 and startStep_11 pass as
	/// skillIds to ConfigPlayerSoldiers.
	/// </summary>
	static public readonly int[] step_all_skill		= new int[] { 100101 , 100201 };//自动战斗

	// -------------------- tutorial 100 ------------------------
	static public readonly int[] step_100_soldiers = new int[] { 5104, 5109, 5103 };

	/// <summary>
	/// Init sets the same IsAIPlayer flag again and also clears PNetPlayer. Both the constructor
	/// and any later Init call therefore leave the player in AI mode with no network player.
	/// </summary>
	public TutorialPlayerController()
	{
		IsAIPlayer = true;
		Init();
	}

	public void Init()
	{
		IsAIPlayer = true;
		//将pnetplayer设为null,就不能操纵本local player的人物
		PNetPlayer = null;

       
	}
    // --------------------------------------- tutorial start ---------------------------------
	public override void Start()
	{
        // Sets four GameController flags to true before any step runs. No step method in this
        // class sets them back to false.
        GameController.Instance.MaoziCTL0 = true;
        GameController.Instance.MaoziCTL1 = true;
        GameController.Instance.XuetiaoCTL0 = true;
        GameController.Instance.XuetiaoCTL1 = true;

		// force set state.
		m_iCurrentStep = uiNewTutorialPracticeMgr.Instance.TutorialStep;
		// The first step always begins at small step 0. m_checkTimer returns to its unarmed
		// sentinel, so a stamp left from earlier cannot trigger the delays in small steps 13 or
		// 32.
		m_iCurrentSmallStep = 0;
		m_checkTimer = float.MaxValue;

		// Must come after the resets above, because OnHudInit passes m_iCurrentSmallStep on to
		// StartWithSetp.
		OnHudInit();
	}



	public void OnHudInit()
	{
		HLog.Log("Start TutorialPlayer!" + m_iCurrentStep);

		// Passes the manager's TutorialStep rather than m_iCurrentStep; Start has just made the
		// two equal.
		StartWithSetp(uiNewTutorialPracticeMgr.Instance.TutorialStep, m_iCurrentSmallStep);
	}

	public override void Update( float fDelta )
	{
		// While CanPlay is false, no check runs and m_fSmallStepCurrntTime does not grow, so timed
		// waits pause along with the game.
		if (!GameController.Instance.CanPlay)
			return;
		UpdateWithSetp(m_iCurrentStep, m_iCurrentSmallStep);
	}

    private bool m_isCanShowGameEnd = false;
    /// <summary>
    /// Set to true only by startStep_5 small step 1; otherwise it is only exposed for other code to
    /// read.
    /// </summary>
    public bool CanShowGameEnd
    {
        get { return m_isCanShowGameEnd; }
        set { m_isCanShowGameEnd = value; }
    }

    /// <summary>
    /// Setup for the non-training step 1 sequence, small steps 0..44. Small steps in the ranges
    /// 4–7, 9–12, 22–26, 33–35 and 37–38 are plain UI pages: the manager shows the page, and the
    /// step advances when the manager invokes TutorialUICallback. Every other small step goes
    /// through the switch, which prepares the scene and often arms m_isNeedCheckDoSomething so that
    /// updateSetp_100 can detect completion.
    /// </summary>
    private void startStep_100(int iSetp,int iSmallStep)
    {
        // && binds tighter than ||, so each pair forms its own inclusive range. For example, 24
        // matches 22–26, while 27 falls through to the switch.
        if (iSmallStep >= 4 && iSmallStep <= 7 || iSmallStep >= 9 && iSmallStep <= 12 || iSmallStep >= 22 && iSmallStep <= 26 ||
		    iSmallStep >= 33 && iSmallStep <= 35 || iSmallStep >= 37 && iSmallStep <= 38)
		{
			uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
			uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
		}
        else
        {

            switch (iSmallStep)
            {
                // Opening scene: MapOpentimer set to float.MaxValue, one configured soldier slot
                // plus two skills, HQ money, and the camera locked and scroll-locked on the own
                // HQ. The blood display is switched on only if it was off, because BloodSwitch
                // toggles.
                case 0:
                    {
                        GameController.Instance.MapOpentimer = float.MaxValue;
                        HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);

                        ConfigPlayerSoldiers(new int[] { 5104, 0, 0, 0,0 }, new int[] { 100101, 100201 }, false);
                        my_hq.CtrlHQMoney(500, 10.0f, 0);

                        CameraController cameraController = Camera.mainCamera.gameObject.GetComponent<CameraController>();
                        cameraController.Locked = true;
                        cameraController.ScrollLocked = true;
                        cameraController.ForceMoveSetPosition(my_hq.gameObject.transform.position.x);

                        if (uiHud.Instance.m_isShowBlood == false)
                        {
                            GameController.Instance.BloodSwitch();
                        }
                        HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);
                        // Cuts the enemy HQ to a third of its health and makes that its new
                        // maximum, e.g. 900 becomes 300 for both Hp and OriHp. The order matters,
                        // because OriHp is copied from the already reduced Hp.
                        enemy_hq.Hp = enemy_hq.Hp / 3;
                        enemy_hq.OriHp = enemy_hq.Hp;

                        HLog.Log("Hello uiNewTutorialPracticeMgr.Instance.SetCurrentStep");
                        HiccupPlayer enemy_hiccup = GameController.Instance.getPlayerBySeat(0);
                        // The seat 0 player gets InGameMorale 150 before the first page is shown.
                        enemy_hiccup.InGameMorale = 150;
                        uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                        uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
                        break;
                    }
                case 1:
                case 2:
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
                    break;
                // Pans the camera to the enemy HQ and arms the check. updateSetp_100 case 3 shows
                // this small step's page only after the pan has finished.
                case 3:
                    {
                        HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);
                        CameraController cameraController = Camera.mainCamera.gameObject.GetComponent<CameraController>();
                        cameraController.ForceMoveSetPosition(enemy_hq.gameObject.transform.position.x);
                        uiNewTutorialPracticeMgr.Instance.ScreenHide(false);
                        m_isNeedCheckDoSomething = true;
                        break;
                    }
                // Unlocks the camera. The page is shown without a callback, so this small step
                // ends only when updateSetp_100 case 8 sees the own HQ in view.
                case 8:
                    {
                        CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
                        ca.Locked = false;

                        uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                        m_isNeedCheckDoSomething = true;
                        break;
                    }
                // No callback here either: updateSetp_100 case 13 advances one second after the
                // first own soldier appears.
                case 13:
                    {
                        uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                        m_isNeedCheckDoSomething = true;
                        break;
                    }
                case 14:
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
                    break;
                case 15:
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
                    break;
                case 16:
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
                    break;
                case 17:
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
                    break;
                // Lets every own soldier act again. The camera follows each soldier in turn and
                // ends on the last non-null one in Soldiers.
                case 18:
                    {
                    uiNewTutorialPracticeMgr.Instance.ScreenHide(false);

					HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
                    CameraController cameraController = Camera.mainCamera.gameObject.GetComponent<CameraController>();
                    foreach (SoldierController sol in my_hq.Soldiers)
                    {
						if(sol==null)
						{
							continue;
						}
                        cameraController.FollowTarget = sol.gameObject;
                        if (sol != null)
                        {
							HLog.Log("start 18 sol.LockUpdate = false time:" + Time.time);
                            sol.LockUpdate = false;
                        }
                    }
                    m_isNeedCheckDoSomething = true;
                    break;
                    }
                case 19:
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);

                    break;
                case 20:
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
                    break;
                // Spawns one 5109 enemy at grid point (56, 22) facing +x, releases the own
                // soldiers and arms the check. updateSetp_100 case 21 advances once the enemy HQ's
                // Soldiers list is empty.
                case 21:
                    {
                        //发动技能. 

                        HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);
                        enemy_hq.CreateSoldierSpesic(5109, 0, new Point(56, 22), 0f, new Vector3(1, 0, 0));

                        CameraController cameraController = Camera.mainCamera.gameObject.GetComponent<CameraController>();

						HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
						foreach (SoldierController sol in my_hq.Soldiers)
                        {
							if(sol==null)
							{
								continue;
							}
							
                            cameraController.FollowTarget = sol.gameObject;
                            if (sol != null)
                            {
								HLog.Log("start 21 sol.LockUpdate = false time:" + Time.time);
                                sol.LockUpdate = false;
                            }
                        }

                        uiNewTutorialPracticeMgr.Instance.ScreenHide(false);
                        m_isNeedCheckDoSomething = true;
                        break;
                    }
                // Restricts skill targeting to a rectangle anchored at grid crossing (66, 24),
                // using the world x and z as the Rect's x and y, sized 6 by 4 cells. With a
                // cellWidth of 2, that is 12 by 8 world units.
                case 27:
                    Vector3 pos_1 = GirdManager.Mgr.GetCrossLinePos(66, 24);
                    GirdManager.Mgr.LockSkillRange(true, new Rect(pos_1.x, pos_1.z, GirdManager.Mgr.cellWidth * 6, GirdManager.Mgr.cellWidth * 4));
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    m_isNeedCheckDoSomething = true;
                    break;
                // Registers both the UI callback and the check, so either the manager's callback
                // or a cast seen by updateSetp_100 case 28 can end this small step.
                case 28:
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
                    m_isNeedCheckDoSomething = true;
                    break;
                case 29:
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
                    break;
                // Moves the targeting rectangle to crossing (100, 22) and places three frozen 5103
                // enemies at x 35. The camera ends on the last of the enemy soldiers.
                case 30:
                    {
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
                    Vector3 pos_2 = GirdManager.Mgr.GetCrossLinePos(100, 22);
                    GirdManager.Mgr.LockSkillRange(true, new Rect(pos_2.x, pos_2.z, GirdManager.Mgr.cellWidth * 6, GirdManager.Mgr.cellWidth * 4));

                    CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
                    HeadquarterController enemy_hq2 = GameController.Instance.GetHeaderquarter(1, 1);
                    enemy_hq2.CreateSoldierSpesic(5103, 0, new Point(35, 16), 0f, new Vector3(1, 0, 0));
                    enemy_hq2.CreateSoldierSpesic(5103, 0, new Point(35, 20), 0f, new Vector3(1, 0, 0));
                    enemy_hq2.CreateSoldierSpesic(5103, 0, new Point(35, 24), 0f, new Vector3(1, 0, 0));
                    foreach (SoldierController sol in enemy_hq2.Soldiers)
                    {
						if(sol==null)
						{
							continue;
						}
						
                        ca.FollowTarget = sol.gameObject;
                        if (sol != null)
                        {
                            sol.LockUpdate = true;
                        }
                    }
                    m_isNeedCheckDoSomething = true;
                    break;
                    }
                // Same rectangle size, now anchored at crossing (35, 22) over the enemies placed
                // in case 30. updateSetp_100 case 31 advances as soon as a skill is picked.
                case 31:
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
                    Vector3 pos_3 = GirdManager.Mgr.GetCrossLinePos(35, 22);
                    GirdManager.Mgr.LockSkillRange(true, new Rect(pos_3.x, pos_3.z, GirdManager.Mgr.cellWidth * 6, GirdManager.Mgr.cellWidth * 4));
                    m_isNeedCheckDoSomething = true;
                    break;
                // Arms the check for a cast; updateSetp_100 case 32 handles both the delay and the
                // end condition.
                case 32:
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
                    m_isNeedCheckDoSomething = true;
                    break;
                // Page without a callback; updateSetp_100 case 36 advances once a second own
                // soldier exists.
                case 36:
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    m_isNeedCheckDoSomething = true;
                    break;
                // Page without a callback; updateSetp_100 case 39 advances once an
                // InGameGrowUpList slot is filled.
                case 39:
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    m_isNeedCheckDoSomething = true;
                    break;
                case 40:
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
                    break;
                case 41:
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
                    break;
                // Releases both sides and the camera for a free fight. The camera follows
                // Soldiers[0] of the own HQ, so Soldiers needs at least one entry at this point.
                case 42:
                    uiNewTutorialPracticeMgr.Instance.ScreenHide(false);

                    CameraController cac = Camera.mainCamera.gameObject.GetComponent<CameraController>();

					HeadquarterController my_hq1 = GameController.Instance.GetHeaderquarter(0, 0);
					foreach (SoldierController sol in my_hq1.Soldiers)
                    {
						if(sol==null)
						{
							continue;
						}
                        if (sol != null)
                        {
                            sol.LockUpdate = false;
                        }
                    }
                    cac.FollowTarget = my_hq1.Soldiers[0].gameObject;
                    HeadquarterController enemy_hq1 = GameController.Instance.GetHeaderquarter(1, 1);
					
					foreach (SoldierController sol in enemy_hq1.Soldiers)
                    {
						if(sol==null)
						{
							continue;
						}
                        if (sol != null)
                        {
                            sol.LockUpdate = false;
                        }
                    }
                    cac.Locked = false;
                    m_isNeedCheckDoSomething = true;
                    break;
                // Last pages of the sequence. Leaving small step 44 brings the index to 45, equal
                // to SmallStepCount[1], so MoveOnSmallStep calls OnTutorialEnd.
                case 43:
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
                    break;
                case 44:
                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                    uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
                    break;
            }
        }
    }

    private void startStep_101(int iSetp, int iSmallStep)
	{
		switch (iSmallStep) 
		{
			case 0:
				break;
			default:
				break;
		}
	}
	// -------------------- tutorial step 0 -------启动人物自动战斗,传球---------另外在紫色角色变灰后点紫色角色
	private void startStep_0(int iSetp, int iSmallStep)
	{
		// Step 0, small steps 0..4. Pages 0–2 advance by callback, 3 waits for a camera pan, and 4
		// spawns an enemy and waits five seconds in updateSetp_0.
		switch (iSmallStep)
		{
			case 0:
				{
                    GameController.Instance.MapOpentimer = float.MaxValue;
					HeadquarterController hq = GameController.Instance.GetHeaderquarter(0, 0);
                    
                    ConfigPlayerSoldiers(new int[] { 5011, 0, 0, 0,0 }, new int[] { 0, 0 }, false);
					hq.CtrlHQMoney( 1000 , 10.0f , 0 );

					CameraController cameraController = Camera.mainCamera.gameObject.GetComponent<CameraController>();
					cameraController.Locked = true;
					cameraController.forcePosition(hq.gameObject.transform.position.x);

					hq.CtrlHQMoney( 1000 , 10.0f , 0 );

					// BloodSwitch toggles, so it is called only when the blood display is
					// currently off; the same guard appears in every opening case.
					if( uiHud.Instance.m_isShowBlood == false )
					{
						GameController.Instance.BloodSwitch();
					}
					HLog.Log("Hello uiNewTutorialPracticeMgr.Instance.SetCurrentStep");
					uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
					uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
					break;
				}
			case 1:
			case 2:
				uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
				uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
				break;
			case 3:
				{
					// The page for this small step is shown by updateSetp_0 case 3 once the camera
					// has reached the enemy HQ.
					uiNewTutorialPracticeMgr.Instance.ScreenHide(false);

					HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);
					CameraController cameraController = Camera.mainCamera.gameObject.GetComponent<CameraController>();
					cameraController.ForceMoveSetPosition(enemy_hq.gameObject.transform.position.x);
					m_isNeedCheckDoSomething = true;
					break;
				}
			case 4:
				{
					uiNewTutorialPracticeMgr.Instance.ScreenHide(false);

					HeadquarterController enemy_hiccup = GameController.Instance.GetHeaderquarter(1, 1);
					CameraController cameraController = Camera.mainCamera.gameObject.GetComponent<CameraController>();
					//发动技能.传球. 
					enemy_hiccup.CreateSoldier(5012, true, true); //source don't have this skill and so on. add a open and close flag.
					// The enemy Soldiers list must hold at least one entry after CreateSoldier.
					// EndWithSetp(0, 4) later kills these enemies and clears the list.
					cameraController.FollowTarget = enemy_hiccup.Soldiers[0].gameObject;
					m_isNeedCheckDoSomething = true;
					break;
				}
		}
	}
	// -------------------- tutorial step 1 slide outside of battle, 控制一个角色 -------
	private void startStep_1(int iSetp, int iSmallStep)
	{
		// Training step 1, small steps 0..5. A frozen enemy is shown, the player creates a soldier
		// and fights until it is gone, and a second fight runs until no enemy is left alive.
		switch (iSmallStep) 
		{
			case 0:
				{
					GameController.Instance.MapOpentimer = float.MaxValue;
					HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
					
					HeadquarterController hq = GameController.Instance.GetHeaderquarter(1, 1);
					// Spawns a 10003 enemy at (87, 22) and freezes Soldiers[0] of the enemy HQ.
					// The local named myHiccup holds that enemy soldier.
					hq.CreateSoldierSpesic(10003, 50, new Point(87, 22), 0f, new Vector3(1, 0, 0));

					SoldierController myHiccup = hq.Soldiers[0].GetComponent<SoldierController>();
					
					myHiccup.LockUpdate = true;
					
					CameraController cameraController = Camera.mainCamera.gameObject.GetComponent<CameraController>();
					cameraController.Locked = true;
					cameraController.FollowTarget = null;
					cameraController.ForceMoveSetPosition( my_hq.gameObject.transform.position.x );
					
					uiNewTutorialPracticeMgr.Instance.ScreenHide(false);

					ConfigPlayerSoldiers(new int[] { 5011, 5014, 0, 0,0 }, new int[] { 0, 0 }, false);
					
					my_hq.CtrlHQMoney( 1000 , 10.0f , 0 );
					
					if( uiHud.Instance.m_isShowBlood == false )
					{
						GameController.Instance.BloodSwitch();
					}
					HLog.Log("Hello uiNewTutorialPracticeMgr.Instance.SetCurrentStep");
					// The page is shown at once here. updateSetp_1 case 0 shows the same page
					// again, with the callback, after the camera stops moving.
					m_isNeedCheckDoSomething = true;
					uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
					uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
					break;
				}
			case 1:
				uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
				// Null callback: this small step cannot be ended through the UI, only by
				// updateSetp_1 case 1 once an own soldier exists.
				uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(null);
				m_isNeedCheckDoSomething = true;
				break;
			// Unfreezes every soldier on both sides. updateSetp_1 case 2 keeps the enemy side
			// stocked and advances when the own Soldiers list is empty.
			case 2:
				{
					uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
					uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
					HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
					foreach (SoldierController sol in my_hq.Soldiers)
					{
						if(sol==null)
						{
							continue;
						}
						
						if (sol != null)
						{
							sol.LockUpdate = false;
						}
					}
					HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);
					foreach (SoldierController sol in enemy_hq.Soldiers)
					{
						if(sol==null)
						{
							continue;
						}
						
						if (sol != null)
						{
							sol.LockUpdate = false;
						}
					}
					m_isNeedCheckDoSomething = true;
					break;
				}
			case 3:
				uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
				uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);

				// GetHeaderquarter(1, 1) is the enemy HQ, as elsewhere in this class; only its
				// living soldiers are frozen.
				HeadquarterController myHq = GameController.Instance.GetHeaderquarter(1, 1);
				foreach (SoldierController sol in myHq.Soldiers)
				{
					if(sol==null)
					{
						continue;
					}
					
					if (sol != null && sol.IsDie == false)
					{
						sol.LockUpdate = true;
					}
				}
				break;
			// Returns the camera to the own HQ; updateSetp_1 case 4 shows the page once the pan
			// stops.
			case 4:
				{
					uiNewTutorialPracticeMgr.Instance.ScreenHide(false);
					
					HeadquarterController hq = GameController.Instance.GetHeaderquarter(0, 0);
					CameraController cameraController = Camera.mainCamera.gameObject.GetComponent<CameraController>();
					cameraController.Locked = true;
					cameraController.FollowTarget = null;
					cameraController.ForceMoveSetPosition(hq.gameObject.transform.position.x);
					m_isNeedCheckDoSomething = true;
					break;
				}
			// Unfreezes the living enemies. updateSetp_1 case 5 waits 1.5 s, then watches for
			// every enemy being dead.
			case 5:
				{
					uiNewTutorialPracticeMgr.Instance.ScreenHide(false);

					HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);
					foreach (SoldierController sol in enemy_hq.Soldiers)
					{
						if(sol==null)
						{
							continue;
						}
						
						if (sol != null && sol.IsDie == false)
						{
							sol.LockUpdate = false;
						}
					}
					m_isNeedCheckDoSomething = true;
					break;
				}
		}
	}
	// -------------------- tutorial step 2 quick play start  -------------  
	// 快速体验开始 
	private void startStep_2(int iSetp, int iSmallStep)
	{
		// Step 2, small steps 0..7 in both modes. The player aims and casts a skill at a rectangle
		// at (100, 22), then does the same at (35, 22) over six enemies and waits for all of them
		// to die.
		switch (iSmallStep)
		{
			case 0:
				{
					GameController.Instance.MapOpentimer = float.MaxValue;
					if( uiHud.Instance.m_isShowBlood == false )
					{
						GameController.Instance.BloodSwitch();
					}

					HeadquarterController hq = GameController.Instance.GetHeaderquarter(0, 0);
                    // Five soldier slots, all 5011, plus the two skills listed in step_all_skill.
                    ConfigPlayerSoldiers(new int[] { 5011, 5011, 5011, 5011, 5011 }, new int[] { 100101, 100201 }, false);
                    hq.CtrlHQMoney( 1000 , 1.0f , 0 );

                    // Places five frozen 5011 soldiers for the own HQ, facing -x, at columns 100
                    // and 105.
                    hq.CreateSoldierSpesic(5011, 90, new Point(105, 18), 0f, new Vector3(-1, 0, 0));
                    hq.CreateSoldierSpesic(5011, 90, new Point(105, 22), 0f, new Vector3(-1, 0, 0));
                    hq.CreateSoldierSpesic(5011, 90, new Point(100, 16), 0f, new Vector3(-1, 0, 0));
                    hq.CreateSoldierSpesic(5011, 90, new Point(100, 20), 0f, new Vector3(-1, 0, 0));
                    hq.CreateSoldierSpesic(5011, 90, new Point(100, 24), 0f, new Vector3(-1, 0, 0));


                    // Ends holding the position of the last non-null soldier. If none exist, it
                    // stays Vector3.zero and the camera moves to x 0.
                    Vector3 loocPos = Vector3.zero;
                    foreach (SoldierController sol in hq.Soldiers)
                    {
						if(sol==null)
						{
							continue;
						}
                        
						if (sol != null)
                        {
                            sol.LockUpdate = true;
                            loocPos = sol.myTransform.position;
                        }
                    }
					
					CameraController cameraController = Camera.mainCamera.gameObject.GetComponent<CameraController>();
					cameraController.Locked = true;
					cameraController.ForceMoveSetPosition(loocPos.x);

                    m_isNeedCheckDoSomething = true;
                    break;
				}
			case 1:
                {
					uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
					uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);

                    Vector3 pos_2 = GirdManager.Mgr.GetCrossLinePos(100, 22);
                    GirdManager.Mgr.LockSkillRange(true, new Rect(pos_2.x, pos_2.z, GirdManager.Mgr.cellWidth * 6, GirdManager.Mgr.cellWidth * 4));

                    m_isNeedCheckDoSomething = true;
					break;
				}
			case 2:
				uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
				uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
                    m_isNeedCheckDoSomething = true;
				break;
			case 3:
				uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
				uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
				break;
			case 4:
				{
					HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);
					//setp.3-4. 开启快速训练敌人放箭(确定放箭地点) 
					enemy_hq.CreateSoldierSpesic(5013, 50, new Point(35, 16), 0f, new Vector3(1, 0, 0));
					enemy_hq.CreateSoldierSpesic(5013, 50, new Point(35, 20), 0f, new Vector3(1, 0, 0));
					enemy_hq.CreateSoldierSpesic(5013, 50, new Point(35, 24), 0f, new Vector3(1, 0, 0));
					enemy_hq.CreateSoldierSpesic(5013, 50, new Point(39, 16), 0f, new Vector3(1, 0, 0));
					enemy_hq.CreateSoldierSpesic(5013, 50, new Point(39, 20), 0f, new Vector3(1, 0, 0));
					enemy_hq.CreateSoldierSpesic(5013, 50, new Point(39, 24), 0f, new Vector3(1, 0, 0)); 

					foreach (SoldierController sol in enemy_hq.Soldiers)
					{
						if(sol==null)
						{
							continue;
						}
						
						if (sol != null)
						{
							sol.LockUpdate = true;
						}
					}

					CameraController cameraController = Camera.mainCamera.gameObject.GetComponent<CameraController>();
					cameraController.Locked = true;
					// Soldiers[4] is the fifth entry, so the enemy list needs at least five
					// soldiers at this point.
					cameraController.ForceMoveSetPosition(enemy_hq.Soldiers[4].transform.position.x);
					m_isNeedCheckDoSomething = true;
					break;
				}
			case 5:
                {
					uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
					uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);

					Vector3 pos_3 = GirdManager.Mgr.GetCrossLinePos(35, 22);
					GirdManager.Mgr.LockSkillRange(true, new Rect(pos_3.x, pos_3.z, GirdManager.Mgr.cellWidth * 6, GirdManager.Mgr.cellWidth * 4));
					
					m_isNeedCheckDoSomething = true;
					break;
				}
			// updateSetp_2 case 6 advances once no enemy is left alive, and releases the
			// right-click lock on the way.
			case 6:
				uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
				uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
				//setp.3-6. 显示敌方死亡记录.
				m_isNeedCheckDoSomething = true;
				break;
			case 7:
				uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
				uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
				break;
		}
	}
	// quick play 3
	private void startStep_3(int iSetp, int iSmallStep)
	{
		// Selects the case from the m_iCurrentSmallStep field; iSmallStep is only passed on to the
		// UI manager. Small steps 0..4: a frozen squad is shown, 10 s of play follow, the camera
		// pans to the enemy HQ, a page advances at once, and then game over is watched for.
		switch (m_iCurrentSmallStep)
		{
			case 0:     //step: 6
				{
					GameController.Instance.MapOpentimer = float.MaxValue;
					if( uiHud.Instance.m_isShowBlood == false )
					{
						GameController.Instance.BloodSwitch();
					}

					HeadquarterController hq = GameController.Instance.GetHeaderquarter(0, 0);
					hq.CreateSoldierSpesic(5011 ,100 , new Point(105, 18) , 0f , new Vector3(-1 , 0 , 0) );
					hq.CreateSoldierSpesic(5011 ,100 , new Point(105, 22) , 0f , new Vector3(-1 , 0 , 0) );
					hq.CreateSoldierSpesic(5011 ,100 , new Point(110, 16) , 0f , new Vector3(-1 , 0 , 0) );
					hq.CreateSoldierSpesic(5011 ,100 , new Point(110, 20) , 0f , new Vector3(-1 , 0 , 0) );
					hq.CreateSoldierSpesic(5011 ,100 , new Point(110, 24) , 0f , new Vector3(-1 , 0 , 0) );
					
					HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);
                    // Sets enemy HQ health to a quarter of its maximum without changing OriHp,
                    // e.g. OriHp 800 gives Hp 200.
                    enemy_hq.Hp = enemy_hq.OriHp / 4;

                    Vector3 pos = Vector3.zero;
                    foreach (SoldierController sol in hq.Soldiers)
                    {
						if(sol==null)
						{
							continue;
						}
						
						if (sol != null)
                        {
                            sol.LockUpdate = true;
                            pos = sol.myTransform.position;
                        }
                    }
					
					CameraController cameraController = Camera.mainCamera.gameObject.GetComponent<CameraController>();
					cameraController.Locked = true;

					m_isNeedCheckDoSomething = true;
					break;
				}
			// m_isNeedCheckDoSomething is set inside the loop, so it is armed only if Soldiers
			// holds at least one non-null entry.
			case 1:
				{
					uiNewTutorialPracticeMgr.Instance.ScreenHide(false);

					HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
						foreach (SoldierController sol in my_hq.Soldiers)
						{
							if(sol==null)
							{
								continue;
							}
							
							if (sol != null)
							{
								sol.LockUpdate = false;
							}
							
							m_isNeedCheckDoSomething = true;
						}

					break;
				}
			// Unlocks the camera. updateSetp_3 case 2 waits until the enemy HQ is in view.
			case 2:
				uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
				uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);

				m_isNeedCheckDoSomething = true;

				CameraController cameraController1 = Camera.mainCamera.gameObject.GetComponent<CameraController>();
				cameraController1.Locked = false;
				break;
			// Shows the page and immediately calls MoveOnSmallStep. That ends small step 3 and
			// starts small step 4 inside this call, before the break runs.
			case 3:
				uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
				uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
				MoveOnSmallStep();
				break;
			// updateSetp_3 case 4 only resets uiHud's game-over flag; it does not advance the
			// step.
			case 4:
				m_isNeedCheckDoSomething = true;
				break;
		}
	}
	
	// quick play 4
	private void startStep_4(int iSetp, int iSmallStep)
	{
		// Step 4 does its work in small steps 0 and 1: a full reset of both sides, then a mirror
		// match in which each own creation spawns a matching enemy.
		switch (m_iCurrentSmallStep)
		{
			case 0:
				{
					// MapOpentimer is set to 0 here, where steps 0 to 3 and the non-training step
					// 1 use float.MaxValue.
					GameController.Instance.MapOpentimer =0;
					HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
					CameraController cameraController = Camera.mainCamera.gameObject.GetComponent<CameraController>();
					cameraController.Locked = true;
					cameraController.forcePosition(my_hq.gameObject.transform.position.x);
					
					if( uiHud.Instance.m_isShowBlood == false )
					{
						GameController.Instance.BloodSwitch();
					}
					my_hq.resetDie();
					my_hq.CtrlHQMoney( 1000 , 10.0f , 0 );
					foreach (SoldierController sol in my_hq.Soldiers)
					{
						if(sol==null)
						{
							continue;
						}
						
						sol.SoldierDieSpesic();
					}
					// The list is cleared after the loop, because clearing a List while foreach
					// walks it throws.
					my_hq.Soldiers.Clear();
					
					HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);
					enemy_hq.resetDie();
					
					enemy_hq.CtrlHQMoney( 1000 , 10.0f , 0 );
					foreach (SoldierController sol in enemy_hq.Soldiers)
					{
						if(sol==null)
						{
							continue;
						}
						sol.SoldierDieSpesic();
					}
					enemy_hq.Soldiers.Clear();
					
					ConfigPlayerSoldiers(new int[] { 10001, 10002, 10003, 0, 0 }, new int[] { 100101, 100201 }, true);
					my_hq.CtrlHQMoney( 100 , 10.0f , 0 );
					
					uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
					uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);    
					break;
				}
			// Both HQs get the same CtrlHQMoney arguments, the own CreateRecord starts empty, and
			// the skill rectangle is released with an empty Rect. Both flags are armed, so
			// updateSetp_4 mirrors creations and also runs its 10 s hint timer.
			case 1:
				{
				CameraController cameraController = Camera.mainCamera.gameObject.GetComponent<CameraController>();
				cameraController.Locked = false;
				HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
				my_hq.CtrlHQMoney( 1000 , 10.0f , 100 );
				my_hq.CreateRecord.Clear();
				GirdManager.Mgr.LockSkillRange(false, new Rect());

				HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);
				enemy_hq.CtrlHQMoney(1000, 10.0f, 100);

				uiNewTutorialPracticeMgr.Instance.ScreenHide( true);
				m_isNeedCheckDoSomething = true;	
				m_isNeedCheckDoSomething_next = true;
				break;
				}
		}
	}
	
	
	private void startStep_5( int iSetp , int iSmallStep )
	{
		// Only small steps 0 and 1 do anything. UpdateWithSetp has no work for step 5, so nothing
		// checks conditions here.
		switch (m_iCurrentSmallStep)
		{
		case 0:
			{
				if( uiHud.Instance.m_isShowBlood == false )
				{
					GameController.Instance.BloodSwitch();
				}
				break;
			}
		case 1:
			{
				{
					CanShowGameEnd = true;
					uiHud.Instance.bGameOver = true;
					// After marking the game over on uiHud, shows the page for iSmallStep - 1, so
					// small step 1 displays page 0 again.
					uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep-1);
					uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
				}
				break;
			}

		}
	}
	private void startStep_11(int iSetp, int iSmallStep)
	{
		// Step 11, small steps 0..3. Three soldier slots are configured, the first creation is
		// waited for, and then an InGameGrowUpList entry is waited for.
		switch (m_iCurrentSmallStep)
		{
			
			case 0:
				{
					GameController.Instance.MapOpentimer = 0;
					HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
					CameraController cameraController = Camera.mainCamera.gameObject.GetComponent<CameraController>();
					cameraController.Locked = true;
					cameraController.forcePosition(my_hq.gameObject.transform.position.x);

					my_hq.CtrlHQMoney(1000, 10.0f, 0);

					ConfigPlayerSoldiers(new int[] { 10001, 10002, 10003, 0, 0 }, new int[] { 100101, 100201 }, true);

					if (uiHud.Instance.m_isShowBlood == false)
					{
						GameController.Instance.BloodSwitch();
					}
					HiccupPlayer my_hiccup = GameController.Instance.getPlayerBySeat(0);
					// Morale is set ten below the second entry of m_InGameGrowUpiMorale, e.g. 100
					// gives 90.
					my_hiccup.InGameMorale = InGameGrowUpSlotDefine.m_InGameGrowUpiMorale[1] - 10;

					uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
					uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
					break;
				}
			case 1:
				{
					uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
					
					m_isNeedCheckDoSomething = true;
					break;
				}
			case 2:
				{
					// Freezes every own soldier before the page is shown; updateSetp_11 case 2
					// advances once a growth slot is filled.
					HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
					foreach (SoldierController sol in my_hq.Soldiers)
					{
						if(sol==null)
						{
							continue;
						}
						
						if (sol != null)
						{
							sol.LockUpdate = true;
						}
					}

					uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
					m_isNeedCheckDoSomething = true;
					break;
				}
			case 3:
				{
					uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
					uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
					break;
				}
		}
	}
	/// <summary>
	/// Entry point for a small step. It restarts the timing fields, then dispatches on the major
	/// step. Step 1 chooses startStep_1 or startStep_100 from bIsDoingTraining at each call; steps
	/// not listed, such as 6 to 10, do nothing.
	/// </summary>
	public void StartWithSetp(int iSetp, int iSmallStep)
	{
		m_fSmallStepStartTime	= Time.fixedTime;
		// Zeroing the counter here makes each small step's timed waits measure from that small
		// step's own start.
		m_fSmallStepCurrntTime	= 0;
		HLog.Log("StartWithSetp: [" + iSetp + " ][ " + iSmallStep + "]");
		switch (iSetp)
		{
			case 0:
				startStep_0(iSetp, iSmallStep);
				break;
			case 1:
				if( uiNewTutorialPracticeMgr.Instance.bIsDoingTraining )
				{
					startStep_1(iSetp, iSmallStep);
				}
				else
				{
                    startStep_100(iSetp, iSmallStep);						
				}
				break;
			case 2: //"step.3外围角色训练"
				startStep_2(iSetp, iSmallStep);
				break;
			case 3: //"step.4 简单体验"
				startStep_3(iSetp, iSmallStep);
				break;
			case 4: //"step.5 助威"
				startStep_4(iSetp, iSmallStep);
				break;
			case 5:
				startStep_5(iSetp, iSmallStep);	//另外单独处理
				break;
			case 11://"step.1 简单体验"
				startStep_11(iSetp, iSmallStep);
				break;
		}
	}

    /// <summary>
    /// Per-frame checks for the non-training step 1 sequence. Each armed case tests its condition
    /// and then either shows the page or calls MoveOnSmallStep. Small steps not listed, including
    /// the plain UI pages, need no checking.
    /// </summary>
    private void updateSetp_100(int iSetp, int iSmallStep)
    {
        switch (iSmallStep)
        {
            case 0:
                {
                    break;
                }
            case 1:
                {
                    break;
                }
            case 2:
                {
                    break;
                }
            case 3:
                {
                    if (m_isNeedCheckDoSomething)
                    {
                        CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
                        // Waits for !IsNeedMove, then shows the page. Clearing the flag stops the
                        // page from being set again on later frames.
                        if (!ca.IsNeedMove)
                        {
                            m_isNeedCheckDoSomething = false;
                            uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
                            uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
                        }
                    }
                    break;
                }
            case 8:
                {
                    if (m_isNeedCheckDoSomething)
                    {
                        HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
                        CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
                        // Once the own HQ is in view, the camera is locked and snapped back to the
                        // HQ before moving on.
                        if (ca.IsInView(my_hq.gameObject))
                        {
                            m_isNeedCheckDoSomething = false;
                            ca.Locked = true;
                           ca.ForceMoveSetPosition(my_hq.gameObject.transform.position.x);
                            MoveOnSmallStep();
                        }

                    }
                    break;
                }
            case 13:
                {

                    if (m_isNeedCheckDoSomething)
                    {
                        CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
                        HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
                        // m_checkTimer above 1000000 means unarmed (float.MaxValue), so the stamp
                        // is taken only on the first frame that finds a soldier. Example: the
                        // first soldier is seen at Time.time 12.3; on a frame at 13.35, the
                        // difference 1.05 passes the test and the soldiers are frozen.
                        if (my_hq.Soldiers.Count > 0 && m_checkTimer > 1000000)
						{
							m_checkTimer = Time.time;
						}
						
						if( Time.time - m_checkTimer > 1.0f)
						{
							// Reset to the sentinel before moving on, so small step 32 starts with
							// the timer unarmed.
							m_checkTimer = float.MaxValue;
							foreach (SoldierController sol in my_hq.Soldiers)
                        	{
								if(sol==null)
								{
									continue;
								}
								
                            	ca.FollowTarget = sol.gameObject;
                            	if (sol != null)
                            	{
                                	sol.LockUpdate = true;
                            	}
                        	}
							// The flag is cleared before MoveOnSmallStep because the next small
							// step's start case may arm it again, and clearing it afterwards would
							// undo that.
							m_isNeedCheckDoSomething = false;
                            MoveOnSmallStep();
						}
                    }
                    break;
                }

            case 18:
                {
                    HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
                    break;
                }
            case 19:
                break;
            case 21:
                {
                    if (m_isNeedCheckDoSomething)
                    {
                        HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);
                        HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
                        // Tests Count, not IsDie, so this waits until the list itself has no
                        // entries.
                        if (enemy_hq.Soldiers.Count <= 0)
                        {
                            foreach (SoldierController sol in my_hq.Soldiers)
                            {
								if(sol==null)
								{
									continue;
								}
								
                                if (sol != null)
                                {
                                    HLog.Log("21 LockUpdate= true time:"+Time.time);
                                    sol.LockUpdate = true;
                                }
                            }
                            m_isNeedCheckDoSomething = false;
                            MoveOnSmallStep();
                        }
                    }
                    break;
                }
            case 27:
                // Picking a skill is enough to advance. RightClickLock is turned on for the cast
                // step that follows and turned off again in case 28.
                if (m_isNeedCheckDoSomething && CursorInfo.Instance.PickedSkill != null)
                {
                    HLog.Log("Hello ***************" + CursorInfo.Instance.PickedSkill);
                    m_isNeedCheckDoSomething = false;
                    CursorInfo.Instance.RightClickLock = true;
                    MoveOnSmallStep();
                }
                break;
            case 28:
                // A cast flagged through HasCastJineng ends the step; the flag is reset so a later
                // cast check does not see this one.
                if (m_isNeedCheckDoSomething && HasCastJineng)
                {
                    CursorInfo.Instance.RightClickLock = false;
                    HasCastJineng = false;
                    m_isNeedCheckDoSomething = false;
                    MoveOnSmallStep();
                }
                break;
            case 31:
                if (m_isNeedCheckDoSomething && CursorInfo.Instance.PickedSkill != null)
                {
                    m_isNeedCheckDoSomething = false;
                    CursorInfo.Instance.RightClickLock = true;
                    MoveOnSmallStep();
                }
                break;
            case 32:
                {
                    if (m_isNeedCheckDoSomething)
                    {
                        HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
                        HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);
                        // A cast arms m_checkTimer, and both sides are unfrozen three seconds
                        // later, e.g. a cast at 40.0 releases them on the first frame after 43.0.
                        // The empty-enemy test below runs on every armed frame, independently of
                        // that delay.
                        if (HasCastJineng)
                        {
                            uiNewTutorialPracticeMgr.Instance.ScreenHide(false);
                            CursorInfo.Instance.RightClickLock = false;
                            HasCastJineng = false;
                            m_checkTimer = Time.time;
                        }
						if( Time.time - m_checkTimer > 3.0f)
						{
							m_checkTimer = float.MaxValue;
							CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
							foreach (SoldierController sol in my_hq.Soldiers)
                            {
								if(sol==null)
								{
									continue;
								}
								
                                if (sol != null)
								{
									sol.LockUpdate = false;
								}
                                ca.FollowTarget = sol.gameObject;
							}
							foreach (SoldierController sol in enemy_hq.Soldiers)
                            {
                                if (sol != null)
							    {
                                	sol.LockUpdate = false;
							    }
                            }
						}
                        if (enemy_hq.Soldiers.Count <= 0)
                        {
                            CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
                            foreach (SoldierController sol in my_hq.Soldiers)
                            {
								if(sol==null)
								{
									continue;
								}
								
                                if (sol != null)
                                {
                                    sol.LockUpdate = true;
                                }
                            }
                            
                            m_isNeedCheckDoSomething = false;
                            MoveOnSmallStep();
                        }
                    }
                    break;
                }
            case 36:
                {
					if (m_isNeedCheckDoSomething)
					{
						HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
						// More than one soldier means a second own soldier exists; the camera
						// follows Soldiers[1], that second entry.
						if (my_hq.Soldiers.Count > 1)
						{
							CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
							foreach (SoldierController sol in my_hq.Soldiers)
							{
								if(sol==null)
								{
									continue;
								}
								if (sol != null)
								{
									sol.LockUpdate = true;
								}
							}
							ca.FollowTarget = my_hq.Soldiers[1].gameObject;
							
							m_isNeedCheckDoSomething = false;
							MoveOnSmallStep();
						}
					}
                   
                    break;
                }
            case 39:
                if (m_isNeedCheckDoSomething)
                {
                    HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
                    bool isAllDieOnce = false;
                    // The loop stops at Length - 2, so the last slot is never examined; e.g. with
                    // Length 4, only indices 0, 1 and 2 are tested. Any non-null entry among them
                    // advances the step.
                    for (int i = 0; i < my_hq.InGameGrowUpList.Length - 1; ++i)
                    {
                        if (my_hq.InGameGrowUpList[i] != null)
                        {
                            isAllDieOnce = true;
                        }
                    }

                    if (isAllDieOnce)
                    {
                        m_isNeedCheckDoSomething = false;
                        HLog.Log("case 2: uiNewTutorialPracticeMgr.Instance.ScreenHide(true)");
                        uiNewTutorialPracticeMgr.Instance.ScreenHide(true);
                        MoveOnSmallStep();
                    }
                    
                }
                break;
            case 42:
                {
                    bool isAllDie = false;
                    HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
                    HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);

                    // Runs whether or not the flag is armed: the step ends as soon as either HQ's
                    // Hp is zero or below, and MoveOnSmallStep then starts small step 43.
                    if (my_hq.Hp <= 0 || enemy_hq.Hp <= 0 )
                    {
                        isAllDie = true;
                    }


                    if (isAllDie)
                    {
                        m_isNeedCheckDoSomething = false;
                        MoveOnSmallStep();
                    }

                    break;
                }
        }
    }

	private void updateSetp_101(int iSetp, int iSmallStep)
	{
		switch (iSmallStep) 
		{
			case 0:
				break;
			default:
				break;
		}
	}
	// -------------------- tutorial step 0 -------启动人物自动战斗,传球---------另外在紫色角色变灰后点紫色角色
	private void updateSetp_0(int iSetp, int iSmallStep)
	{
		switch (iSmallStep)
		{
			case 0:
				{
					break;
				}
			case 1:
			case 2:
				break;
			case 3:
				{
					
					if (m_isNeedCheckDoSomething)
					{
						CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
						// Shows page 3 only after the camera pan started in startStep_0 case 3 is
						// no longer pending.
						if (!ca.IsNeedMove)
						{
							uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
							uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
							m_isNeedCheckDoSomething = false;
						}
					}
					break;
				}
			case 4:
				if (m_isNeedCheckDoSomething)
				{
					// Five seconds of accumulated playable time after small step 4 started, e.g.
					// about 250 updates if each adds 0.02. Then the enemies are frozen and the
					// page is shown.
					if( m_fSmallStepCurrntTime > 5.0f )
					{
						m_isNeedCheckDoSomething = false;
						HeadquarterController hq = GameController.Instance.GetHeaderquarter(1, 1);
						foreach (SoldierController sol in hq.Soldiers)
						{
							if(sol==null)
							{
								continue;
							}
							
							if (sol != null)
							{
								sol.LockUpdate = true;
							}
						}
						uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
						uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
					}
				}
				
				break;
		}
	}
	// -------------------- tutorial step 1 slide outside of battle, 控制一个角色 -------
	private void updateSetp_1(int iSetp, int iSmallStep)
	{
		switch (iSmallStep) 
		{
			case 0:
				// Shows page 0 again with the callback once the camera has stopped; the first
				// display in startStep_1 happens before the pan ends.
				if (m_isNeedCheckDoSomething)
				{
					CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
					if (!ca.IsNeedMove)
					{
						uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
						uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
						m_isNeedCheckDoSomething = false;
					}
				}
				break;
			case 1:
                {
 					if (m_isNeedCheckDoSomething)
 					{
 						CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
 						HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
 						// The first own soldier ends this small step: all own soldiers are frozen
 						// and the camera follows the last non-null one.
 						if (my_hq.Soldiers.Count > 0)
 						{
 							foreach (SoldierController sol in my_hq.Soldiers)
 							{
								if(sol==null)
								{
									continue;
								}
								
								ca.FollowTarget = sol.gameObject;
 								if (sol != null)
 								{
 									sol.LockUpdate = true;
 								}
 							}
                            m_isNeedCheckDoSomething = false;
 							MoveOnSmallStep();
 						}
 					}
 					break;
                }
			case 2:
				if (m_isNeedCheckDoSomething)
				{
					HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);
					// IsAllDie starts as true, so an empty enemy list also counts as all dead and
					// triggers two new 5013 enemies. The check repeats on every armed frame,
					// refilling the enemy side whenever it has no living soldier.
					bool IsAllDie = true;
					foreach (SoldierController sol in enemy_hq.Soldiers)
					{
						if(sol==null)
						{
							continue;
						}
						
						if (sol != null && sol.IsDie == false)
						{
							IsAllDie = false;
							break;
						}
					}
					if (IsAllDie)
					{
						enemy_hq.CreateSoldier(5013, true, true);
						enemy_hq.CreateSoldier(5013, true, true);
					}
					HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
					// Tests Count == 0, so the own soldier has to be gone from the list, not just
					// marked dead, for the step to end.
					if (my_hq.Soldiers.Count == 0)
					{
						CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
						ca.FollowTarget = null;
						m_isNeedCheckDoSomething = false;
						MoveOnSmallStep();
					}
				}
				break;
			case 3:
				break;
			case 4:
				if (m_isNeedCheckDoSomething)
				{
					CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
					if (!ca.IsNeedMove)
					{
						uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
						uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
						m_isNeedCheckDoSomething = false;
					}
				}
				break;
			case 5:
				if (m_isNeedCheckDoSomething)
				{
					// Phase one: after 1.5 s, the camera follows the own Soldiers[0] and phase two
					// is armed. Phase two then runs from the same frame on.
					if( m_fSmallStepCurrntTime > 1.5f)
					{
					HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
					CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
					ca.FollowTarget = my_hq.Soldiers[0].gameObject;
					m_isNeedCheckDoSomething_next	= true;
					m_isNeedCheckDoSomething = false;

					}
				}
				
				// Phase two: when no living enemy remains, the own survivors are frozen and the
				// final page is shown. EndWithSetp(1, 5) later kills the own soldiers.
				if( m_isNeedCheckDoSomething_next)
				{
					HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);
					bool IsAllDie = true;
					foreach (SoldierController sol in enemy_hq.Soldiers)
					{
						if(sol==null)
						{
							continue;
						}
						
						if (sol != null && sol.IsDie == false)
						{
							IsAllDie = false;
							break;
						}
					}
					if ( IsAllDie )
					{
						HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
						foreach (SoldierController sol in my_hq.Soldiers)
						{
							if(sol==null)
							{
								continue;
							}
							
							if (sol != null && sol.IsDie == false)
							{
								sol.LockUpdate = true;
							}
						}
						m_isNeedCheckDoSomething_next = false;
						
						CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
						ca.FollowTarget = null;
						uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
						uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
					}
				}
				break;
		}
	}
	// -------------------- tutorial step 2 quick play start-------------
	private void updateSetp_2(int iSetp, int iSmallStep)//quick play 1
	{
		switch (iSmallStep)
		{
			case 0:
				if (m_isNeedCheckDoSomething)
				{
					CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
					if (!ca.IsNeedMove)
					{
						uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
						uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
						m_isNeedCheckDoSomething = false;
					}
				}
				break;
			case 1:
				// Same skill-pick check as updateSetp_100 case 27, for the rectangle at (100, 22).
				if (m_isNeedCheckDoSomething && CursorInfo.Instance.PickedSkill != null)
				{
					m_isNeedCheckDoSomething = false;
					CursorInfo.Instance.RightClickLock = true;
					MoveOnSmallStep();
				}
				break ;
			case 2:
				if (m_isNeedCheckDoSomething && HasCastJineng)
				{
					CursorInfo.Instance.RightClickLock = false;
					HasCastJineng = false;
					m_isNeedCheckDoSomething = false;
					MoveOnSmallStep();
				}
				break;
			case 3://setp.3-3. 区域摆放
				break;
			case 4:
				if (m_isNeedCheckDoSomething)
				{
					CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
					if (!ca.IsNeedMove)
					{
						uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
						uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
						m_isNeedCheckDoSomething = false;
					}
				}
				break;
			case 5: //step: "抛物线": 3-4. 开启快速训练敌人放箭(确定放箭地点)
				if (m_isNeedCheckDoSomething && CursorInfo.Instance.PickedSkill != null)
				{
					HLog.Log("Hello ***************" + CursorInfo.Instance.PickedSkill);
					m_isNeedCheckDoSomething = false;
					CursorInfo.Instance.RightClickLock = true;
					MoveOnSmallStep();
				}
				break;
			case 6:
				if( m_isNeedCheckDoSomething)
				{
					HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);
					bool IsAllDie = true;
					// After the null skip, IsDie decides. An empty enemy list counts as all dead,
					// as in the other all-dead loops.
					foreach (SoldierController sol in enemy_hq.Soldiers)
					{
						if(sol==null)
						{
							continue;
						}
						if(sol.IsDie==false)
						{
							IsAllDie = false;
							break;
						}
					}
					
                    
					if( IsAllDie )
					{
						m_isNeedCheckDoSomething = false;
						CursorInfo.Instance.RightClickLock = false;
						MoveOnSmallStep();
					}

				}
				break;
		}
	}
	
	// quick play 3
	private void updateSetp_3(int iSetp, int iSmallStep)
	{
		switch (m_iCurrentSmallStep)
		{
			case 0:     //step: 6
				if( m_isNeedCheckDoSomething )
				{
					CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
					if (!ca.IsNeedMove)
					{
						uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
						uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
						m_isNeedCheckDoSomething = false;
					}
				}
				break;
			case 1:
				if( m_isNeedCheckDoSomething )
				{
					// Ten seconds of play after small step 1 started; then the own soldiers are
					// frozen and the page is shown.
					if( m_fSmallStepCurrntTime > 10.0f)
					{
                      
						HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
						foreach (SoldierController sol in my_hq.Soldiers)
						{
							if(sol==null)
							{
								continue;
							}
							
							if (sol != null)
							{
								sol.LockUpdate = true;
							}
						}
						
						uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep);
						uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
						m_isNeedCheckDoSomething = false;
					}
				}
				break;
			case 2:
				if( m_isNeedCheckDoSomething)
				{
					HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);
					CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
					// Fires when the enemy HQ is in view: releases the own soldiers, turns off
					// ScreenHide and moves on.
					if (ca.IsInView(enemy_hq.gameObject))
					{
						m_isNeedCheckDoSomething = false;
						HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
						foreach (SoldierController sol in my_hq.Soldiers)
						{
							if(sol==null)
							{
								continue;
							}
							
							if (sol != null)
							{
								sol.LockUpdate = false;
							}
						}
						
						uiNewTutorialPracticeMgr.Instance.ScreenHide(false);
						
						MoveOnSmallStep();
					}
				}
				
				break;
			case 3:
				break;
			case 4:
				{
					// Reads m_bGameOver but writes through bGameOver. It clears both the local
					// flag and the game-over flag without advancing the step.
					if (m_isNeedCheckDoSomething && uiHud.Instance.m_bGameOver )
					{
						m_isNeedCheckDoSomething = false;
						uiHud.Instance.bGameOver = false;
					}
					break;
				}
		}
	}
	
	// quick play 4
	private void updateSetp_4(int iSetp, int iSmallStep)
	{
		switch (m_iCurrentSmallStep)
		{
			case 0:
				break;
			case 1:
				if (m_isNeedCheckDoSomething)
				{
					bool isGameEnd = false;
					
					HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
					HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);
					
					
					// Mirrors at most one own creation per frame. The oldest CreateRecord entry
					// picks the enemy soldier id: 10001 gives 5015, 10002 gives 5013, 10003 gives
					// 5012, and anything else gives 5015.
					if (my_hq.CreateRecord.Count > 0)
					{
						int nid = 5015;
						int nCreared = my_hq.CreateRecord[0];
						switch (nCreared)
						{
							case 10001:
								nid = 5015;
								break;
							case 10002:
								nid = 5013;
								break;
							case 10003:
								nid = 5012;
								break;
							default:
								nid = 5015;
								break;
						}
						
						// && short-circuits, so CreateSoldier is not called at all when the enemy
						// already has 12 or more soldiers. The record entry is removed only when
						// creation returns true, so a refused entry is retried next frame; e.g.
						// with 11 enemies creation is tried, with 12 the entry waits.
						if( enemy_hq.Soldiers.Count<12 && enemy_hq.CreateSoldier(nid, true, true))
						{
							my_hq.CreateRecord.RemoveAt(0);

							m_isNeedCheckDoSomething_next = false;
							uiNewTutorialPracticeMgr.Instance.ScreenHide( true );
						
						}
					}
					
					// Either HQ at zero Hp ends the match. The page for iSmallStep + 1 is shown
					// with the callback while m_iCurrentSmallStep stays at 1, and the 10 s hint is
					// cancelled.
					if (my_hq.Hp <=  0 || enemy_hq.Hp <= 0)
					{
						isGameEnd = true;//define you win or lose
						m_isNeedCheckDoSomething_next = false;
					}
					
					if (isGameEnd)
					{
						m_isNeedCheckDoSomething = false;
	                    uiNewTutorialPracticeMgr.Instance.SetCurrentStep(iSetp, iSmallStep + 1);
	                    uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(TutorialUICallback);
					}
				}
				// Hint timer: if 10 s pass with no mirrored creation and no game end, the current
				// page is shown again and SkipMouseEvent is called, only once.
				if(m_isNeedCheckDoSomething_next )
				{
					if( m_fSmallStepCurrntTime > 10.0f)
					{
						uiNewTutorialPracticeMgr.Instance.SetCurrentStep( iSetp, iSmallStep );
						uiNewTutorialPracticeMgr.Instance.SkipMouseEvent();
						m_isNeedCheckDoSomething_next = false;
					}
				}
                break;

		}
	}
	private void updateSetp_11(int iSetp, int iSmallStep)
	{
		switch (m_iCurrentSmallStep)
		{
			case 0:
				break;
			case 1:
				{
					if (m_isNeedCheckDoSomething)
					{
						HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
						// The first own soldier ends this small step and switches ScreenHide on.
						if (my_hq.Soldiers.Count > 0)
						{
								m_isNeedCheckDoSomething = false;
								HLog.Log("case 1: uiNewTutorialPracticeMgr.Instance.ScreenHide(true)");
								uiNewTutorialPracticeMgr.Instance.ScreenHide(true);
								MoveOnSmallStep();
						}
					}
					break;
				}
			case 2:
				{
					if (m_isNeedCheckDoSomething)
					{
						
						HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
						bool isAllDieOnce = false;
                        // Same scan as updateSetp_100 case 39: indices 0 to Length - 2 are tested,
                        // and any non-null entry advances.
                        for (int i = 0; i < my_hq.InGameGrowUpList.Length-1; ++i)
                        {
                            if (my_hq.InGameGrowUpList[i] != null)
                            {
                                isAllDieOnce = true;
                            }
                        }
						
						if (isAllDieOnce)
						{
							m_isNeedCheckDoSomething = false;
							HLog.Log("case 2: uiNewTutorialPracticeMgr.Instance.ScreenHide(true)");
							uiNewTutorialPracticeMgr.Instance.ScreenHide(true);
							MoveOnSmallStep();
						}
						
					}
					break;
				}
		}
	}
	
	
	public void UpdateWithSetp(int iSetp, int iSmallStep)
	{
		// Adds a fixed amount per call rather than a measured frame time, so the counter equals
		// the number of playable updates times GlobalDef.UerFixedDeltaTime.
		m_fSmallStepCurrntTime	+= GlobalDef.UerFixedDeltaTime;
		switch (iSetp)
		{
			case 0:
				updateSetp_0(iSetp, iSmallStep);
				break;
			case 1:  //tutorial setp.2 体验界面
				// The training flag is read every frame here and at every start. It has to stay
				// the same throughout step 1, or the update checks would follow the other
				// sequence.
				if( uiNewTutorialPracticeMgr.Instance.bIsDoingTraining )
				{
					updateSetp_1(iSetp, iSmallStep);
				}
				else
				{
                    updateSetp_100(iSetp, iSmallStep);	
				}
				break;
			case 2:  // 快速体验开始
				updateSetp_2(iSetp, iSmallStep);
				break;
			case 3:
				updateSetp_3(iSetp, iSmallStep);
				break;
			case 4:
				updateSetp_4(iSetp, iSmallStep);
				break;
			case 5:
				break;
			case 11:
				updateSetp_11(iSetp, iSmallStep);
				break;
		}
	}
	/// <summary>
	/// Cleanup for the small step being left, run by MoveOnSmallStep before the index changes. Only
	/// (0, 4), (1, 5) and (2, 5) do anything. It does not check bIsDoingTraining, so (1, 5) also
	/// runs when the non-training sequence leaves its small step 5.
	/// </summary>
	public void EndWithSetp(int iSetp, int iSmallStep)
	{
		switch (iSetp)
		{
			case 0:
				switch (iSmallStep)
				{
					case 0:
						break;
					case 1:
					case 2:
						break;
					case 3:
						break;
					case 4:
                        {
                            CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
                            ca.FollowTarget = null;
                            HeadquarterController enemy_hq = GameController.Instance.GetHeaderquarter(1, 1);
                            foreach (SoldierController sol in enemy_hq.Soldiers)
                            {
								if(sol==null)
								{
									continue;
								}
								
                                sol.SoldierDieSpesic();
                            }
                            // The enemy list is cleared after the kills; for (1, 5) and (2, 5),
                            // the own list is left as it is.
                            enemy_hq.Soldiers.Clear();
						break;
                        }
				}
                break;
			case 1:
				switch (iSmallStep)
				{
					case 0:
						break;
					case 1:
						break;
					case 2:

                        break;
					case 3:
                        break;
					case 4:
                        break;
					case 5:
                        {
                            CameraController ca = Camera.mainCamera.gameObject.GetComponent<CameraController>();
                            ca.FollowTarget = null;
                            HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
                            foreach (SoldierController sol in my_hq.Soldiers)
                            {
								if(sol==null)
								{
									continue;
								}
								
                                sol.SoldierDieSpesic();
                            }
						break;
                        }
				}
				break;
			case 2:
				{
					switch (iSmallStep)
					{
						case 0:
							break;
						case 1:
							break;
						case 2:
							break;
						case 3:
							break;
						case 4:
							break;
						case 5:
							{
								HeadquarterController my_hq = GameController.Instance.GetHeaderquarter(0, 0);
								foreach (SoldierController sol in my_hq.Soldiers)
								{
									if(sol==null)
									{
										continue;
									}
									
									sol.SoldierDieSpesic();
								}
								break;
							}
					}
					break;
				}
		}
		
		// The timing fields are zeroed here and again by StartWithSetp, so a step that ends the
		// tutorial also leaves them at zero.
		m_fSmallStepStartTime	= 0;
		m_fSmallStepCurrntTime	= 0;
	}
	
	/// <summary>
	/// The only place the small step advances; both TutorialUICallback and the update checks go
	/// through it.
	/// </summary>
	public void MoveOnSmallStep()
	{
		EndWithSetp(m_iCurrentStep, m_iCurrentSmallStep);
		
		HLog.Log("MoveOnSmallStep :[" + m_iCurrentStep + "] ++m_iCurrentSmallStep :[" + m_iCurrentSmallStep + "]");
		
		
		if( uiNewTutorialPracticeMgr.Instance.bIsDoingTraining )
		{
			// Pre-increment: the new index is compared with the count. For example, training step
			// 1 (count 6) leaving small step 5 gets 6, which is not below 6, so OnTutorialEnd runs
			// instead of StartWithSetp.
			if ((++m_iCurrentSmallStep) < trainingSmallStepCount[m_iCurrentStep])
			{
				HLog.Log("m_iCurrentStep :[" + m_iCurrentStep + "] ++m_iCurrentSmallStep :[" + m_iCurrentSmallStep + "]");
				StartWithSetp(m_iCurrentStep, m_iCurrentSmallStep);
			}
			else
			{
				OnTutorialEnd();
			}
		}
		else
		{
            // Non-training example: step 1 leaving small step 44 gets 45, which equals
            // SmallStepCount[1], so the tutorial ends.
            if ((++m_iCurrentSmallStep) < SmallStepCount[m_iCurrentStep])
            {
                HLog.Log("m_iCurrentStep :[" + m_iCurrentStep + "] ++m_iCurrentSmallStep :[" + m_iCurrentSmallStep + "]");
                StartWithSetp(m_iCurrentStep, m_iCurrentSmallStep);
            }
            else
            {
                OnTutorialEnd();
            }
		}
	}
	
	/// <summary>
	/// Passed to the manager through SetNextStepCallBack. Whatever the manager passes, each call
	/// advances exactly one small step.
	/// </summary>
	public void TutorialUICallback(params object[] param)
	{
		HLog.Log("Callback from UI!!!");
		
		MoveOnSmallStep();
	}
	
	public void ConfigPlayerSoldiers(int[] npcIds, int[] skillIds, bool isShouCiCD)
	{
		// The as-cast yields null if LocalPlayer is not a HiccupPlayer, and the next line would
		// then throw a NullReferenceException.
		HiccupPlayer player = GameController.Instance.LocalPlayer as HiccupPlayer;

        player.ConfigTutorialPlayerSoldiers(npcIds, skillIds);
	}

    /// <summary>
    /// Loads scene index 1 in both modes and sets single-player mode with matching turned off.
    /// Training ends the game first if it has not already ended; the other path clears end-game
    /// state and points the manager at step 2, small step 0.
    /// </summary>
    public void OnTutorialEnd()
	{
        HLog.Log("[devuser log]: call OnTutorialEnd");

		if( uiNewTutorialPracticeMgr.Instance.bIsDoingTraining )
		{
			// Guarded so GameEnd(true) is not called when GameState is already eGS_End.
			if( GameController.Instance.GameState != GameState.eGS_End )
			{
			GameController.Instance.GameEnd(true);
			}
			Application.LoadLevel(1);
			GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;
			GameController.Instance.MatchInfo.m_bMatchingGame = false;
		}
		else
		{
            HLog.Log("[devuser log]: call tutorial step 1 end");
            GameController.Instance.EndGameStateClear();
            Application.LoadLevel(1);

          
            
            GameController.Instance.CurGameMode = GameMode.eGM_SinglePlayer;
			GameController.Instance.MatchInfo.m_bMatchingGame = false;
			// Stores step 2, small step 0 in the manager and passes null as the callback.
			uiNewTutorialPracticeMgr.Instance.SetCurrentStep(2, 0);
			uiNewTutorialPracticeMgr.Instance.SetNextStepCallBack(null);
		}
	}
}

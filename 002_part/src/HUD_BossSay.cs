/*
 * Plays a boss entrance cutscene in single-player normal or FuBen play. When GameActionMgr raises
 * the boss event, it locks the game camera and both sides' soldiers, slides the top and bottom
 * bars in, and waits in Update until the camera stops moving. It then opens the dialog with a
 * blank label, fills in the boss line after one second, and closes the dialog after three seconds
 * or on a click. DelayEndProcess then unlocks everything and restores the camera one MOVE_TIME
 * later.
 */
using UnityEngine;
using System.Collections;

class HUD_BossSay : MonoBehaviour
{
	public Camera m_HUDCamera;		// UI 摄像机
	public GameObject m_BossSay;
	public GameObject m_up;
	public GameObject m_down;

	public GameObject m_dialog;
	public GameObject m_bossModel;
	public UISprite m_headIcon;
	
	public GameObject m_dialog_juqing;
	public UISprite m_headIcon_juqing;

	/// <summary>
	/// Set when a boss event starts a cutscene and cleared only by setGameActionMgr, so later boss
	/// events are ignored until then.
	/// </summary>
	private bool m_isProcessing = false;
	/// <summary>
	/// Raised by OnPVECreateBoss; Update clears it once the game camera has stopped moving, so the
	/// dialog opens only once.
	/// </summary>
	private bool m_NeedDialogStart = false;
	private bool m_isDialogStart = false;
	/// <summary>
	/// True during the one-second blank-text window; a click inside it shows the full line at once.
	/// </summary>
	private bool m_isShowString = false;
	/// <summary>
	/// Kept when the NPC's boss_info is 0 or less; otherwise replaced by a random text from the
	/// boss template.
	/// </summary>
	private string m_showString = "I'm a Boooooooss!";

	private CameraController m_gameCamera;
	private TotemUILabel	m_lable;
	private NPCAttributeTemplate	m_npc_att;
	
	/// <summary>
	/// Camera x at the start of the cutscene, restored at the end outside JuQing mode.
	/// </summary>
	float m_fStartPost = 0f;
	private HUD_CameraMove m_cameraMove; 
	
	/// <summary>
	/// Set to 1 only by setGameActionMgr; in JuQing mode it makes the ending move the camera to x
	/// -2.
	/// </summary>
	float pos = 0;
	/// <summary>
	/// While true in JuQing mode, the story dialog and its head icon are used instead of the normal
	/// ones.
	/// </summary>
	bool isFriendNPCSay = true;
	
	private readonly float MOVE_TIME = 1.0f;
	private readonly float DIALOG_SHOW_STRING_TIME = 1.0f;
	private readonly float DIALOG_TIME = 3.0f;
	
	/// <summary>
	/// The bars travel 100 units: from 533 to 433 (and from -533 to -433) on entry, and back again
	/// in EndDialog.
	/// </summary>
	private readonly Vector3 UP_FROM = new Vector3(0, 533, -11);
	private readonly Vector3 UP_TO = new Vector3(0, 433, -11);
	
	private readonly Vector3 DOWN_FROM = new Vector3(0, -533, -11);
	private readonly Vector3 DOWN_TO = new Vector3(0, -433, -11);
	
	private void Start()
	{
		m_cameraMove = this.transform.FindChild( "CameraMove").GetComponent<HUD_CameraMove>();
		// The handler is attached only in these modes; OnDisable and OnDestroy both detach it.
		if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal||
			GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen)
		{
			if(GameController.Instance.CurGameMode == GameMode.eGM_SinglePlayer)
			{
				GameActionMgr.Instance.OnInGamePVECreateBossHandler +=OnPVECreateBoss;
			}
		}
	}

	/// <summary>
	/// Clears every cutscene flag so the next boss event can play again, and switches to the normal
	/// dialog. This only applies in normal single-player play.
	/// </summary>
	public void setGameActionMgr()
	{
		if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal && GameController.Instance.CurGameMode == GameMode.eGM_SinglePlayer)
		{
			HLog.LogError("==============set value============");
			isFriendNPCSay = false;
			m_isProcessing = false;
			m_NeedDialogStart = false;
			m_isDialogStart = false;
			m_isShowString = false;
			pos = 1 ;
		}		
	}

	/// <summary>
	/// Releases the camera lock so a cutscene that is cut short does not leave the camera frozen.
	/// </summary>
	private void OnDisable()
	{
		GameActionMgr.Instance.OnInGamePVECreateBossHandler -=OnPVECreateBoss;
		if (m_gameCamera != null)
		{
			m_gameCamera.Locked = false;
		}
	}
	
	private void OnDestroy()
	{
		GameActionMgr.Instance.OnInGamePVECreateBossHandler -=OnPVECreateBoss;
	}

	/// <summary>
	/// Ignored in JuQing mode. A first click during the text delay shows the whole line; a later
	/// click ends the dialog early. The flag checks in EndShowAllString and EndDialog make any
	/// timer that fires afterwards do nothing.
	/// </summary>
	public void OnUserClick(GameObject go)
	{
		if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing)
			return;
		
		if (m_isProcessing)
		{
			if (m_isShowString)
			{
				StopCoroutine("DelayEndShowAllString");
				EndShowAllString();
			}
			else if (m_isDialogStart)
			{
				StopCoroutine("DelayEndDialog");
				EndDialog();
			}
		}
	}
	
	/// <summary>
	/// param must be an NPCAttributeTemplate. The method returns true whether or not a cutscene
	/// starts.
	/// </summary>
	public bool OnPVECreateBoss(object param)
	{
		if (!m_isProcessing)
		{
			m_isProcessing = true;
			CameraController cameraCtrl = Camera.mainCamera.GetComponent<CameraController>();
			cameraCtrl.Locked = true;
			m_gameCamera = cameraCtrl;
			
			m_fStartPost = m_gameCamera.transform.localPosition.x;
			
			NPCAttributeTemplate npc_att = param as NPCAttributeTemplate;
			BossInfoTemplate boss_info_template = null;
						
			m_npc_att = npc_att;
			
			if (npc_att.boss_info > 0)
			{
				boss_info_template = GameConf.Instance.GetBossInfoTemplateByBOSSID(npc_att.boss_info);
				m_showString = GameConf.Instance.GetRandomTextByID(boss_info_template.m_ComeOutDialog);
			}
			
			uiAttachment.Instance.Show3DModelWhileBossSpeeking( npc_att.soldier_id, m_bossModel, boss_info_template );
			
			if (m_BossSay != null)
			{
				m_BossSay.SetActiveRecursively(true);
				
				if (m_dialog != null)
				{
					m_dialog.SetActiveRecursively(false);
					m_dialog_juqing.SetActiveRecursively(false);
				}
				
				// A tap anywhere on the overlay goes to OnUserClick.
				UIEventListener.Get(m_BossSay).onClick = OnUserClick;
				
				if (m_up != null)
				{
					m_up.transform.localPosition = UP_FROM;
					TweenPosition.Begin(m_up, MOVE_TIME, UP_TO);
				}
				
				if (m_down != null)
				{
					m_down.transform.localPosition = DOWN_FROM;
					TweenPosition.Begin(m_down, MOVE_TIME, DOWN_TO);
				}

			}
			
			// The HUD camera is hidden only outside JuQing mode, but DelayEndProcess re-enables it
			// in every case.
			if (m_HUDCamera != null && GameController.Instance.m_JuQingMode != JuQingMode.yes_JuQing)
			{
				m_HUDCamera.enabled = false;
			}
			
			// Freezes the living soldiers of party 0 seat 0 and of party 1 seat 1.
			LockAllSoldier(true, 0, 0);
			LockAllSoldier(true, 1, 1);
			
			if (m_cameraMove != null) {
				// Toggles the zoom here; EndDialog toggles it again, so the view returns to its
				// earlier level.
				m_cameraMove.OnCameraUpClick(m_down);
			}		
			
			m_NeedDialogStart = true;
		}
		
		return true;
	}

	/// <summary>
	/// Sets LockUpdate on each soldier of that headquarters that is not really dead; does nothing
	/// if the headquarters is missing.
	/// </summary>
	private void LockAllSoldier(bool islock, int iParty, int iSeat)
	{
		HeadquarterController hq = GameController.Instance.GetHeaderquarter(iParty, iSeat);
		if (hq != null)
		{
			foreach (SoldierController s in hq.Soldiers)
			{
				if (s != null && !s.IsRealDie)
				{
					s.LockUpdate = islock;
				}
			}
		}
	}
	
	private void Update()
	{
		if (m_isProcessing && m_NeedDialogStart && !m_gameCamera.IsNeedMove)
		{
			m_NeedDialogStart = false;
			m_isShowString = true;

			if (m_dialog != null)
			{
				if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing && isFriendNPCSay)
				{
					m_dialog_juqing.SetActiveRecursively(true);
					m_dialog_juqing.transform.FindChild("npc_back").gameObject.SetActive (false);
					m_dialog_juqing.transform.FindChild("npc_icon").gameObject.SetActive (false);
				}
				else
				{
					m_dialog.SetActiveRecursively(true);
					m_dialog.transform.FindChild("npc_back").gameObject.SetActive (false);
					m_dialog.transform.FindChild("npc_icon").gameObject.SetActive (false);
				}
			}
			
			if (m_headIcon != null && m_npc_att != null)
			{
				if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing && isFriendNPCSay)
				{
					TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(m_headIcon_juqing, m_npc_att.soldierHeadName);
					m_headIcon_juqing.MakePixelPerfect();
				}
				else
				{
					TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(m_headIcon, m_npc_att.soldierHeadName);
					m_headIcon.MakePixelPerfect();
				}
			}
			
			if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing && isFriendNPCSay)
			{
				m_lable = m_dialog_juqing.GetComponentInChildren<TotemUILabel>();
			}
			else
			{
				m_lable = m_dialog.GetComponentInChildren<TotemUILabel>();
			}
			m_lable.SetText(new TotemString(string.Empty));
			// Both timers start in the same frame: the text appears at 1 s and the dialog ends at
			// 3 s unless a click comes first.
			StartCoroutine(DelayEndShowAllString(DIALOG_SHOW_STRING_TIME));
		
			m_isDialogStart = true;
			StartCoroutine(DelayEndDialog(DIALOG_TIME));
		}
	}
	
	/// <summary>
	/// Waits MOVE_TIME so the bars finish sliding out before anything is unlocked.
	/// </summary>
	private IEnumerator DelayEndProcess(float fDelay)
	{
		yield return new WaitForSeconds(fDelay);
		
		if (m_HUDCamera != null)
		{
			m_HUDCamera.enabled = true;
		}
		
		LockAllSoldier(false, 0, 0);
		LockAllSoldier(false, 1, 1);
		
		if (m_BossSay != null)
		{
			m_BossSay.SetActiveRecursively(false);
		}
		
		if (m_gameCamera != null)
		{
			if (m_gameCamera != null)
			{
				m_gameCamera.Locked = false;
			}
			// Outside JuQing mode the camera returns to its starting x. In JuQing mode the drag
			// flag is cleared, and the camera moves to -2 only when pos is 1.
			if(GameController.Instance.m_JuQingMode != JuQingMode.yes_JuQing)
			{
				m_gameCamera.ForceMoveSetPosition(m_fStartPost);
			}
			else
			{
				m_gameCamera.m_haveDrag = false;
				if(pos == 1)
					m_gameCamera.ForceMoveSetPosition(-2.0f);
			}
		}	
	}
	
	private IEnumerator DelayEndDialog(float fDelay)
	{
		yield return new WaitForSeconds(fDelay);
		EndDialog();
	}
	
	/// <summary>
	/// The flag guard makes this run once, whether the timer or a click reaches it first.
	/// </summary>
	private void EndDialog()
	{
		if (m_isDialogStart)
		{
			m_isDialogStart = false;
			m_bossModel.SetActiveRecursively(false);
		
			if (m_dialog != null)
			{
				m_dialog.SetActiveRecursively(false);
				m_dialog_juqing.SetActiveRecursively(false);
			}
			
			if (m_up != null)
			{
				m_up.transform.localPosition = UP_TO;
				TweenPosition.Begin(m_up, MOVE_TIME, UP_FROM);
			}
			
			if (m_down != null)
			{
				m_down.transform.localPosition = DOWN_TO;
				TweenPosition.Begin(m_down, MOVE_TIME, DOWN_FROM);
			}
			
			if (m_cameraMove != null) {
				m_cameraMove.OnCameraUpClick(m_down);
			}
			
			StartCoroutine(DelayEndProcess(MOVE_TIME));
		}
	}
	
	private IEnumerator DelayEndShowAllString(float fDelay)
	{
		yield return new WaitForSeconds(fDelay);
		EndShowAllString();
	}
	
	private void EndShowAllString()
	{
		if (m_isShowString)
		{
			m_isShowString = false;
			if (m_lable != null)
			{
				m_lable.SetText(new TotemString(m_showString));
			}
		}
	}
}

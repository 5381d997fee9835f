/*
 * Shows a skill upgrade popup with the current skill on one side, the next level on the other, and
 * a central cost area with an upgrade button. setCurMagic stores the skill and derives the next
 * one, then either activates the popup, which makes Unity run OnEnable, or calls OnEnable directly
 * when the popup is already active. OnEnable rebuilds each part in turn, and OnInitCenter sets the
 * level and cost flags that decide whether the button is enabled and what OnItemClick does. A
 * click either opens a way to get the missing currency or sends the upgrade request.
 */
using UnityEngine;

public class PlayerMagicScreen : EventMonoBehavior
{
	public GameObject    m_grpSkill_1;
	public GameObject    m_grpSkill_2;
	public GameObject	 m_grpWarnning;
	public GameObject    m_grpCenter;
	public GameObject    m_curCamera;
	public PlayerJinengTemplate m_curMagic;	//当前技能
	PlayerJinengTemplate m_nextMagic;		//可升级为
	
	UIAtlas m_iconAtlas;
	
	UIPanel m_panel_skill1;
	UIPanel m_panel_skill2;
	
	bool m_isAnimTip = false;
	bool m_isPlayAnim = false;
	int m_speed = -40;
	
	/// <summary>
	/// Results of the last OnInitCenter check; OnItemClick reads m_isCostEnough to choose between
	/// getting currency and sending the request.
	/// </summary>
	bool m_isLevelEnough = true;
	bool m_isCostEnough = true;
	
	public void setCurMagic(PlayerJinengTemplate template,bool isPlayAnim)
	{
		if(template == null)
		{
			return;
		}
		m_curMagic = template;
		m_isPlayAnim = isPlayAnim;

		// The next level is looked up as the record whose ID is one higher, so skill levels are
		// taken to have consecutive IDs; at level 10 or above there is no next level, so the right
		// panel shows a fixed text and the centre is hidden.
		if (template != null && template.Level < 10)
		{
			m_nextMagic = GameConf.Instance.GetPlayerJinengByID(template.ID + 1);
		}
		else
		{
			m_nextMagic = null;
		}
		
		if(m_curMagic != null)
		{
			// SetActive(true) makes Unity call OnEnable, but an already active object gets no new
			// OnEnable, so the refresh is invoked by hand to show the new skill.
			if(!gameObject.active)
			{
				gameObject.SetActive(true);
				m_curCamera.SetActive(true);
			}
			else
			{
				OnEnable();				
			}
		}
	}
	
	void Awake()
	{
		// Static texts are set once in Awake; the popup camera falls back to the shared popup
		// camera when none is assigned in the scene.
		transform.FindChild("center/btn_Upgrade/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000016));
		transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000014,Color.white));
		if(m_curCamera == null)
		{
			m_curCamera = RootScript.Instance.m_viewPopup2Camera;
		}
	}
	
	void OnEnable()
	{
		// m_iconAtlas is cleared on every refresh, and each OnInit step then rebuilds its part
		// from m_curMagic and m_nextMagic as set by setCurMagic.
		m_iconAtlas = null;
		OnInitBG();
		OnInitSkill_1();
		OnInitSkill_2();
		OnInitCenter();
	}

	void OnInitBG()
	{
		if(m_grpSkill_1 != null)
		{
			m_panel_skill1 = m_grpSkill_1.GetComponent<UIPanel>();
		}
		if(m_grpSkill_2 != null)
		{
			m_panel_skill2 = m_grpSkill_2.GetComponent<UIPanel>();
		}
		// Requesting the animation restarts it at speed -40; otherwise the tip animation flag is
		// cleared.
		if(m_isPlayAnim)
		{
			m_speed = -40;			
			m_isAnimTip = true;
		}
		else
		{
			m_isAnimTip = false;
		}
		
	}
	
	void OnInitSkill_1()
	{
		if(m_curMagic != null)
		{
			GameObject mSkill1 = m_grpSkill_1.transform.FindChild("Item").gameObject;

			UISprite picSkill = mSkill1.transform.FindChild("skillPic").GetComponent<UISprite>();
			TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(picSkill, m_curMagic.strIcon);	
			picSkill.MakePixelPerfect();
			// The icon is shrunk to 70% of its pixel-perfect size, nudged 5 units right and placed
			// at z = -1.
			picSkill.transform.localScale *= 0.7f;
			picSkill.transform.localPosition = new Vector3(picSkill.transform.localPosition.x + 5f,picSkill.transform.localPosition.y,-1f);
			
			TotemUILabel labSkillName = mSkill1.transform.FindChild("SkillName").GetComponent<TotemUILabel>();
			labSkillName.SetText(new TotemString(m_curMagic.Name_ID));
			
			TotemUILabel labSkillLevel = mSkill1.transform.FindChild("Level").GetComponent<TotemUILabel>();
			labSkillLevel.SetText(new TotemString("Lv " + m_curMagic.Level,Color.white));		
			labSkillLevel.transform.localPosition = new Vector3(labSkillLevel.transform.localPosition.x,labSkillLevel.transform.localPosition.y,-1f);
			
			TotemUILabel labSkillDetail = mSkill1.transform.FindChild("Detail").GetComponent<TotemUILabel>();
			labSkillDetail.SetText(new TotemString(m_curMagic.Description));
		}
	}
	
	void OnInitSkill_2()
	{
		// The right panel always shows the current skill's icon; only its name, level and detail
		// come from the next level when one exists.
		GameObject mSkill2 = m_grpSkill_2.transform.FindChild("Item").gameObject;
		UISprite picSkill = mSkill2.transform.FindChild("skillPic").GetComponent<UISprite>();
		TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(picSkill, m_curMagic.strIcon);	
		picSkill.MakePixelPerfect();
		picSkill.transform.localScale *= 0.7f;
		picSkill.transform.localPosition = new Vector3(picSkill.transform.localPosition.x + 5f,picSkill.transform.localPosition.y,-1f);
		
		if(m_nextMagic != null)
		{
			TotemUILabel labSkillName = mSkill2.transform.FindChild("SkillName").GetComponent<TotemUILabel>();
			labSkillName.SetText(new TotemString(m_nextMagic.Name_ID));
			
			TotemUILabel labSkillLevel = mSkill2.transform.FindChild("Level").GetComponent<TotemUILabel>();
			labSkillLevel.gameObject.active = true;
			labSkillLevel.SetText(new TotemString("Lv " + m_nextMagic.Level,Color.white));
			labSkillLevel.transform.localPosition = new Vector3(labSkillLevel.transform.localPosition.x,labSkillLevel.transform.localPosition.y,-1f);
			TotemUILabel labSkillDetail = mSkill2.transform.FindChild("Detail").GetComponent<TotemUILabel>();
			labSkillDetail.SetText(new TotemString(m_nextMagic.Description));	
		}
		else if(m_curMagic != null)
		{
			TotemUILabel labSkillLevel = mSkill2.transform.FindChild("Level").GetComponent<TotemUILabel>();
			labSkillLevel.gameObject.active = false;
			TotemUILabel labSkillDetail = mSkill2.transform.FindChild("Detail").GetComponent<TotemUILabel>();
			labSkillDetail.SetText(new TotemString(10000174));
		}
	}

	void OnInitCenter()
	{
		if(m_nextMagic != null)
		{
			m_grpCenter.SetActive(true);
			
			// Upgrading needs the player's level to be at least the next level's
			// player_level_needed; otherwise the warning shows the fixed text followed by that
			// level, and the button is disabled further down.
			if(m_nextMagic.player_level_needed > GameController.Instance.LocalPlayer.Level)
			{
				m_grpWarnning.SetActive(true);
				m_grpWarnning.transform.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000175) + new TotemString(m_nextMagic.player_level_needed.ToString()));
				
				m_isLevelEnough = false;
			}
			else
			{
				m_grpWarnning.SetActive(false);
				m_isLevelEnough = true;
			}
		}
		else
		{
			m_grpCenter.SetActive(false);
		}
		
		if(m_curMagic != null)
		{
			Transform tf = m_grpCenter.transform.FindChild("Cost");
			if(tf != null)
			{
				//类型贴图
				TotemUILabel labNum = tf.FindChild("num").GetComponent<TotemUILabel>();
				Transform tfType = tf.Find("Sprite (resource_energy)");
				if(tfType != null)
				{
					UISprite sprToken = tfType.GetComponent<UISprite>();
					if(sprToken != null)
					{
						// The cost is the current skill's money_levelup_needed in the currency
						// given by money_type_levelup_needed: 0 is gold, 1 is diamonds checked
						// against credits, and 7 is energy checked against power; any other value
						// leaves the sprite and m_isCostEnough as they were. For example, a cost
						// of 500 gold with 300 gold owned sets the flag to false.
						switch ((int)m_curMagic.money_type_levelup_needed) 
						{
							case 0: 
								sprToken.spriteName = "resource_gold";
								if (PNet.pNet.Instance.GetLocalPlayer().GetGolds() < m_curMagic.money_levelup_needed)
					            {
									m_isCostEnough = false;
					            }
					            else
					            {
									m_isCostEnough = true;
					            }	
					       		break;
							case 1:
								sprToken.spriteName = "resource_diamond";
								if (PNet.pNet.Instance.GetLocalPlayer().GetCredits() < m_curMagic.money_levelup_needed)
					            {
									m_isCostEnough = false;
					            }
					            else
					            {
									m_isCostEnough = true;
					            }								
					        	break;
							case 7:
								sprToken.spriteName = "resource_energy";
								if (PNet.pNet.Instance.GetLocalPlayer().GetPower() < m_curMagic.money_levelup_needed)
					            {
									m_isCostEnough = false;
					            }
					            else
					            {
									m_isCostEnough = true;
					            }
					        	break;
						}
						sprToken.MakePixelPerfect();
						Vector3 vec = sprToken.transform.localScale;
						vec *= 0.76f;
						sprToken.transform.localScale = vec;
					}
				}
				HLog.Log("----------------------curMagic money = " + m_curMagic.money_levelup_needed);
				// The cost number turns red when the player cannot pay it.
				if(m_isCostEnough)
				{
					labNum.SetText(new TotemString(m_curMagic.money_levelup_needed.ToString(),Color.white));
				}
				else
				{
					labNum.SetText(new TotemString(m_curMagic.money_levelup_needed.ToString(),Color.red));
				}
			}			
		}

		Transform tfBtn = m_grpCenter.transform.FindChild("btn_Upgrade");
		if(tfBtn != null)
		{
			UISlicedSprite btnUpdateSpr = tfBtn.Find("PIC").GetComponent<UISlicedSprite>();
			if(btnUpdateSpr != null)
			{
				// When the energy jump module is unlocked the button stays enabled even without
				// enough currency, so the click can open the way to get it instead (see
				// OnItemClick); the level requirement is always enforced.
				bool bLevelNotEnough = JumpScreenPop.Instance.CheckCurrentMoudleUnlcok(JumpScreenPop.JUMP_TYPE.ENERGY_NOT_ENYOUGH);
				// The condition reduces to: level enough and (jump unlocked or cost enough). For
				// example, enough level and short cost with the jump locked gives the grey
				// upgrade_ button with its collider off, so no click arrives.
				if(m_isLevelEnough && (bLevelNotEnough || (!bLevelNotEnough && m_isCostEnough)))
				{
					btnUpdateSpr.spriteName = "upgrade";
					tfBtn.GetComponent<BoxCollider>().enabled = true;
					// Assigning onClick, rather than adding to it, keeps a single handler across
					// repeated refreshes.
					UIEventListener.Get(tfBtn.gameObject).onClick = OnItemClick;
				}
				else
				{
					btnUpdateSpr.spriteName = "upgrade_";
					tfBtn.GetComponent<BoxCollider>().enabled = false;
				}
			}
		}
	}

	void OnItemClick(GameObject go)
	{
		// Short on currency opens the way to get the currency the upgrade costs, rather than
		// sending a request: the gold quick-buy, the recharge page for diamonds, else the energy
		// jump popup, passing the barracks screen and this popup as the screens it works with.
		if(!m_isCostEnough)
		{
			switch ((int)m_curMagic.money_type_levelup_needed)
			{
				case 0:
					RootScript.Instance.FastBuyGold.SetActive(true);
					break;
				case 1:
					uiAttachment.Instance.ToMall();
					break;
				default:
					JumpScreenPop.Instance.ShowJumpScreenPop(JumpScreenPop.JUMP_TYPE.ENERGY_NOT_ENYOUGH,new System.Collections.Generic.List<GameObject>(){RootScript.Instance.BarrackScreen,gameObject});
					break;
			}
		}
		else
		{
			// With the cost covered, the loading indicator is shown and the upgrade request is
			// sent with the current skill's ID.
			LoadingNotify.Instance.Show(true);
			PNet.pNet.Instance.SendGiftUpgradeRequest(m_curMagic.ID);
		}
	}
}

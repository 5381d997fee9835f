/*
 * Shows a ranked opponent's profile: a header, a row of up to five soldier slots, and a detail
 * panel for one selected soldier with stats, equipment and skills. A caller sets the opponent with
 * SetRankPlayerData before the object is enabled. OnEnable then rebuilds the header and slots,
 * selects the first slot holding a soldier, fills its detail page, and finally writes the team's
 * summed power into the Ranking label. Real players are read from the soldier data sent with the
 * opponent, while robots are looked up in the NPC template table by user ID and get no equipment.
 * Clicking a filled slot reruns the detail fill for that slot index, and deactivating the object
 * destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankPlayerDetailScreen : MonoBehaviour
{
	/// <summary>
	/// Optional object that is activated when a challenge is attempted with less strength than the
	/// cost; if it is left null, that case shows nothing.
	/// </summary>
	public GameObject m_buyStrength ;
	/// <summary>
	/// StartInitPlayerInfo caches these transforms, so every method that reads them needs that call
	/// to have run first.
	/// </summary>
	Transform m_btnChallenge;
	Transform m_objPlayerInfo;
	Transform m_objSoldierInfo;
	/// <summary>
	/// InitPlayerInfo compares this with QO_TOP100 to decide whether the rank label gets a prefix
	/// text.
	/// </summary>
	Qualifying_Tag_Enum m_curTag;
	/// <summary>
	/// Holds the opponent being displayed. SetRankPlayerData or StartInitPlayerInfo replaces it,
	/// and every fill method reads it, so it must be set before OnEnable runs.
	/// </summary>
	private PNet.QualifyingPlayerInfo m_qualifyingPlayerInfo = new PNet.QualifyingPlayerInfo();
	/// <summary>
	/// Hold the attributes and base info of the soldier last shown by InitDetailPage, for
	/// InitLeftDetail. They change only when the attribute computation succeeds.
	/// </summary>
	SoldierAttribute m_att = new SoldierAttribute();
	SoldierBaseInfo m_sb = new SoldierBaseInfo();
	/// <summary>
	/// Stores the opponent without touching the UI; the screen is built from it the next time
	/// OnEnable runs.
	/// </summary>
	public void SetRankPlayerData(PNet.QualifyingPlayerInfo info)
	{
		m_qualifyingPlayerInfo = info;
	}

	/// <summary>
	/// Sets the fixed section captions once from text IDs; they do not depend on the opponent.
	/// </summary>
	void Awake()
	{
		//装备
		transform.FindChild("Detail/Right/Equipment/Equip_lab").GetComponent<TotemUILabel>().SetText(new TotemString(10000304));
		transform.FindChild("Detail/Right/HeroDescribe/tag").GetComponent<TotemUILabel>().SetText(new TotemString(10001211));
		//技能
		transform.FindChild("Detail/Right/Skill/Skill_lab").GetComponent<TotemUILabel>().SetText(new TotemString(10000015));
	}

	/// <summary>
	/// Rebuilds the whole screen each time the object becomes active. The order matters:
	/// StartInitPlayerInfo caches the child transforms and clears the selection before a slot is
	/// marked. SetPlayerPower runs last, so its text replaces what InitPlayerInfo put in the
	/// Ranking label.
	/// </summary>
	void OnEnable()
	{
		StartInitPlayerInfo(m_qualifyingPlayerInfo);
		//look_to defaultpos here.
		int defaultpos = 0;
		HLog.LogError("[CTX]--------- " + m_qualifyingPlayerInfo.arrSoldierBaseInfo.Length);
		// Picks the first entry with a positive soldier ID and falls back to slot 0 when there is
		// none. Example: IDs [0, 0, 57, 12] give defaultpos 2, so child Soldier3 is highlighted
		// and detail index 2 is shown.
		for (int i = 0; i < m_qualifyingPlayerInfo.arrSoldierBaseInfo.Length; ++i)
		{
		if (m_qualifyingPlayerInfo.arrSoldierBaseInfo[i].soldier_id > 0)
			{
				defaultpos = i;
				break;
			}
		}
		// Slot children are numbered from one, so array index i maps to the child Soldier(i+1).
		Transform info = m_objSoldierInfo.transform.FindChild("Soldier" + (defaultpos + 1));
		info.Find("Selected").gameObject.SetActive(true);
		InitDetailPage(defaultpos);
		SetPlayerPower();
	}
	
	/// <summary>
	/// Hiding the screen, including through OnCloseClick, destroys it, so each display needs a
	/// fresh instance.
	/// </summary>
	void OnDisable()
	{
		Destroy(gameObject);
	}
	
#region 角色信息
	/// <summary>
	/// 初始化头部 playerinfo
	/// </summary>
	/// <param name="info"></param>
	public void StartInitPlayerInfo(PNet.QualifyingPlayerInfo info)
	{
		// Caches the header, slot-row and button transforms, stores the opponent, then resets the
		// selection and fills the header and slot row. It must run before any method that reads
		// m_objPlayerInfo or m_objSoldierInfo.
		m_btnChallenge = transform.FindChild("Btn_Challenge");
		m_objPlayerInfo = transform.FindChild("PlayerInfo");
		m_objSoldierInfo = transform.FindChild("SoldierInfo");
		m_qualifyingPlayerInfo = info;
		if (m_btnChallenge != null)
		{
			// The button is re-enabled because OnClickChallenge disables it after sending a
			// request. Its click handler here is OnCloseClick, so clicking it closes the screen.
			m_btnChallenge.GetComponent<UIButton>().isEnabled = true;
			UIEventListener.Get(m_btnChallenge.gameObject).onClick = OnCloseClick;
		}
		ResetSelectInfo();
		InitPlayerInfo();
		InitSoldierInfo();
	}
	/// <summary>
	/// 挑战
	/// </summary>
	/// <param name="go"></param>
	void OnClickChallenge(GameObject go)
	{
		// Checks the local player's team first and strength second; only when both pass is a
		// challenge sent for this opponent.
		HiccupPlayer player = GameController.Instance.GetLocalPlayer();

		// The team counts as empty unless at least one selected entry has a positive soldier ID; a
		// null or empty list also counts as empty.
		bool bNoChoice = true;
		if (player.SelectedSoldiers != null && player.SelectedSoldiers.Count > 0)
		{
			foreach (HiccupPlayer.SoldierId sid in player.SelectedSoldiers)
			{
				if (sid.soldierId > 0)
				{
					bNoChoice = false;
					break;
				}
			}
		}

		if (bNoChoice)
		{
			// The warning goes on a popup screen found by name in the scene. If that root is
			// missing only an error is logged, and in both cases the method returns without
			// sending a request.
			GameObject go2 = GameObject.Find("View Popup");
			if (go2 != null)
			{
				go2 = go2.transform.FindChild("PVpopScreen").gameObject;
				
				go2.SetActiveRecursively(true);
				go2.transform.FindChild("Label_banner").GetComponent<TotemUILabel>().SetText(new TotemString(10000110));
				go2.transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000138,Color.white));
			}
			else
			{
				HLog.LogError("cant find view popup");
			}
			
			return;
		}
		// A challenge needs current strength at least equal to the cost from uiAttachment; with
		// equal values the challenge goes ahead.
		int nStrength = PNet.pNet.Instance.GetLocalPlayer().GetStrength();
		int nCost = uiAttachment.Instance.GetStrengthCostByTimes();
		if (nStrength >= nCost)
		{
			if (m_btnChallenge != null)
			{
				// Disabled so a second click cannot send another request; StartInitPlayerInfo
				// enables it again on the next build.
				m_btnChallenge.GetComponent<UIButton>().isEnabled = false;
			}
			// Stored on GameController before the request, so later code can read which opponent
			// was challenged.
			GameController.Instance.QualifyingPlayer = m_qualifyingPlayerInfo;
			PNet.pNet.Instance.SendQualifyingChallengeRequest(m_qualifyingPlayerInfo.isRobot,m_qualifyingPlayerInfo.iRank,m_qualifyingPlayerInfo.iUserID);
		}	
		else
		{
			if(m_buyStrength != null)
				m_buyStrength.SetActive(true);
		}
	}
	
	/// <summary>
	/// Expects five slot children named Soldier1 to Soldier5, each with a Selected child; if one is
	/// missing, FindChild returns null and the call on it throws.
	/// </summary>
	void ResetSelectInfo()
	{
		for (int i = 1; i <= 5; ++i)
		{
			Transform info = m_objSoldierInfo.transform.FindChild("Soldier" + i);
			info.Find("Selected").gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Reacts only to slots that InitSoldierInfo marked with extraValue 1, which means a soldier
	/// template was found. cc.id is the zero-based array index passed on to InitDetailPage. Clicks
	/// on empty slots leave the current highlight and detail unchanged.
	/// </summary>
	void OnSoldierClick(GameObject go)
	{
		ContentContainer cc = go.GetComponent<ContentContainer>();
		if (cc != null)
		{
			if  (cc.extraValue == 1)
			{
				if  (cc.id >= 0)
				{
					uiAttachment uia = uiAttachment.Instance;
					if  (uia != null)
					{
						ResetSelectInfo();
						go.transform.Find("Selected").gameObject.SetActive(true);
						InitDetailPage(cc.id);
					}
				}
			}
		}

	}

	/// <summary>
	/// Load callback for head icons. It casts the loaded object to UISprite, takes the cached
	/// prefab named by item.m_id, and zeroes the padding of the sprite with that same name. It then
	/// sets the atlas material's shader, assigns the atlas and shows its first sprite.
	/// </summary>
	public void OnAtlasLoaded(LoadingItem item, UnityEngine.Object _sprite)
	{
		if(_sprite != null)
		{
			UISprite sp = (UISprite)_sprite;
			if(item != null)
			{
				GameObject prefab = ResManager.Instance.GetCachedGameObjectInMainAsset(item.m_id);
				if(prefab != null)
				{
					UIAtlas uia = prefab.GetComponent<UIAtlas>();
					uia.GetSprite(item.m_id).paddingTop = 0;
					uia.GetSprite(item.m_id).paddingRight = 0;
					uia.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
					sp.atlas = uia;
					if(uia.spriteList.Count > 0)
					{
						sp.spriteName = uia.spriteList[0].name;
					}
					sp.enabled = true;
				}
			}
			// MakePixelPerfect runs whenever a sprite arrived, even when item is null or no prefab
			// was cached.
			sp.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// Fills the header only for a positive user ID; otherwise it just hides the level widgets.
	/// Real players use the fields sent with the opponent, and robots use the NPC template keyed by
	/// that user ID.
	/// </summary>
	void InitPlayerInfo()
	{
		// The level label and its icon are hidden before the branches, so the level text set below
		// is not visible.
		m_objPlayerInfo.FindChild("Level").gameObject.SetActive(false);
		m_objPlayerInfo.FindChild("Sprite (Icon_Level)").gameObject.SetActive(false);
		if (m_qualifyingPlayerInfo.iUserID > 0)
		{
			UISprite headIcon = m_objPlayerInfo.FindChild("Head").GetComponent<UISprite>();
			TotemUILabel level = m_objPlayerInfo.FindChild("Level").GetComponent<TotemUILabel>();
			TotemUILabel name = m_objPlayerInfo.FindChild("Name").GetComponent<TotemUILabel>();
			TotemUILabel ranking = m_objPlayerInfo.FindChild("Ranking").GetComponent<TotemUILabel>();
			UISprite honor = m_objPlayerInfo.FindChild("Honor").GetComponent<UISprite>();
			if(m_qualifyingPlayerInfo.isRobot == false)
			{
				if (headIcon != null)
				{
					TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(headIcon, "P" + m_qualifyingPlayerInfo.iPlayerHeadID);
					headIcon.MakePixelPerfect();
				}
				if (level != null)
				{
					level.SetText(new TotemString(m_qualifyingPlayerInfo.iPlayerLevel.ToString()));
				}
				if (name != null)
				{
					name.SetText(new TotemString(m_qualifyingPlayerInfo.strUserName));
				}
				if (ranking != null)
				{
					// On the top-100 tab the rank appears as a bare number; otherwise a localized
					// prefix text is joined in front of it. Example: rank 37 shows 37 on that tab
					// and the prefix followed by 37 elsewhere.
					if (m_curTag == Qualifying_Tag_Enum.QO_TOP100)
					{
						ranking.SetText(new TotemString(m_qualifyingPlayerInfo.iRank.ToString()));
					}
					else
					{
						ranking.SetText(new TotemString(10000134) + new TotemString(m_qualifyingPlayerInfo.iRank.ToString()));
					}
				}
				
				// The honor badge sprite comes from the rank template looked up by the player's
				// VIP level. With no template or no Honor widget, the badge keeps whatever sprite
				// it had.
				PvpRankTemplate rankTemplate = GameConf.Instance.GetPvpRankTemplateByHonorLV(m_qualifyingPlayerInfo.iVipLevel);
				if (rankTemplate != null)
				{
					if (honor != null)
					{
						honor.spriteName = rankTemplate.str_icon_rank;
					}
				}
			}
			else
			{
				// For robot opponents, a missing NPC template leaves the whole header as it was.
				QualifyingNPCTemplate rnt = GameConf.Instance.GetQualifyingNPCTemplate(m_qualifyingPlayerInfo.iUserID);
				if(rnt != null)
				{
					if(headIcon != null)
					{
						TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(headIcon, rnt.playerHead);
						headIcon.MakePixelPerfect();
					}
					if(level != null)
					{
						level.SetText(new TotemString(rnt.playerLevel.ToString()));
					}
					if(name != null)
					{
						// A robot's name is two text entries joined together and tinted cyan.
						name.SetText(new TotemString(new TotemString(rnt.firstName).GetSystemString() + new TotemString(rnt.secondName).GetSystemString(),Color.cyan));
					}
					if(ranking != null)
					{
						if (m_curTag == Qualifying_Tag_Enum.QO_TOP100)
						{
							ranking.SetText(new TotemString(rnt.iRanking.ToString()));
						}
						else
						{
							ranking.SetText(new TotemString(10000134) + new TotemString(rnt.iRanking.ToString()));
						}
					}

					PvpRankTemplate rankTemplate = GameConf.Instance.GetPvpRankTemplateByHonorLV(rnt.playerVIPLevel);
					if (rankTemplate != null)
					{
						if (honor != null)
						{
							honor.spriteName = rankTemplate.str_icon_rank;
						}
					}
				}
			}
		}
	}

	
	/// <summary>
	/// Fills one slot per soldier entry, with slot i+1 showing entry i. Real players come from
	/// arrSoldierBaseInfo and robots from the NPC template's arrSoldiers. Slots beyond the array
	/// length keep their previous content.
	/// </summary>
	void InitSoldierInfo()
	{
		if (m_qualifyingPlayerInfo.iUserID > 0)
		{
			if(m_qualifyingPlayerInfo.isRobot == false)
			{
				for (int i = 0; i < m_qualifyingPlayerInfo.arrSoldierBaseInfo.Length; ++i)
				{
					Transform info = m_objSoldierInfo.transform.FindChild("Soldier" + (i + 1));
					SoldierBaseAttributeTemplate sbat = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(m_qualifyingPlayerInfo.arrSoldierBaseInfo[i].soldier_id);
					// A soldier ID with no base template gets a blank slot: default frame Head_1,
					// no level text and no element icon.
					if (sbat != null)
					{
						info.FindChild("Head").GetComponent<UISprite>().enabled = true;
						TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(info.FindChild("Head").GetComponent<UISprite>(),
						                                                          sbat.id_head_icon,
						                                                          new OnAssetBundleLoadDelegate(OnAtlasLoaded));
						// The frame sprite name carries the star rank; for example, rank 3 gives
						// Head_3.
						info.FindChild("BG").GetComponent<UISprite>().spriteName = string.Format("Head_{0}", (int)sbat.star_rank);
						info.FindChild("level").GetComponent<TotemUILabel>().SetText(new TotemString("Lv" + m_qualifyingPlayerInfo.arrSoldierBaseInfo[i].SoldierLevel));
						uiAttachment.Instance.ShowFireWindWaterEarthLogo(m_qualifyingPlayerInfo.arrSoldierBaseInfo[i].soldier_id, info.FindChild("EvolutionIcon").GetComponent<UISprite>());
					}
					else
					{
						info.FindChild("Head").GetComponent<UISprite>().enabled = false;
						info.FindChild("BG").GetComponent<UISprite>().spriteName = string.Format("Head_{0}", 1);
						info.FindChild("level").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
						info.FindChild("EvolutionIcon").GetComponent<UISprite>().enabled = false;
					}

					// Both branches fill the stars; FillCardStar hides all five when sbat is null.
					FillCardStar(info.gameObject, sbat);
					// The collider is added if absent and reshaped on every fill. Its centre moves
					// to z -11 and its size becomes 168 by 158, overwriting any earlier shape.
					BoxCollider bc = info.gameObject.GetComponent<BoxCollider>();
					if(bc == null)
					{
						bc = info.gameObject.AddComponent<BoxCollider>();
					}
					bc.center = new Vector3(bc.center.x,bc.center.y,-11);
					bc.size = new Vector3(168,158,1);
					// The container carries the slot index and a flag for whether the slot holds a
					// soldier, which OnSoldierClick reads instead of looking the soldier up again.
					ContentContainer cc = info.gameObject.GetComponent<ContentContainer>();
					if (cc == null)
					{
						cc = info.gameObject.AddComponent<ContentContainer>();
					}
					cc.id = i;
					//translate bool to container.
					if (sbat == null)
					{
						cc.extraValue = 0; // false
					}
					else
					{						
                        cc.extraValue = 1; // true
					}
					UIEventListener.Get(info.gameObject).onClick = OnSoldierClick;
				}
			}
			else
			{
				// Robot slots come from the NPC template; when the template is missing, no slot is
				// touched.
				QualifyingNPCTemplate rnt = GameConf.Instance.GetQualifyingNPCTemplate(m_qualifyingPlayerInfo.iUserID);
				if(rnt != null)
				{
					for(int i = 0; i < rnt.arrSoldiers.Length; ++i)
					{
						Transform info = m_objSoldierInfo.transform.FindChild("Soldier" + (i + 1));
						SoldierBaseAttributeTemplate sbat = GameConf.Instance.GetSoldierBaseAttributeTemplateByID(rnt.arrSoldiers[i].soldierID);
						if (sbat != null)
						{
							info.FindChild("Head").GetComponent<UISprite>().enabled = true;
							TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(info.FindChild("Head").GetComponent<UISprite>(),
							                                                          sbat.id_head_icon,
							                                                          new OnAssetBundleLoadDelegate(OnAtlasLoaded));
							info.FindChild("BG").GetComponent<UISprite>().spriteName = string.Format("Head_{0}", (int)sbat.star_rank);
							info.FindChild("level").GetComponent<TotemUILabel>().SetText(new TotemString("Lv" + rnt.arrSoldiers[i].sodlierLevel));
							uiAttachment.Instance.ShowFireWindWaterEarthLogo(rnt.arrSoldiers[i].soldierID, info.FindChild("EvolutionIcon").GetComponent<UISprite>());
						}
						else
						{
							info.FindChild("Head").GetComponent<UISprite>().enabled = false;
							info.FindChild("BG").GetComponent<UISprite>().spriteName = string.Format("Head_{0}", 1);
							info.FindChild("level").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
							info.FindChild("EvolutionIcon").GetComponent<UISprite>().enabled = false;
						}
						
						FillCardStar(info.gameObject, sbat);
						BoxCollider bc = info.gameObject.GetComponent<BoxCollider>();
						if(bc == null)
						{
							bc = info.gameObject.AddComponent<BoxCollider>();
						}
						bc.center = new Vector3(bc.center.x,bc.center.y,-11);
						bc.size = new Vector3(168,158,1);
						ContentContainer cc = info.gameObject.GetComponent<ContentContainer>();
						if (cc == null)
						{
							cc = info.gameObject.AddComponent<ContentContainer>();
						}
						cc.id = i;
						//translate bool to container.
						if (sbat == null)
						{
							cc.extraValue = 0; // false
						}
						else
						{						
							cc.extraValue = 1; // true
						}
						UIEventListener.Get(info.gameObject).onClick = OnSoldierClick;
					}
				}
			}
		}
	}

	/// <summary>
	/// Sums GetPower over the whole team and writes a caption, a colon and the total into the
	/// Ranking label, replacing the rank that InitPlayerInfo showed there.
	/// </summary>
	void SetPlayerPower()
	{
		int power = 0;
		if(m_qualifyingPlayerInfo.isRobot == false)
		{
			for(int i= 0; i < m_qualifyingPlayerInfo.arrSoldierBaseInfo.Length; i++)
			{
				SoldierBaseInfo sb = m_qualifyingPlayerInfo.arrSoldierBaseInfo[i];
				// Each equipment uId is split into uId/100 and uId%100 before the call; for
				// example, 12345 passes 123 and 45, and 0 passes 0 and 0.
				power += (int)SoldierAttribute.GetPower(sb.soldier_id,sb.soldier_level,sb.skill1_lv,sb.skill2_lv,sb.weaponuId/100
				                                        ,sb.weaponuId%100,sb.armoruId/100,sb.armoruId%100
				                                        ,sb.ornamentuId/100,sb.ornamentuId%100);
			}
		}
		else
		{
			// Robot soldiers are rebuilt from the NPC template with no equipment and both skill
			// levels equal to the soldier level; entries with soldier ID 0 add nothing.
			QualifyingNPCTemplate rnt = GameConf.Instance.GetQualifyingNPCTemplate(m_qualifyingPlayerInfo.iUserID);
			for(int i= 0; i < rnt.arrSoldiers.Length; i++)
			{
				if(rnt.arrSoldiers[i].soldierID > 0)
				{
					SoldierBaseInfo sb = new SoldierBaseInfo();
					sb.soldier_id = rnt.arrSoldiers[i].soldierID;
					sb.SoldierLevel = (short)rnt.arrSoldiers[i].sodlierLevel;
					sb.skill1_lv = rnt.arrSoldiers[i].sodlierLevel;
					sb.skill2_lv = rnt.arrSoldiers[i].sodlierLevel;
					sb.user_soldier_id = rnt.arrSoldiers[i].soldierID;
					sb.weaponuId = 0;
					sb.armoruId = 0;
					sb.ornamentuId = 0;
					
					power += (int)SoldierAttribute.GetPower(sb.soldier_id,sb.soldier_level,sb.skill1_lv,sb.skill2_lv,sb.weaponuId/100
					                                        ,sb.weaponuId%100,sb.armoruId/100,sb.armoruId%100
					                                        ,sb.ornamentuId/100,sb.ornamentuId%100);
				}
			}
		}
		TotemUILabel ranking = m_objPlayerInfo.FindChild("Ranking").GetComponent<TotemUILabel>();
		if (ranking != null)
		{
			ranking.SetText(new TotemString(10000803) + new TotemString(": " + power));
		}
	}

	/// <summary>
	/// Computes final attributes for the soldier at the given slot index, then fills the card,
	/// description, three equipment boxes and two skill boxes. If the computation returns null, the
	/// method returns early and the previous detail stays on screen.
	/// </summary>
	void InitDetailPage(int index)
	{
		if(m_qualifyingPlayerInfo.iUserID > 0)
		{
			if(m_qualifyingPlayerInfo.isRobot == false)
			{
				if (index > m_qualifyingPlayerInfo.arrSoldierBaseInfo.Length)
				{
					return;
				}
				SoldierBaseInfo sb = m_qualifyingPlayerInfo.arrSoldierBaseInfo[index];
				// A new SoldierBaseInfo is built from the received one, with user_soldier_id set
				// to the soldier ID. It is passed with the three equipment uIds as the template
				// list.
				SoldierBaseInfo sb2 = new SoldierBaseInfo();
				sb2.soldier_id = sb.soldier_id;
				sb2.SoldierLevel = sb.soldier_level;
				sb2.skill1_lv = sb.skill1_lv;
				sb2.skill2_lv = sb.skill2_lv;
				sb2.user_soldier_id = sb.soldier_id;
				sb2.weaponuId = sb.weaponuId;
				sb2.armoruId = sb.armoruId;
				sb2.ornamentuId = sb.ornamentuId;
				List<int> equipment_templates = new List<int>();
				equipment_templates.Add(sb.weaponuId);
				equipment_templates.Add(sb.armoruId);
				equipment_templates.Add(sb.ornamentuId);
				SoldierAttribute sa = SoldierAttribute.ComputeSoldierFinalAttributeForPVPOffinePlayers(sb2,equipment_templates);
				HLog.Log(sb.soldier_id + "     " + sb.soldier_level + "    "  + sb.weaponuId + "    "  + sb.armoruId + "    "  + sb.ornamentuId);
				if(sa == null)
				{
					HLog.Log("error~~~~~~~~~~~~~~");
					return;
				}
				m_att = sa;
				m_sb = sb2;
				GameObject Card = transform.Find("Detail/DemoSoldier").gameObject;
				FillCardInfo(Card, m_att, sb2);
				Transform Des = transform.FindChild("Detail/Right/HeroDescribe/Label");
				//desc id
				Des.GetComponent<TotemUILabel>().SetText(new TotemString(sa.base_attribute.soldierDetailID));
				// A zero description ID is logged with the soldier's attribute ID, but the label
				// has already been set with it.
				if(sa.base_attribute.soldierDetailID == 0)
				{
					HLog.LogError("简介为0！！！！ ID: " + sa.base_attribute.ID);
				}
				
				Transform Right = transform.Find("Detail/Right");
				if (Right != null)
				{
					// equip
					Transform weapon = Right.Find("Equipment/Weapon");                      //武器
					FillDetailEquip(sb.weaponuId, weapon, EQUIP_POSITION.POS_WEAPON, sa, sb);
					
					weapon = Right.Find("Equipment/Ornament");                      //配件
					FillDetailEquip(sb.ornamentuId, weapon, EQUIP_POSITION.POS_ACCESSORIES, sa, sb);
					
					weapon = Right.Find("Equipment/Armor");                            //防具
					FillDetailEquip(sb.armoruId, weapon, EQUIP_POSITION.POS_ARMOR, sa, sb);
					
					Transform skill1 = Right.Find("Skill/Skill_0");
					Transform skill2 = Right.Find("Skill/Skill_1");

					// When the first skill template is missing, the second skill moves into the
					// first box and the second box is hidden, so the shown skills never leave a
					// gap.
					if (sa.skill_template_1 != null)
					{
						FillSkill(sa.skill_template_1, skill1);
						FillSkill(sa.skill_template_2, skill2);
					}
					else
					{
						FillSkill(sa.skill_template_2, skill1);
						FillSkill(null, skill2);
					}

				}
			}
			else
			{
				// Robots get zero for all equipment, so each FillDetailEquip call below shows the
				// empty state. An index whose soldier ID is 0 returns before anything changes.
				QualifyingNPCTemplate rnt = 	GameConf.Instance.GetQualifyingNPCTemplate(m_qualifyingPlayerInfo.iUserID);
				SoldierBaseInfo sb2 = new SoldierBaseInfo();
				
				if(rnt.arrSoldiers[index].soldierID == 0)
				{
					return;
				}
				sb2.soldier_id = rnt.arrSoldiers[index].soldierID;
				sb2.SoldierLevel = (short)rnt.arrSoldiers[index].sodlierLevel;
				sb2.skill1_lv = rnt.arrSoldiers[index].sodlierLevel;
				sb2.skill2_lv = rnt.arrSoldiers[index].sodlierLevel;
				sb2.user_soldier_id = rnt.arrSoldiers[index].soldierID;
				sb2.weaponuId = 0;
				sb2.armoruId = 0;
				sb2.ornamentuId = 0;
				
				List<int> equipment_templates = new List<int>();
				equipment_templates.Add(0);
				equipment_templates.Add(0);
				equipment_templates.Add(0);

				SoldierAttribute sa = SoldierAttribute.ComputeSoldierFinalAttributeForPVPOffinePlayers(sb2,equipment_templates);
				HLog.Log(sb2.soldier_id + "     " + sb2.soldier_level + "    "
				         + sb2.weaponuId + "    "  + sb2.armoruId + "    "  + sb2.ornamentuId);
				if(sa == null)
				{
					HLog.Log("error~~~~~~~~~~~~~~");
					return;
				}
				m_att = sa;
				m_sb = sb2;
				GameObject Card = transform.Find("Detail/DemoSoldier").gameObject;
				FillCardInfo(Card, m_att, sb2);
				Transform Des = transform.FindChild("Detail/Right/HeroDescribe/Label");
				//desc id
				Des.GetComponent<TotemUILabel>().SetText(new TotemString(sa.base_attribute.soldierDetailID));
				if(sa.base_attribute.soldierDetailID == 0)
				{
					HLog.LogError("简介为0！！！！ ID: " + sa.base_attribute.ID);
				}
				
				Transform Right = transform.Find("Detail/Right");
				if (Right != null)
				{
					// equip
					Transform weapon = Right.Find("Equipment/Weapon");                      //武器
					FillDetailEquip(sb2.weaponuId, weapon, EQUIP_POSITION.POS_WEAPON, sa, sb2);
					
					weapon = Right.Find("Equipment/Ornament");                      //配件
					FillDetailEquip(sb2.ornamentuId, weapon, EQUIP_POSITION.POS_ACCESSORIES, sa, sb2);
					
					weapon = Right.Find("Equipment/Armor");                            //防具
					FillDetailEquip(sb2.armoruId, weapon, EQUIP_POSITION.POS_ARMOR, sa, sb2);
					
					Transform skill1 = Right.Find("Skill/Skill_0");
					Transform skill2 = Right.Find("Skill/Skill_1");
					
					if (sa.skill_template_1 != null)
					{
						FillSkill(sa.skill_template_1, skill1);
						FillSkill(sa.skill_template_2, skill2);
					}
					else
					{
						FillSkill(sa.skill_template_2, skill1);
						FillSkill(null, skill2);
					}
					
				}
			}
		}
	}
	/// <summary>
	/// Fills a left stat panel under tran from m_att and m_sb, so it needs a successful
	/// InitDetailPage first. The attack and defense type values index the GlobalDef name arrays and
	/// pick sprites; for example, type 2 gives Attack_2.
	/// </summary>
	void InitLeftDetail(Transform tran)
	{
		SoldierBaseInfo sb = m_sb;
		SoldierAttribute sa = m_att;
		{
			Transform Left = tran.Find("Left");
			if (Left != null)
			{
				Left.Find("Power_name").GetComponent<TotemUILabel>().SetText(new TotemString(10000738));
				Left.Find("Power_value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.Power.ToString(),Color.yellow));
				Transform Attribute = Left.Find("Attribute/Attack");
				if (Attribute != null)
				{
					Attribute.Find("Icon").GetComponent<UISprite>().spriteName = string.Format("Attack_{0}",(int)sa.base_attribute.attack_type);
					Attribute.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.TempAttackTypeNames[(int)sa.base_attribute.attack_type]));
					Attribute.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.Attack.ToString()));
				}
				Attribute = Left.Find("Attribute/Defense");
				if (Attribute != null)
				{
					Attribute.Find("Icon").GetComponent<UISprite>().spriteName = string.Format("Defence_{0}",(int)sa.base_attribute.defense_type);
					Attribute.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.TempDefenceTypeNames[(int)sa.base_attribute.defense_type]));
					Attribute.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.Defense.ToString()));
				}
				Attribute = Left.Find("Attribute/Blood");
				if (Attribute != null)
				{
					Attribute.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000737));
					Attribute.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.HP.ToString()));
				}
			}
		}
	}
	
	/// <summary>
	/// Shows one equipment box. The item is found in the enhance table by the soldier's uId for the
	/// given position, and the equipment template is then found by class ID. When both are found,
	/// the box shows frame, icon, level, coloured name and bonus list; otherwise it shows a
	/// placeholder icon and the Nothing_Tips text.
	/// </summary>
	void FillDetailEquip(int eId, Transform _equip, EQUIP_POSITION _pos, SoldierAttribute sa, SoldierBaseInfo _info)
	{
		// Both fields stay null unless the uId for the matching position is positive, which leads
		// to the empty branch below.
		EquipMapEnhanceTemplate Equip = new EquipMapEnhanceTemplate();
		if (_pos == EQUIP_POSITION.POS_WEAPON)
		{
			if (_info.weaponuId > 0)
			{
				Equip.equip_enhance = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(_info.weaponuId);
				Equip.equip_template = GameConf.Instance.GetEquipTemplateByEquipClassID(Equip.equip_enhance.equipClassID);
			}
		}
		else if (_pos == EQUIP_POSITION.POS_ARMOR)
		{
			if (_info.armoruId > 0)
			{
				Equip.equip_enhance = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(_info.armoruId);
				Equip.equip_template = GameConf.Instance.GetEquipTemplateByEquipClassID(Equip.equip_enhance.equipClassID);
			}
		}
		else if (_pos == EQUIP_POSITION.POS_ACCESSORIES)
		{
			if (_info.ornamentuId > 0 )
			{
				Equip.equip_enhance = GameConf.Instance.GetEquipEnhanceTemplateByEquipID(_info.ornamentuId);
				if (Equip.equip_enhance != null)
				{
					Equip.equip_template = GameConf.Instance.GetEquipTemplateByEquipClassID(Equip.equip_enhance.equipClassID);
				}
				
			}
		}
		else
		{
			// Any other position logs an error and leaves the box untouched.
			HLog.LogError("error!!");
			return ;
		}

		if(Equip.equip_enhance != null && Equip.equip_template != null)
		{
			Transform tip = _equip.Find("Nothing_Tips");
			if(tip != null)
			{
				tip.gameObject.SetActive(false);
			}
			_equip.Find("Box_Icon").gameObject.SetActive(true);
			_equip.Find("Box_Icon").GetComponent<UISprite>().spriteName = string.Format("frame_{0}",(int)Equip.equip_template.equipQuality);// quality.
			// The icon lookup uses the equipment class ID as an item info ID.
			ItemInfoTemplate Item = GameConf.Instance.GetItemInfoTemplateByID(Equip.equip_template.equipClassID);
			_equip.Find("Equip_Icon").GetComponent<UISprite>().spriteName = Item.m_strIcon;//res name.
			_equip.Find("Equip_LV").GetComponent<TotemUILabel>().SetText(new TotemString("Lv" + Equip.equip_enhance.equipLevel));
			//weapume quality
			string colorString = GameConf.GlobalInstance.GetColorString(Equip.equip_template.equipQuality);
			_equip.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(Equip.equip_template.equipNameID,colorString));
			_equip.Find("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));

			// Each property other than NONE becomes an NGUI green-coloured fragment ending in a
			// space, and percentage types get a % sign. Example: name X and value 15 of that type
			// give [00ff00]X+15%[-] followed by a space.
			string fillstr = string.Empty;
			foreach (EquipEnhanceTemplate.EquipProperty prop in Equip.equip_enhance.listProperty)
			{
				if (prop.equip_pro != EQUIP_PROPERTY.NONE)
				{
				int textId = GameConf.GlobalInstance.GetEquipPropTextId(prop.equip_pro);
				//attribute name.
                string attrStr = GameConf.Instance.GetRandomTextByID(textId);

                fillstr += "[00ff00]";
                fillstr += attrStr;
                fillstr += "+";
                fillstr += prop.PropertyValue;
                if (prop.equip_pro_value_type == EQUIP_PROPERTY_TYPE.baifengbi)
                {
			       fillstr += '%';
			    }
				fillstr += "[-] ";
				}

			}
			_equip.Find("Attribute/Type_0").GetComponent<TotemUILabel>().SetText(new TotemString(fillstr));

			// The sale gold value is filled in, but its parent stays hidden.
			_equip.Find("Gold").gameObject.SetActive(false);
			_equip.Find("Gold/Value").GetComponent<TotemUILabel>().SetText(new TotemString(Equip.equip_enhance.saleEquipGetGold.ToString()));
		}
		else
		{
			// The placeholder icon depends on the soldier's attack or defense type, which indexes
			// a GlobalDef array; accessories use a single icon.
			if (_pos == EQUIP_POSITION.POS_WEAPON)
			{
				_equip.Find("Equip_Icon").GetComponent<UISprite>().spriteName = GlobalDef.TempWeaponDisableIcon[(int)sa.base_attribute.attack_type];
			}
			else if (_pos == EQUIP_POSITION.POS_ARMOR)
			{
				_equip.Find("Equip_Icon").GetComponent<UISprite>().spriteName = GlobalDef.TempArmorDisableIcon[(int)sa.base_attribute.defense_type];
			}
			else
			{
				_equip.Find("Equip_Icon").GetComponent<UISprite>().spriteName = GlobalDef.TempOrnamentDisableIcon;
			}
			
			_equip.Find("Box_Icon").GetComponent<UISprite>().spriteName =  string.Format("frame_{0}",1);;
			_equip.Find("Equip_LV").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
			_equip.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
			_equip.Find("Tips").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
			_equip.Find("Attribute/Type_0").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
			_equip.Find("Gold/Value").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
			_equip.Find("Gold").gameObject.SetActive(false);
			_equip.Find("Box_Icon").gameObject.SetActive(false);
		
			Transform tip = _equip.Find("Nothing_Tips");
			if(tip != null)
			{
				tip.gameObject.SetActive(true);
				//无装备
				tip.GetComponent<TotemUILabel>().SetText(new TotemString(36000099));
			}
		}
		
		// The value column is hidden in both outcomes, so only the combined bonus text in Type_0
		// is visible.
		_equip.Find("Attribute/Value_0").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Fills one skill box, or hides it when the template is null. The box's ContentContainer id
	/// gets the skill ID, or 0 when hidden, so the box must carry that component.
	/// </summary>
	void FillSkill(SoldierSkillTemplate skilltemp, Transform _skill)
	{
		if (_skill != null)
		{
			if (skilltemp != null )
			{
				_skill.gameObject.SetActive(true);
				_skill.Find("Icon_Skill").GetComponent<UISprite>().spriteName = GameConf.GetSkillIcon(skilltemp.iIconID);
				_skill.Find("Level").GetComponent<TotemUILabel>().SetText(new TotemString("Lv" + skilltemp.skill_level));
				_skill.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(skilltemp.skill_name_ID,Color.yellow));
				_skill.Find("Skill_desc").GetComponent<TotemUILabel>().SetText(new TotemString(skilltemp.skill_description_ID));
				_skill.GetComponent<ContentContainer>().id = skilltemp.skill_id;
			}
			else
			{
				_skill.gameObject.SetActive(false);
				_skill.GetComponent<ContentContainer>().id =0;
			}
		}
	}
	
	/// <summary>
	/// Fills the large card for the selected soldier from the computed attributes. Combat power is
	/// the exception: it is recomputed from baseInfo.
	/// </summary>
	void FillCardInfo(GameObject newItem, SoldierAttribute sa, SoldierBaseInfo baseInfo)
	{
		newItem.transform.Find("Click_Lab").gameObject.SetActive(false);
		Transform name = newItem.transform.Find("Soldier_name");
		if (name != null)
		{
			string soldierName = sa.soldier_name;
			string colorString =GameConf.GlobalInstance.GetColorString(sa.base_attribute.star_rank);
			name.GetComponent<TotemUILabel>().SetText(new TotemString(soldierName,colorString));
		}
		newItem.transform.Find("Level").GetComponent<TotemUILabel>().SetText(new TotemString(sa.SoldierLevel.ToString()));
		// Of the five star places, the first star_count are bright, the following ones up to
		// star_max are dark, and the rest are hidden. Example: count 3 and max 5 show three bright
		// stars and two dark ones.
		for (int i = 0; i < 5; ++i)
		{
			string str = string.Format("StarLevel/Star_{0}", i);
			Transform star = newItem.transform.Find(str);
			if (star != null)
			{
				if (sa.base_attribute.star_count > i)
				{
					star.gameObject.SetActive(true);
					star.GetComponent<UISprite>().spriteName = GlobalDef.StarString;
				}
				else if (sa.base_attribute.star_max> i)
				{
					star.gameObject.SetActive(true);
					star.GetComponent<UISprite>().spriteName = GlobalDef.StarDarkString;
				}
				else
				{
					star.gameObject.SetActive(false);
				}
			}
		}
		
		Transform attack = newItem.transform.Find("Attack");
		if (attack != null)
		{
			// Each attribute row found is set to z -1 every time the card is filled.
			attack.localPosition = new Vector3(attack.localPosition.x, attack.localPosition.y, -1);
			attack.Find("Icon").GetComponent<UISprite>().spriteName = GlobalDef.TempAttackTypeIconNames[(int)sa.base_attribute.attack_type];
			attack.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.TempAttackTypeNames[(int)sa.base_attribute.attack_type]));
			attack.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.Attack.ToString()));
		}
		
		attack = newItem.transform.Find("Defense");
		if (attack != null)
		{
			attack.localPosition = new Vector3(attack.localPosition.x, attack.localPosition.y, -1);
			attack.Find("Icon").GetComponent<UISprite>().spriteName = GlobalDef.TempDefenceTypeIconNames[(int)sa.base_attribute.defense_type];
			attack.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.TempDefenceTypeNames[(int)sa.base_attribute.defense_type]) );
			attack.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.Defense.ToString()));
		}
		
		attack = newItem.transform.Find("EvolutionIcon");
		if (attack != null)
		{
			uiAttachment.Instance.ShowFireWindWaterEarthLogo(sa.soldier_id, attack.GetComponent<UISprite>());
		}
		
		attack = newItem.transform.Find("Blood");
		if (attack != null)
		{
			attack.transform.localPosition = new Vector3(attack.localPosition.x, attack.localPosition.y, -1);
			attack.Find("Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000737));              //Blood
			attack.Find("Value").GetComponent<TotemUILabel>().SetText(new TotemString(sa.HP.ToString()));
		}
		attack = newItem.transform.Find("Power_name");
		attack.GetComponent<TotemUILabel>().SetText(new TotemString(10000738,Color.black));                     // Combat Power
		// Power is recomputed with GetPower rather than read from sa.Power, using the same uId/100
		// and uId%100 split as SetPlayerPower.
		attack = newItem.transform.Find("Power_value");
		// Power count
		int com = (int)SoldierAttribute.GetPower(baseInfo.soldier_id,baseInfo.soldier_level,baseInfo.skill1_lv,baseInfo.skill2_lv,baseInfo.weaponuId/100
		                                         ,baseInfo.weaponuId%100,baseInfo.armoruId/100,baseInfo.armoruId%100
		                                         ,baseInfo.ornamentuId/100,baseInfo.ornamentuId%100);
		attack.GetComponent<TotemUILabel>().SetText(new TotemString(com.ToString(),Color.yellow));
		attack.gameObject.SetActive(true);
		
		Transform ph = newItem.transform.Find("PlayerHead");
		if(ph != null)
		{
			Transform play_head = ph.Find("Icon");
			UISprite playHeadSprite = play_head.GetComponent<UISprite>();
			// The head icon is put at a fixed local offset, loaded through OnAtlasLoaded, then
			// moved to z -6.
			play_head.transform.localPosition = new Vector3(17f,2f,0f);
			TotemSpriteHelper.NGUI_SetNormalSpriteInAtlasWithListener(playHeadSprite,sa.base_attribute.SoldierHeadIcon,
			                                      new OnAssetBundleLoadDelegate(OnAtlasLoaded));
			
			playHeadSprite.transform.localPosition = new Vector3(playHeadSprite.transform.localPosition.x, playHeadSprite.transform.localPosition.y,-6);
			playHeadSprite.MakePixelPerfect();            
			ph.Find("Quality").GetComponent<UISprite>().spriteName = string.Format("Head_{0}", (int)sa.base_attribute.star_rank);
		}

		//card backgpath first create card panel
		UISprite newsp = newItem.transform.Find("Panel_quality").GetComponent<UISprite>();
		    // The panel tint comes from the star-rank colour string parsed as hex; int.Parse
		    // throws if the string is not valid hex.
		    string colorString2 = GameConf.GlobalInstance.GetColorString(sa.base_attribute.star_rank); 
	
	   // Channels are read as 0xRRGGBB. Shifts bind tighter than &, so green is (color >> 8) &
	   // 0xff. Example: ff8000 gives 0xFF8000, so red is 255/255 = 1, green is 128/255 ≈ 0.502 and
	   // blue is 0.
	   int    color    = int.Parse(colorString2, System.Globalization.NumberStyles.HexNumber);     

		// Red is not masked, so the string is expected to hold exactly six digits.
		float  red     = ((color >> 16) / 255f);  
        
	    float  green   = ((color >> 8 & 0xff) / 255f);   

	    float  blue   =  ((color >> 0 & 0xff) / 255f); 

	   newsp.color = new Color(red,green,blue);
	}

	/// <summary>
	/// Sets a slot's small star icons: of five, the first star_count are shown and the rest hidden,
	/// and all five are hidden for a null template.
	/// </summary>
	void FillCardStar(GameObject newItem, SoldierBaseAttributeTemplate base_attribute)
	{
		for (int i = 0; i < 5; ++i)
		{
			string str = string.Format("Icon_StarLevel/Icon_Start{0}", i);
			Transform star = newItem.transform.FindChild(str);
			if (star != null)
			{
				if (base_attribute == null)
				{
					star.gameObject.SetActive(false);
				}
				else if (base_attribute.star_count > i)
				{
					star.gameObject.SetActive(true);
					star.GetComponent<UISprite>().spriteName = GlobalDef.StarSmallString;
				}
				else
				{
					star.gameObject.SetActive(false);
				}
			}
		}
	}

#endregion
#region 界面按键

	/// <summary>
	/// Deactivating the object triggers OnDisable, which destroys it.
	/// </summary>
	void OnCloseClick(GameObject go)
	{
		gameObject.SetActive(false);
	}
	
	
#endregion

}

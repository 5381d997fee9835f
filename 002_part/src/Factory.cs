/*
 * Builds soldier GameObjects from a loaded body model (the "doll") and offers static helpers for
 * walking Transform trees. Each soldier factory method puts the doll on the "character" layer,
 * adds controller components and wires their references to each other. It sizes the body capsule
 * from the doll's height and the attribute's body width. Every method except the main-UI variant
 * also attaches a HUD built from a Resources prefab. The richest overload first picks a
 * SoldierAttribute from GameController's play mode and the owning HiccupPlayer's cached data, then
 * wires the same controller graph as the NPC overload. Instance is set only in Awake, so it is
 * null until a Factory component has awoken.
 */
#region U3D_USING
using UnityEngine;


#endregion

using System.Collections.Generic;
public class Factory : MonoBehaviour {


	/// <summary>
	/// Resources path of the health-bar HUD prefab; every soldier factory except the main-UI one
	/// loads it and instantiates a fresh copy for each soldier.
	/// </summary>
	private const string HUD_PREFAB_NAME = "Prefab_HUD_Red_Bar";
	/// <summary>
	/// Holds the last Factory whose Awake ran; read through Instance.
	/// </summary>
	private static  Factory m_Instance;
	public GameObject[] prefab;
	public GameObject[] fxPrefab;
	public RenderTexture m_WarFogInflunce;
	public RenderTexture m_WarFogInfluncePre;
	public Shader m_warfogInflunceShader;
	public Shader m_warfogTimeBlendShader;
	public Material m_warfogClearColor;
	/// <summary>
	/// Filled with five fixed key/value pairs when the component is constructed; Dictionary.Add
	/// throws on an existing key, so adding any of these keys again elsewhere would throw.
	/// </summary>
	public Dictionary<int, int> m_objIdDictionary = new Dictionary<int, int>();

	protected Factory() {
		m_objIdDictionary.Add (10001,0);
		m_objIdDictionary.Add (10002,1);
		m_objIdDictionary.Add (10003,2);

		m_objIdDictionary.Add (20001,7);
        m_objIdDictionary.Add (20002,6);
    }
	/// <summary>
	/// Returns whatever Awake stored: null before any Factory has awoken, and the last one to awake
	/// when several exist.
	/// </summary>
	public static Factory Instance {
		get {
			return m_Instance;
		}
	}

	void Awake() {
		m_Instance = this;
	}

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Builds a display-only soldier: a new root with SoldierController (IsShowView set),
	/// BodyController and HUD, plus an AnimationController on the doll, but none of the AI, attack,
	/// path or eye controllers the gameplay overloads add.
	/// </summary>
	public static GameObject CreateSoldierForEditorView(GameObject sol, SoldierAttribute att) {
		
		float height = TotemTools.GetGameObjectYHeight(sol);
		GameObject gameObject = new GameObject();
		gameObject.name = att.soldier_name;
		SoldierController soldier_controller = gameObject.AddComponent<SoldierController>();
		soldier_controller.IsShowView = true;
		soldier_controller.myBodyGameObject = sol;
		// Only the doll's own layer changes here; unlike the gameplay overloads, its child
		// renderers keep their layers.
		sol.layer = LayerMask.NameToLayer( "character" );
		gameObject.layer = sol.layer;

		AnimationController myAnimationController = sol.AddComponent<AnimationController>();
		
		
		
		soldier_controller.Attribute = att;
		soldier_controller.myAnimationController = myAnimationController;
		soldier_controller.myBodyGameObject = sol;
		
		BodyController body_controller = gameObject.AddComponent<BodyController>();
		
		body_controller.height = height;
		// Radius is 0.3 × width_body capped at half the height, so the capsule is never wider than
		// it is tall: width_body 4 with height 2 gives min(1.2, 1.0) = 1.0, with height 6 it gives
		// 1.2.
		body_controller.radius = (0.3f) * soldier_controller.Attribute.width_body > (height /2.0f) ? (height /2.0f) : (0.3f) * soldier_controller.Attribute.width_body;
		float bodyHeight = height;
		// The centre sits halfway up the body and 0.15 forward on local z.
		body_controller.center = new Vector3( 0, bodyHeight/2, 0.15f );
		
		soldier_controller.myAnimationController = myAnimationController;
		soldier_controller.myBodyGameObject = sol;
		soldier_controller.myCharacterController = body_controller;
		
		HUD_Attach_SoldierDynamicUI hud_script = gameObject.AddComponent<HUD_Attach_SoldierDynamicUI>();
		hud_script.prefab =  Object.Instantiate(Resources.Load(HUD_PREFAB_NAME)) as GameObject;
		return gameObject;
	}
	
	/// <summary>
	/// Builds an NPC soldier from a ready attribute: a root with SoldierController, AIController,
	/// AttackController, SeekPathController, BodyController, a child "SoldierEye" object and the
	/// HUD, then cross-wires the controllers and marks the result as an NPC with the given id.
	/// </summary>
	public GameObject CreateSoldierFromDoll(GameObject sol, SoldierAttribute att, int iNpcId, bool hasJn ) {
		float height = TotemTools.GetGameObjectYHeight(sol);
		GameObject gameObject = new GameObject();
		
		gameObject.name = att.soldier_name;
		SoldierController soldier_controller = gameObject.AddComponent<SoldierController>();
		soldier_controller.myBodyGameObject = sol;
		
		sol.layer = LayerMask.NameToLayer( "character" );
		gameObject.layer = sol.layer;

		// Setting sol.layer does not reach its children, so each renderer's own object is moved to
		// the same layer for layer-based rendering and raycasts.
		foreach( Renderer render in sol.GetComponentsInChildren<Renderer>()){
			render.gameObject.layer = sol.layer;
		}
		
		AIController ai_controller = gameObject.AddComponent<AIController>();
		AnimationController myAnimationController = soldier_controller.myBodyGameObject.AddComponent<AnimationController>();
		
		// With hasJn false the soldier gets no skills and is flagged m_isFenshen; here the
		// clearing writes into the caller's att object itself, so the caller sees skill IDs of 0
		// afterwards.
		if (!hasJn) {			
			att.skill_ID_1 = 0;
			att.skill_ID_2 = 0;
			soldier_controller.m_isFenshen = true;
		}
		
		soldier_controller.Attribute = att;
		AttackController attack_controller = gameObject.AddComponent<AttackController>();
		SeekPathController seek_path_controller = gameObject.AddComponent<SeekPathController>();
		
		BodyController body_controller = gameObject.AddComponent<BodyController>();
		
		body_controller.height = height;
		body_controller.radius = (0.3f) * soldier_controller.Attribute.width_body > (height /2.0f) ? (height /2.0f) : (0.3f) * soldier_controller.Attribute.width_body;
		float bodyHeight = height;
		body_controller.center = new Vector3( 0, bodyHeight/2, 0.15f );
		
		// The eye is a separate child object so its trigger sphere can sit on its own "eyeview"
		// layer instead of the soldier's "character" layer.
		GameObject eye_gameObject = new GameObject();
		EyeController eye_controller = eye_gameObject.AddComponent<EyeController>();
		eye_gameObject.name = "SoldierEye";
		// Physics parts are added only when the custom collision system is off; Unity raises
		// trigger events only when one side has a Rigidbody, hence the kinematic, gravity-free
		// body alongside the radius-13 trigger sphere.
		if( ! HCollisionManager.m_isUsingUserCollision  )
		{
			SphereCollider eye_sphereCollider = eye_gameObject.AddComponent<SphereCollider>();
			Rigidbody eye_rigidbody = eye_gameObject.AddComponent<Rigidbody>();
			if( eye_rigidbody ) {
				eye_rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
				eye_rigidbody.isKinematic = true;
				eye_rigidbody.useGravity = false;
			}
			if( eye_sphereCollider ) {
				eye_sphereCollider.isTrigger = true;
				eye_sphereCollider.radius = 13.0f;
				eye_gameObject.layer = LayerMask.NameToLayer( "eyeview" );
			}	
		}
		
		// Parented with zero local position and rotation so the eye follows the soldier root
		// exactly.
		eye_gameObject.transform.parent = gameObject.transform;
		eye_gameObject.transform.localPosition = Vector3.zero;
		eye_gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
		body_controller.mySeekPathController = seek_path_controller;
		
		// Each controller holds direct references to its siblings, so a controller added or
		// replaced later must be assigned in every one of these blocks.
		soldier_controller.myAIController = ai_controller;
		soldier_controller.myEyeController = eye_controller;
		soldier_controller.mySeekPathController = seek_path_controller;
		soldier_controller.myCharacterController = body_controller;
		soldier_controller.myAnimationController = myAnimationController;
		soldier_controller.myAttackController = attack_controller;
		ai_controller.myAttackController = attack_controller;
		ai_controller.mySoldierController = soldier_controller;
		ai_controller.myEyeController = eye_controller;
		ai_controller.mySeekPathController = seek_path_controller;
		ai_controller.myAnimationController = myAnimationController;//mod때문

		attack_controller.myEyeController = eye_controller;
		attack_controller.mySeekPathController = seek_path_controller;
		attack_controller.mySoldierController = soldier_controller;
		attack_controller.myAIController = ai_controller;
		
		seek_path_controller.myAIController = ai_controller;
		seek_path_controller.mySoldierController = soldier_controller;
		seek_path_controller.myEyeController = eye_controller;
		
		eye_controller.myAIController = ai_controller;
		eye_controller.mySoldierController = soldier_controller;
		eye_controller.mySeekPathController = seek_path_controller;
		
		HLog.Log("soldierController.NPCID:" + iNpcId);
		soldier_controller.NPCID = iNpcId;
		//strict target controll
		soldier_controller.isNPC = true;
		
		
		HUD_Attach_SoldierDynamicUI hud_script = gameObject.AddComponent<HUD_Attach_SoldierDynamicUI>();
		hud_script.prefab =  Object.Instantiate(Resources.Load(HUD_PREFAB_NAME)) as GameObject;
		// attack_speed is read as a percentage: 150 gives ThinkBeilv 1.5, 100 gives 1.0.
		ai_controller.ThinkBeilv = att.attack_speed/100.0f;
		return gameObject;
	}
	/// <summary>
	/// Convenience overload that passes 1.0 for all three multipliers.
	/// </summary>
	public GameObject CreateSoldierFromDoll(GameObject sol, HiccupPlayer hiccup_player, SoldierBaseInfo info, int iInfoIdx,bool hasJn ) {	
		return CreateSoldierFromDoll (sol, hiccup_player, info, iInfoIdx, 1.0f,1.0f,1.0f, hasJn);
	}
	/// <summary>
	/// Builds a player or opponent soldier; the play mode and the HiccupPlayer decide whether its
	/// SoldierAttribute comes from the player's cached Soldiers map, from offline-challenge data or
	/// from a fresh ComputeSoldierFinalAttribute, after which the controller graph is built as in
	/// the NPC overload.
	/// </summary>
	public GameObject CreateSoldierFromDoll(GameObject sol, HiccupPlayer hiccup_player, SoldierBaseInfo soldier_base_info ,int iInfoIdx , float fLiliang, float fZhili, float fTiZhi, bool hasJn ) {		
		
		float height = TotemTools.GetGameObjectYHeight(sol);
		GameObject soldier_gameObject = new GameObject();
		// This config lookup only names the object; if it returns null the object keeps Unity's
		// default name "New Game Object", and the attribute actually used is chosen below.
		SoldierAttribute soldier_attribute = GameConf.Instance.GetSoldierAttributeByIDAndLevel(soldier_base_info.soldier_id, soldier_base_info.SoldierLevel);
		if(soldier_attribute != null)
		soldier_gameObject.name = soldier_attribute.soldier_name;
		SoldierController soldier_controller = soldier_gameObject.AddComponent<SoldierController>();
		soldier_controller.myBodyGameObject = sol;
		
		sol.layer = LayerMask.NameToLayer( "character" );
		soldier_gameObject.layer = sol.layer;
		
		foreach( Renderer render in sol.GetComponentsInChildren<Renderer>()){
			render.gameObject.layer = sol.layer;
		}
		
		
		
		AIController ai_controller = soldier_gameObject.AddComponent<AIController>();
		AnimationController myAnimationController = soldier_controller.myBodyGameObject.AddComponent<AnimationController>();
		
		SoldierAttribute soldierAttribute = null;
		
		// The first branch covers any mode other than Qualifying and FuBen, plus Qualifying with a
		// local player; the else branch gets FuBen and Qualifying with a null or remote player,
		// e.g. Qualifying against a remote player ends in the final else, which keys Soldiers by
		// soldier_id.
		if ( ( GameController.Instance.gamePlayMode != GamePlayMode.eGPM_Qualifying ||
		    ( GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying && hiccup_player != null && hiccup_player.IsLocalPlayer ) ) &&
		    GameController.Instance.gamePlayMode != GamePlayMode.eGPM_FuBen )
		{
				HLog.Log ("[Kestrel] here create");
				if (hiccup_player != null) {
					
					//irregular monster size
					if(GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss)
					{
						// In World Boss mode any non-local player's soldier is the boss side;
						// NpcAttArray is keyed by soldier_id, while the Soldiers lookup below uses
						// user_soldier_id.
						soldier_controller.isWorldBoss = !hiccup_player.IsLocalPlayer;
						int iNpcID = hiccup_player.SoldierBaseInfo_Array_Conf[iInfoIdx].soldier_id;
						if(hiccup_player.NpcAttArray.ContainsKey(iNpcID))
					    {
						    if(hiccup_player.NpcAttArray[iNpcID].body_scale > 0 )
						    {
							    // body_scale is a percentage applied to the current scale: 150
							    // enlarges the body 1.5 times, and 0 or less leaves it unchanged.
							    soldier_controller.myBodyTransform.localScale = soldier_controller.myBodyTransform.localScale*(float)hiccup_player.NpcAttArray[iNpcID].body_scale/100.0f;	
						    }
						    
							bool isBoss = hiccup_player.NpcAttArray[iNpcID].IsBoss;
							if(isBoss)
							{
								GameObject goBossBornFlash = ResManager.Instance.GetCachedGameObjectInMainAsset("boss_sign_00");
							
								GameObject gosBossBornFlash = (GameObject)Instantiate(goBossBornFlash);
								gosBossBornFlash.SetActiveRecursively(true);
							
								if(gosBossBornFlash != null)
								{
									gosBossBornFlash.transform.parent = soldier_controller.myBodyTransform;
									gosBossBornFlash.transform.localPosition = Vector3.zero;
									
									ParticleEmitter[] pes = gosBossBornFlash.GetComponentsInChildren<ParticleEmitter>();
									
									foreach(ParticleEmitter pem in pes)
									{
										// Particle sizes scale by half the grid size: grid_size 4
										// doubles them, 2 leaves them as authored.
										pem.minSize = pem.minSize*hiccup_player.NpcAttArray[iNpcID].grid_size/2.0f;
										pem.maxSize = pem.maxSize*hiccup_player.NpcAttArray[iNpcID].grid_size/2.0f;
									}
								}
							
								// Posts a boss-created action that carries the NPC's attribute
								// record.
								GameActionMgr.Instance.PostTotemAction(eCompleteType.eInGame_PVE_CreateBoss, hiccup_player.NpcAttArray[iNpcID]);
							
							}
						}
					}	
					 
					// iInfoIdx must be a valid index into SoldierBaseInfo_Array_Conf; that array
					// element, not the soldier_base_info argument, supplies the lookup key.
					int iUserSoldierID = hiccup_player.SoldierBaseInfo_Array_Conf[iInfoIdx].user_soldier_id;
					HLog.Log("4444 : iButton idx value is " + iInfoIdx + "  user_soldier_id value is "   + iUserSoldierID  );		
					if(hiccup_player.Soldiers.ContainsKey(iUserSoldierID))
					{
						soldierAttribute = hiccup_player.Soldiers[iUserSoldierID];
					}
					else
					{
						//offline player doesn't have any local data
						//we need some operaton for offline player soldier attributes
						if((GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe || GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge) && !hiccup_player.m_isLocalPlayer)
						{
								// Offline data holds parallel arrays indexed alike; the loop finds
								// the entry whose soldier_id equals the user soldier id (an id of
								// 0 never matches) and rebuilds a base info plus a weapon, armor
								// and ornament gift list from that index. If nothing matches,
								// soldierAttribute stays null.
								PNet.OfflineChallengePlayInfo offenceChallengeData = hiccup_player.OfflinePleyInfo;
								SoldierBaseInfo soldier_BaseInfo;
								soldier_BaseInfo = new SoldierBaseInfo();
							
								List<int> giftId_list = new List<int>();
							
								for(int i=0; i<offenceChallengeData.soldier_id.Length; i++)
								{
								
									if(iUserSoldierID != 0  &&  iUserSoldierID == offenceChallengeData.soldier_id[i])
									{
										soldier_BaseInfo.soldier_id = offenceChallengeData.soldier_id[i];
										soldier_BaseInfo.SoldierLevel = (short)offenceChallengeData.soldier_level[i];
										soldier_BaseInfo.skill1_lv = offenceChallengeData.soldier_skill_level_1[i];
										soldier_BaseInfo.skill2_lv = offenceChallengeData.soldier_skill_level_2[i];
										soldier_BaseInfo.user_soldier_id = offenceChallengeData.soldier_id[i];
									
										
										//fill gift data
										giftId_list.Add(offenceChallengeData.weapon_id[i]);
										giftId_list.Add(offenceChallengeData.armor_id[i]);
										giftId_list.Add(offenceChallengeData.ornament_id[i]);
								
										soldierAttribute = SoldierAttribute.ComputeSoldierFinalAttributeForPVPOffinePlayers(soldier_BaseInfo, 
								                                                                                            giftId_list);
									}
									
									
								}
							
						}
						else
						{
							// Other remote cases without a cached entry compute the attribute from
							// the passed base info with no gifts.
							soldierAttribute = SoldierAttribute.ComputeSoldierFinalAttribute(soldier_base_info, null);	
						}

					}

				}
				else {
					//local player doesn't have any data, please compute data myself
					soldierAttribute = SoldierAttribute.ComputeSoldierFinalAttribute(soldier_base_info, null);
				}
		
		}
		else {
				
				// FuBen reads FuBen_SoldierBaseInfo_Array_Conf instead of
				// SoldierBaseInfo_Array_Conf.
				if( GameController.Instance.gamePlayMode == GamePlayMode.eGPM_FuBen)
				{
					if(hiccup_player != null ){
						int iUsedSoldierID = hiccup_player.FuBen_SoldierBaseInfo_Array_Conf[iInfoIdx].user_soldier_id;
						// A local player looks up Soldiers by user_soldier_id; if the entry is
						// missing, the code logs an error and computes the attribute with the
						// player's own gifts.
						if(hiccup_player.IsLocalPlayer)
						{
							if(hiccup_player.Soldiers.ContainsKey(iUsedSoldierID))
							{
								soldierAttribute = hiccup_player.Soldiers[iUsedSoldierID];
							}
							else
							{
								HLog.LogError ("not contain"+iUsedSoldierID);
								soldierAttribute = SoldierAttribute.ComputeSoldierFinalAttribute(hiccup_player.FuBen_SoldierBaseInfo_Array_Conf[iInfoIdx], hiccup_player.PNetPlayer.GetPlayerGifts() );
							
							}
							
							
						}
						else
						{
							// A non-local FuBen side is treated as NPCs: NpcAttArray and Soldiers
							// are both keyed by soldier_id, and the same scaling and boss effect
							// as in World Boss apply.
							int iNpcId = hiccup_player.FuBen_SoldierBaseInfo_Array_Conf[iInfoIdx].soldier_id;
							//当前为固定资源
							if(hiccup_player.NpcAttArray.ContainsKey(iNpcId))
							{
								if(hiccup_player.NpcAttArray[iNpcId].body_scale > 0 )
								{
									soldier_controller.myBodyTransform.localScale = soldier_controller.myBodyTransform.localScale*(float)hiccup_player.NpcAttArray[iNpcId].body_scale/100.0f;	
								}
								
								
								bool isBoss = hiccup_player.NpcAttArray[iNpcId].IsBoss;
								if(isBoss)
								{
									GameObject goBossBornFlash = ResManager.Instance.GetCachedGameObjectInMainAsset("boss_sign_00");
									GameObject gosBossBornFlash = (GameObject)Instantiate(goBossBornFlash);
									gosBossBornFlash.SetActiveRecursively(true);
									
									if(gosBossBornFlash != null)
									{
										gosBossBornFlash.transform.parent = soldier_controller.myBodyTransform;
										gosBossBornFlash.transform.localPosition = Vector3.zero;
										
										ParticleEmitter[] pes = gosBossBornFlash.GetComponentsInChildren<ParticleEmitter>();
										
										foreach(ParticleEmitter pem in pes)
										{
											pem.minSize = pem.minSize*hiccup_player.NpcAttArray[iNpcId].grid_size/2.0f;
											pem.maxSize = pem.maxSize*hiccup_player.NpcAttArray[iNpcId].grid_size/2.0f;
										}
									}
									
									GameActionMgr.Instance.PostTotemAction(eCompleteType.eInGame_PVE_CreateBoss, hiccup_player.NpcAttArray[iNpcId]);
								}
								
							}
							
							if(hiccup_player.Soldiers.ContainsKey(iNpcId))
							{
								soldierAttribute = hiccup_player.Soldiers[iNpcId];
							}
							else
							{
							HLog.LogError ("not contain"+iNpcId);				
							soldierAttribute = SoldierAttribute.ComputeSoldierFinalAttribute(soldier_base_info, null);	
							}
													
						}
						
						
					}
					else {
						//local player doesn't have any data, please compute data myself
						soldierAttribute = SoldierAttribute.ComputeSoldierFinalAttribute(soldier_base_info, null);
					}
					
				}
				else {

					// This remaining case keys Soldiers by soldier_id and falls back to a
					// computation without gifts.
					if(hiccup_player != null)
					{

						int iSoldierID = hiccup_player.SoldierBaseInfo_Array_Conf[iInfoIdx].soldier_id;
						if(hiccup_player.Soldiers.ContainsKey(iSoldierID))
						{
							soldierAttribute = hiccup_player.Soldiers[iSoldierID];
						}
						else
						{
							//need to compute
							soldierAttribute = SoldierAttribute.ComputeSoldierFinalAttribute(soldier_base_info, null);
						}
					}
					else
					{
						//need to compute
						soldierAttribute = SoldierAttribute.ComputeSoldierFinalAttribute(soldier_base_info, null);
					}
				}
		}
		
		
		// The zeroing works on a copy, so the instance held in hiccup_player.Soldiers keeps its
		// skills.
		if (!hasJn) {			
			soldierAttribute = new SoldierAttribute(soldierAttribute);
			soldierAttribute.skill_ID_1 = 0;
			soldierAttribute.skill_ID_2 = 0;
			soldier_controller.m_isFenshen = true;
		}
		soldier_controller.Attribute = soldierAttribute;
		soldier_controller.SoldierInfo = iInfoIdx;		//record soldier index in SoldierBaseInfo_Array_Conf
		AttackController attack_controller = soldier_gameObject.AddComponent<AttackController>();
		SeekPathController seek_path_controller = soldier_gameObject.AddComponent<SeekPathController>();
		
		BodyController body_controller = soldier_gameObject.AddComponent<BodyController>();
		
		body_controller.height = height;
		body_controller.radius = (0.3f) * soldier_controller.Attribute.width_body > (height /2.0f) ? (height /2.0f) : (0.3f) * soldier_controller.Attribute.width_body;
		float bodyHeight = height;
		body_controller.center = new Vector3( 0, bodyHeight/2, 0.15f );
		
		GameObject eye_gameObject = new GameObject();
		EyeController eye_controller = eye_gameObject.AddComponent<EyeController>();
		eye_gameObject.name = "SoldierEye";
		//only use in SoldierAI system , not need to have collision feature
		if(! HCollisionManager.m_isUsingUserCollision  )
		{
			SphereCollider eye_sphereCollider = eye_gameObject.AddComponent<SphereCollider>();
	
			Rigidbody eye_rigidbody = eye_gameObject.AddComponent<Rigidbody>();
			if( eye_rigidbody ) {
				eye_rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
				eye_rigidbody.isKinematic = true;
				eye_rigidbody.useGravity = false;
			}
			if( eye_sphereCollider ) {
				eye_sphereCollider.isTrigger = true;
				eye_sphereCollider.radius = 13.0f;
				eye_gameObject.layer = LayerMask.NameToLayer( "eyeview" );
			}	
		}
		
		eye_gameObject.transform.parent = soldier_gameObject.transform;
		eye_gameObject.transform.localPosition = Vector3.zero;
		eye_gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
		body_controller.mySeekPathController = seek_path_controller;
		
		soldier_controller.myAIController = ai_controller;
		soldier_controller.myEyeController = eye_controller;
		soldier_controller.mySeekPathController = seek_path_controller;
		soldier_controller.myCharacterController = body_controller;
		soldier_controller.myAnimationController = myAnimationController;
		soldier_controller.myAttackController = attack_controller;
		ai_controller.myAttackController = attack_controller;
		ai_controller.mySoldierController = soldier_controller;
		ai_controller.myEyeController = eye_controller;
		ai_controller.mySeekPathController = seek_path_controller;
		ai_controller.myAnimationController = myAnimationController;//mod때문

		attack_controller.myEyeController = eye_controller;
		attack_controller.mySeekPathController = seek_path_controller;
		attack_controller.mySoldierController = soldier_controller;
		attack_controller.myAIController = ai_controller;
		
		seek_path_controller.myAIController = ai_controller;
		seek_path_controller.mySoldierController = soldier_controller;
		seek_path_controller.myEyeController = eye_controller;
		
		eye_controller.myAIController = ai_controller;
		eye_controller.mySoldierController = soldier_controller;
		eye_controller.mySeekPathController = seek_path_controller;
		
		HUD_Attach_SoldierDynamicUI hud_script = soldier_gameObject.AddComponent<HUD_Attach_SoldierDynamicUI>();
		hud_script.prefab =  Object.Instantiate(Resources.Load(HUD_PREFAB_NAME)) as GameObject;
		
		ai_controller.ThinkBeilv = soldierAttribute.attack_speed/100.0f;
		
		// BaseInfo is the caller's soldier_base_info even when the attribute was rebuilt from
		// offline-challenge data.
		soldier_controller.BaseInfo = soldier_base_info;
			
		return soldier_gameObject;
	}
	
	/// <summary>
	/// Prepares the doll itself for main-menu display instead of building a new root: it shrinks
	/// the doll to 0.7 of its scale, adds AnimationController and SoldierTalkController, and fills
	/// the talk controller's identity and size fields; no AI, physics or HUD parts are added.
	/// </summary>
	public GameObject CreateSoldierFromDoll_forMainUI(GameObject sol, HiccupPlayer hiccup_player, SoldierBaseInfo soldier_base_info ,int iInfoIdx , bool hasJn, SoldierTalkController.TYPE type ) {	
		sol.transform.localScale *= 0.7f;
		// The measured height is further reduced to 60% for the size fields below.
		float height = TotemTools.GetGameObjectYHeight(sol) * 0.6f;
		HLog.Log("[547log] >>>>> height = " + height);

		AnimationController myAnimationController = sol.AddComponent<AnimationController>();
		SoldierTalkController soldier_controller = sol.AddComponent<SoldierTalkController>();
		soldier_controller.ControllerType = type;

        sol.layer = LayerMask.NameToLayer("character");
        // collection character all model
        Renderer[] allBodys = sol.GetComponentsInChildren<Renderer>();
        foreach (Renderer body in allBodys)
        {
            body.gameObject.layer = sol.layer;
        }

		soldier_controller.myAnimationController = myAnimationController;

		// Without a base template for the soldier id, a body width of 4 is used: with height 1.0
		// the radius becomes min(1.2, 0.5) = 0.5.
		int iRadius = 0;
		
		SoldierBaseAttributeTemplate soldierBaseAttributeTem =  GameConf.Instance.GetSoldierBaseAttributeTemplateByID(soldier_base_info.soldier_id);
		if(soldierBaseAttributeTem == null)
		{
			HLog.LogWarning("CreateSoldierFromDoll_forMainUI not find the SoldierBaseAttributeTemplate " + soldier_base_info.soldier_id );
			//use default settting
			iRadius = 4;
		}
		else {
			iRadius = soldierBaseAttributeTem.width_body;
		}
		
		soldier_controller.UserSoldierID = soldier_base_info.user_soldier_id;
		
		
		soldier_controller.soldierID = soldier_base_info.soldier_id;
		soldier_controller.height = height;
		
		soldier_controller.radius = (0.3f) * iRadius > (height /2.0f) ? (height /2.0f) : (0.3f) * iRadius;
		
		
		
		float bodyHeight = height;
		
		soldier_controller.center = new Vector3( 0, bodyHeight*0.5f, 0.15f ); //oringal height
		
		soldier_controller.myBodyGameObject = sol;
		
		soldier_controller.MoveTime = 1.0f;
		return sol;
}
	
	/// <summary>
	/// Depth-first, pre-order search by exact name that checks the node itself before its children;
	/// returns the first match or null.
	/// </summary>
	public static Transform FindChild(Transform parent, string name) {
		if( parent.name.Equals(name) ) {
			return parent;
		}
		foreach(Transform child in parent) {
			Transform temp = FindChild(child, name);
			if(temp!=null) {
				return temp;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Appends every Transform in the subtree, parent included, that has a ParticleRenderer, depth
	/// first, and returns that same list, so results pile up across calls that share one list.
	/// </summary>
	public static List<Transform> FindParticleObjects(Transform parent, ref List<Transform> objs) {
		if( parent.GetComponent<ParticleRenderer>() != null ) {
			objs.Add(parent);
		}
		
		foreach(Transform child in parent) {
			FindParticleObjects(child, ref objs);
		}
		
		return objs;
	}
	
	public static int FindParticleCount() {
		// Object.FindObjectsOfTypeAll also returns inactive emitters, so their particles count
		// toward the sum.
		ParticleEmitter[] systems = (ParticleEmitter[])Object.FindObjectsOfTypeAll(typeof(ParticleEmitter));
		int count = 0;
		foreach(ParticleEmitter system in systems) {
			count += system.particleCount;
		}
		
		return count;
	}
	
	/// <summary>
	/// Encodes target's position under parent as 1-based sibling indexes joined by "|" and ending
	/// in "0", or "-1" if target is not under parent; e.g. the second child of parent's third child
	/// gives "3|2|0", and target == parent gives "0".
	/// </summary>
	public static string GetTreeCode(Transform parent, Transform target) {
		if( target == parent ) {
			return "0";
		}
		
		int index = 1;
		string strTemp = null;
		foreach(Transform child in parent) {
			// IsChildOf is true for the child itself and for all its descendants, so only the
			// branch holding target is followed.
			if(target.IsChildOf(child)) {
				strTemp = GetTreeCode(child, target);
				if( strTemp=="0" ) {
					return index.ToString()+"|0";
				}
				else {
					// A "-1" from below is passed up as is, without an index prefix.
					if( strTemp=="-1" ) {
						return (-1).ToString();
					}
					else {
						return index.ToString()+"|"+strTemp;
					}
				}
			}
			index++;
		}
		
		return (-1).ToString();
	}
	
	/// <summary>
	/// Walks down the tree, consuming idxList from the front: 0 stops at the current node, k &gt; 0
	/// steps into child k-1, a negative value gives null, and an empty list returns the current
	/// node. The caller's list is emptied along the way.
	/// </summary>
	public static Transform GetChildByTreeCode(Transform parent, ref List<int> idxList) {
		if( parent==null ) {
			return null;
		}
		
		if( idxList.Count==0 ) {
			return parent;
		}
		
		int idx = idxList[0];
		idxList.RemoveAt(0);
		if( idx<0 ) {
			return null;
		}
		else {
			if( idx==0 ) {
				return parent;
			}
			else {
				// Tree codes are 1-based and GetChild is 0-based, hence idx-1; "3|2|0" walks
				// GetChild(2), then GetChild(1).
				return GetChildByTreeCode( parent.GetChild(idx-1), ref idxList );
			}
		}
	}
	
	/// <summary>
	/// Parses a GetTreeCode string; int.Parse throws on any non-numeric part, so an empty string
	/// throws instead of returning parent.
	/// </summary>
	public static Transform GetChildByTreeCode(Transform parent, string strCode) {
		string[] strList = strCode.Split('|');
		List<int> idxList = new List<int>();
		foreach(string codeChild in strList)  {
			int idx = int.Parse(codeChild);
			idxList.Add(idx);
		}
		
		return GetChildByTreeCode(parent, ref idxList);
	}
	
	/// <summary>
	/// Same depth-first search as FindChild, matched against the Transform component's instance ID,
	/// not its GameObject's.
	/// </summary>
	public static Transform FindChildInstanceID(Transform parent, int iID) {
		if( parent.GetInstanceID()==iID ) {
			return parent;
		}
		foreach(Transform child in parent) {
			Transform temp = FindChildInstanceID(child, iID);
			if(temp!=null) {
				return temp;
			}
		}
		return null;
	}
	

	
	/// <summary>
	/// Same search, matched on the Transform's GetHashCode.
	/// </summary>
	public static Transform FindChildHashCode(Transform parent, int code) {
		if( parent.GetHashCode()==code ) {
			return parent;
		}
		foreach(Transform child in parent) {
			Transform temp = FindChildHashCode(child, code);
			if(temp!=null) {
				return temp;
			}
		}
		return null;	
	}
	
	public static Transform FindRoot(Transform tran) {
		return tran.root;
	}
	
	/// <summary>
	/// Sets the layer on parent and on every descendant, depth first.
	/// </summary>
	public static void AddGameObjectTreeToLayer(Transform parent, int iLayer) {
		parent.gameObject.layer = iLayer;
		foreach(Transform child in parent) {
			AddGameObjectTreeToLayer( child, iLayer );
		}
	}
}

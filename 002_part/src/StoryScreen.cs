/*
 * Plays the current story on screen. StartStory has StoryController pick the next queued story;
 * InitRoleModels then builds RolePosition records for the player, the main NPC and up to two
 * followers and downloads skins not yet cached. When that download completes, the models are
 * placed on numbered road positions, shadows are attached and the first sub-story component starts
 * with this screen as its owner. NextSubStory moves on until none remain; StopStory then clears
 * the roles and asks StoryController to end the story. OnStoryEnd starts the next queued story or
 * hides the screen and returns to the main screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One role in a story scene: its kind, the skin id used to build its model, the road position it
/// stands on (0 means no role there) and the instantiated model once placed.
/// </summary>
public class RolePosition
{
    public ROLE_TYPE role_type;
    public int role_model_id;
    public int position_index;
    public GameObject model_game_object;
}


public class StoryScreen : MonoBehaviour {

    /// <summary>
    /// Asset name used both to download and to play the background music.
    /// </summary>
    const string m_storyBgMusic = "conversation";
    /// <summary>
    /// Fade-in duration passed to AudioManager.FadeSound when the music starts.
    /// </summary>
    const float m_fadeInTime = 1f;

    /// <summary>
    /// Name of the role-model download group; OnRoleModelDownLoaded compares against it to ignore
    /// completions of other groups.
    /// </summary>
    const string LOADER_NAME = "StoryRole";

    /// <summary>
    /// Must be set before Awake, which looks up Pos_1 to Pos_12 under it.
    /// </summary>
    public GameObject main_scene_3d;

    NetCallback_Story m_net_callback; // 网络模块


    Transform m_trans; // story

    // 管理故事
    Transform m_general_object_trans;
    /// <summary>
    /// Role records for the current story; null until InitRoleModels creates them and reset to null
    /// by StopStory. A follower record exists only when its NPC template was found.
    /// </summary>
    RolePosition m_player_position;
    RolePosition m_main_npc_position;
    RolePosition m_follow_npc_position_1;
    RolePosition m_follow_npc_position_2;

    /// <summary>
    /// Road anchors indexed by position number: slot 0 is null, so position_index 3 maps to Pos_3
    /// and 0 can mean an empty position.
    /// </summary>
    List<Transform> m_road_pos_transforms = new List<Transform>();

    /// <summary>
    /// Source returned when the music starts, kept so EndBGMusic can stop it; null until the
    /// download callback has run.
    /// </summary>
    AudioSource m_audioSrc;
    
    // Use this for initialization
    void Awake()
    {        
        // Awake runs before OnEnable, which reads m_trans, so the cache is in place before it is
        // used.
        m_trans = this.transform;

        m_general_object_trans = m_trans.FindChild("general_object");
        m_road_pos_transforms.Clear();
        m_road_pos_transforms.Add(null);
        for (int i = 1; i <= 12; i++)
        {
            // A missing anchor is still added, as null, so later indices stay aligned with their
            // Pos_ numbers.
            Transform pos_transform = main_scene_3d.transform.FindChild("Pos_" + i);
            m_road_pos_transforms.Add(pos_transform);
            HLog.LogWarning("------------------- story screen, road_pos trans is null? " + (pos_transform == null) + ", index " + i);
        }
        // Creates the network callback; OnEnable repeats the call to hand it to PNet.
        SetPnetCallback();

        this.transform.FindChild("ChangeHeadPic/Btn_Select/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000130));
    }

    /// <summary>
    /// The first call only constructs the callback; every later call registers that same instance
    /// with PNet.pNet, so PNet receives it from the second call on, as when OnEnable follows Awake.
    /// </summary>
    void SetPnetCallback()
    {
        if (m_net_callback == null)
        {
            m_net_callback = new NetCallback_Story(this);
        }
        else
        {
            PNet.pNet.Instance.SetCallback(m_net_callback);
        }
    }

    /// <summary>
    /// Builds and starts the component for one sub-story template. MOVE, NPC_ANIMATION,
    /// PLAYER_ANIMATION, REWARD and unknown types add a new component on each call, while CHAT,
    /// DISAPPEAR and CHANGE_HEAD_PIC reuse the component already on their child object. Every
    /// branch starts the sub-story immediately with this screen as its owner.
    /// </summary>
    SubStory CreateSubStory(SubStoryTemplate sub_story_template)
    {
        SubStory sub_story = null;        
        switch (sub_story_template.type)
        {
            case SUB_STORY_TYPE.MOVE:
                sub_story = m_general_object_trans.gameObject.AddComponent<SubStoryMove>();
                sub_story.StartSubStory(sub_story_template, this);
                break;

            case SUB_STORY_TYPE.CHAT:
                sub_story = m_trans.FindChild("chat").GetComponent<SubStoryChat>();
                sub_story.StartSubStory(sub_story_template, this);
                break;
            
            case SUB_STORY_TYPE.NPC_ANIMATION:
                sub_story = m_general_object_trans.gameObject.AddComponent<SubStoryAnimation>();
                sub_story.StartSubStory(sub_story_template, this);
                break;

            case SUB_STORY_TYPE.DISAPPEAR:
                sub_story = m_trans.FindChild("role_disappear").GetComponent<SubStoryDisappear>();
                sub_story.StartSubStory(sub_story_template, this);
                break;

            case SUB_STORY_TYPE.REWARD:
                sub_story = m_trans.FindChild("reward").gameObject.AddComponent<SubStoryReward>();
                sub_story.StartSubStory(sub_story_template, this);
                break;

            case SUB_STORY_TYPE.CHANGE_HEAD_PIC:
                sub_story = m_trans.FindChild("ChangeHeadPic").gameObject.GetComponent<SubStoryChangeHeadPic>();
                sub_story.StartSubStory(sub_story_template, this);
                break;

            case SUB_STORY_TYPE.PLAYER_ANIMATION:
                sub_story = m_general_object_trans.gameObject.AddComponent<SubStoryPlayerAnimation>();
                sub_story.StartSubStory(sub_story_template, this);
                break;

            // Unknown types are logged and handled by SubStoryTask rather than dropped.
            default:
                HLog.LogWarning("SubStoryFactory no match sub_story_type for " + sub_story_template.type);
                sub_story = m_general_object_trans.gameObject.AddComponent<SubStoryTask>();
                sub_story.StartSubStory(sub_story_template, this);
                break;
        }
        return sub_story;
    }


    /// <summary>
    /// Fills the RolePosition records for the current story and queues one group download for the
    /// skins they need. The set keeps a skin shared by several roles from being listed twice, and
    /// cached skins are skipped. Example: if player skin 5 and both follower skins 8 are uncached,
    /// the resources for 5 and 8 are listed once each.
    /// </summary>
    void InitRoleModels()
    {
        HashSet<int> temp_soldier_id_set = new HashSet<int>();
        List<string> resListCombine = new List<string>();

        // 玩家
        StoryTemplate story = StoryController.Instance.GetCurrentStory();


        // 玩家的模型
        {
            // The player record is created whatever the story; its model id comes from the local
            // player and its position from the story template.
            m_player_position = new RolePosition();
            m_player_position.role_type = ROLE_TYPE.PLAYER;
            m_player_position.role_model_id = GameController.Instance.GetLocalPlayer().get_player_model_id();
            m_player_position.position_index = story.player_position;

            int skinId = m_player_position.role_model_id;
            if (ResManager.Instance.GetCachedSoldierGameObject(skinId) == null && !temp_soldier_id_set.Contains(skinId))
            {
                resListCombine.AddRange(SoldierModelHelper.GetResListFromSkinID_CombineRes(skinId));
                temp_soldier_id_set.Add(skinId);
            }
        }


        // main npc的模型
        NPCHeroTemplate npcTem = GameConf.Instance.GetNPCHeroTemplateByID(story.main_npc_id);
        // A missing NPC template leaves that role's record unset and only logs a warning.
        if (null != npcTem)
        {
            m_main_npc_position = new RolePosition();
            m_main_npc_position.role_type = ROLE_TYPE.MAIN_NPC;
            m_main_npc_position.role_model_id = npcTem.id_3d_model;
            m_main_npc_position.position_index = story.npc_position;

            int skinId = m_main_npc_position.role_model_id;
            if (ResManager.Instance.GetCachedSoldierGameObject(skinId) == null && !temp_soldier_id_set.Contains(skinId))
            {
                resListCombine.AddRange(SoldierModelHelper.GetResListFromSkinID_CombineRes(skinId));
                temp_soldier_id_set.Add(skinId);
            }
        }
        else
        {
            HLog.LogWarning("StoryScreen InitRoleModels, not find main npc model, id " + story.main_npc_id);
        }


        NPCHeroTemplate npcTem1 = GameConf.Instance.GetNPCHeroTemplateByID(story.follow_npc_id_1);
        if (null != npcTem1)
        {
            HLog.LogWarning("------------------------- npc1 " + story.follow_npc_id_1 + ", model_id " + npcTem1.id_3d_model);
            m_follow_npc_position_1 = new RolePosition();
            m_follow_npc_position_1.role_type = ROLE_TYPE.FOLLOW_NPC;
            m_follow_npc_position_1.role_model_id = npcTem1.id_3d_model;
            // Followers reuse the main NPC's position_index; it only gates placement and shadows,
            // since followers are positioned relative to the main NPC.
            m_follow_npc_position_1.position_index = story.npc_position;

            int skinId = m_follow_npc_position_1.role_model_id;
            if (ResManager.Instance.GetCachedSoldierGameObject(skinId) == null && !temp_soldier_id_set.Contains(skinId))
            {
                resListCombine.AddRange(SoldierModelHelper.GetResListFromSkinID_CombineRes(skinId));
                temp_soldier_id_set.Add(skinId);
            }
        }
        else
        {
            HLog.LogWarning("StoryScreen InitRoleModels, not find follow_npc_id_1 model, id " + story.follow_npc_id_1);
        }



        NPCHeroTemplate npcTem2 = GameConf.Instance.GetNPCHeroTemplateByID(story.follow_npc_id_2);
        if (null != npcTem2)
        {
            HLog.LogWarning("------------------------- npc2 " + story.follow_npc_id_2 + ", model_id " + npcTem2.id_3d_model);

            m_follow_npc_position_2 = new RolePosition();
            m_follow_npc_position_2.role_type = ROLE_TYPE.FOLLOW_NPC;
            m_follow_npc_position_2.role_model_id = npcTem2.id_3d_model;
            m_follow_npc_position_2.position_index = story.npc_position;

            int skinId = m_follow_npc_position_2.role_model_id;
            if (ResManager.Instance.GetCachedSoldierGameObject(skinId) == null && !temp_soldier_id_set.Contains(skinId))
            {
                resListCombine.AddRange(SoldierModelHelper.GetResListFromSkinID_CombineRes(skinId));
                temp_soldier_id_set.Add(skinId);
            }
        }
        else
        {
            HLog.LogWarning("StoryScreen InitRoleModels, not find follow_npc_id_2 model, id " + story.follow_npc_id_2);
        }


        HLog.LogWarning("------------------------- add download list " + resListCombine.Count);
        // The listener carries LOADER_NAME so OnRoleModelDownLoaded can pick out this group's
        // completion.
        HLoaderListenerUnit unit = new HLoaderListenerUnit(LOADER_NAME, OnRoleModelDownLoaded, resListCombine);

        ResManager.Instance.ForceStartDownloadItemGroup(resListCombine,100);
        ResManager.Instance.AddGroupItemsListeners(unit);
    }

    /// <summary>
    /// Acts only on group completion of the role-model group, whose listener unit arrives as
    /// param[0].
    /// </summary>
    void OnRoleModelDownLoaded(eHloaderEvent eventType, params object[] param)
    {
        if (eventType == eHloaderEvent.eHLE_GroupDownloadComplete && LOADER_NAME == ((HLoaderListenerUnit)param[0]).m_name)
        {
            HLog.LogWarning("------------------------- StoryScreen download completed ");

            // The main NPC is placed before the followers because they are parented to its model.
            // Follower offsets are in the main NPC's local space: one unit to each side and 1.5
            // units back along its local z axis.
            PlaceRoleModel(m_player_position, Vector3.zero);
            PlaceRoleModel(m_main_npc_position, Vector3.zero);
            PlaceRoleModel(m_follow_npc_position_1, new Vector3(1f, 0f, -1.5f));
            PlaceRoleModel(m_follow_npc_position_2, new Vector3(-1f, 0f, -1.5f));

            // Shadows come after placement since they attach to the placed models, and the first
            // sub-story starts only after both.
            OnSetShadow();

            StartSubStory();
        }
    }



    /// <summary>
    /// Loads the shared shadow_plane asset if it is not cached; otherwise calls the handler
    /// directly with no listener unit.
    /// </summary>
    void OnSetShadow()
    {
        if (!ResManager.Instance.HaveCachedObjectInMainAsset("shadow_plane"))
        {
            List<string> resList = new List<string>();
            resList.Add("shadow_plane");
            HLoaderListenerUnit unit = new HLoaderListenerUnit("shadow_plane", OnInitShadowEvent, resList);
            ResManager.Instance.ForceStartDownloadItemGroup(resList,100);
            ResManager.Instance.AddGroupItemsListeners(unit);
        }
        else
        {
            // The handler never reads param, so null is passed.
            OnInitShadowEvent(eHloaderEvent.eHLE_GroupDownloadComplete, null);
        }
    }

    /// <summary>
    /// Gives each placed role its own copy of the shadow plane, parented to the model and raised
    /// 0.1 above its origin so it moves and scales with it.
    /// </summary>
    void OnInitShadowEvent(eHloaderEvent eventType, params object[] param)
    {
        if (eventType == eHloaderEvent.eHLE_GroupDownloadComplete)
        {
            GameObject shadowObj = ResManager.Instance.GetCachedGameObjectInMainAsset("shadow_plane");
            if (shadowObj != null)
            {
                // Roles skipped by PlaceRoleModel leave model_game_object null and get no shadow.
                if (m_player_position != null && m_player_position.position_index != 0 && m_player_position.model_game_object != null) // 不等于0位置没有人
                {
                    GameObject obj = Instantiate(shadowObj) as GameObject;
                    obj.SetActiveRecursively(true);
                    obj.name = "shadow_plane";
                    obj.transform.parent = m_player_position.model_game_object.transform;
                    obj.transform.localPosition = new Vector3(0, 0.1f, 0);
                }

                if (m_main_npc_position != null && m_main_npc_position.position_index != 0 && m_main_npc_position.model_game_object != null) // 不等于0位置没有人
                {
                    GameObject obj = Instantiate(shadowObj) as GameObject;
                    obj.SetActive(true);
                    obj.name = "shadow_plane";
                    obj.transform.parent = m_main_npc_position.model_game_object.transform;
                    obj.transform.localPosition = new Vector3(0, 0.1f, 0);
                    obj.active = true;
                }

                if (m_follow_npc_position_1 != null && m_follow_npc_position_1.position_index != 0 && m_follow_npc_position_1.model_game_object != null) // 不等于0位置没有人
                {
                    GameObject obj = Instantiate(shadowObj) as GameObject;
                    obj.SetActiveRecursively(true);
                    obj.name = "shadow_plane";
                    obj.transform.parent = m_follow_npc_position_1.model_game_object.transform;
                    obj.transform.localPosition = new Vector3(0, 0.1f, 0);
                }

                if (m_follow_npc_position_2 != null && m_follow_npc_position_2.position_index != 0 && m_follow_npc_position_2.model_game_object != null) // 不等于0位置没有人
                {
                    GameObject obj = Instantiate(shadowObj) as GameObject;
                    obj.SetActiveRecursively(true);
                    obj.name = "shadow_plane";
                    obj.transform.parent = m_follow_npc_position_2.model_game_object.transform;
                    obj.transform.localPosition = new Vector3(0, 0.1f, 0);
                }
            }
        }
    }

    /// <summary>
    /// Creates a role's model and attaches it to the scene by role type. The sample soldier comes
    /// from the ResManager cache or is built from the downloaded resources and then cached, and the
    /// scene gets an Instantiate copy of it.
    /// </summary>
    void PlaceRoleModel(RolePosition role_position, Vector3 offset)
    {

        if (null == role_position)
        {
            HLog.LogWarning("StoryScreen PlaceRoleModel role model_id = 0 ");
            return;
        }

        // Model id 0 means there is no model to build.
        if (role_position.role_model_id == 0)
        {
            HLog.LogWarning("StoryScreen PlaceRoleModel role model_id = 0 ");
            return;
        }

        // Position 0 means the role has no place in this story.
        if(role_position.position_index == 0)
        {
            HLog.LogError("[DEV]--------- PlaceRoleModel  role_position.position_index == 0!");
            return;
        }

        HLog.LogWarning("---------------- role model id " + role_position.role_model_id);
        int read_skinID = role_position.role_model_id;
        GameObject sample_soldier = null;
        // The first role with a skin builds the doll and caches it; later roles with the same skin
        // reuse that cached sample.
        if (!ResManager.Instance.HaveCachedSoldierGameObject(read_skinID))
        {
            sample_soldier = SoldierDoll.CreateSoldierDollById_CombineRes(read_skinID);
            if (null == sample_soldier)
            {
                HLog.LogWarning("StoryScreen SoldierDoll.CreateSoldierDollById_CombineRes fail, model_id " + read_skinID);
                return;
            }
            ResManager.Instance.AddCacheSoldierGameObject(read_skinID, sample_soldier);


            if (sample_soldier == null)
            {
                HLog.LogError(string.Format("Create Role error,ModelId:{0}", read_skinID));
                return;
            }
        }
        else
        {
            sample_soldier = ResManager.Instance.GetCachedSoldierGameObject(read_skinID);
        }


        // Followers are parented to the main NPC model, so they are skipped when it was not placed.
        if (role_position.role_type == ROLE_TYPE.FOLLOW_NPC && m_main_npc_position.model_game_object == null)
        {
            HLog.LogWarning("StoryScreen PlaceRoleModel, main npc not placed, skip follow npc " + read_skinID);
            return;
        }

        // The sample stays as the cache entry; the role gets a copy.
        role_position.model_game_object = (GameObject)Instantiate(sample_soldier);
        role_position.model_game_object.SetActiveRecursively(true);
        switch(role_position.role_type)
        {
            // A follower is a child of the main NPC model, so it moves, rotates and scales with
            // it; its own scale is reduced by 0.7 on top of the parent's.
            case ROLE_TYPE.FOLLOW_NPC:
                role_position.model_game_object.transform.parent = m_main_npc_position.model_game_object.transform;
                role_position.model_game_object.transform.localPosition = Vector3.zero + offset;
                role_position.model_game_object.transform.localScale *= 0.7f;
                AnimationController anim_ctrl_npc = role_position.model_game_object.AddComponent<AnimationController>();
                if (null != anim_ctrl_npc)
                {
                    anim_ctrl_npc.SetAnimPlayOption("Walk", AnimationController.CLIP_PLAY_METHOD.LOOP, 1f, UnityEngine.WrapMode.Loop);
                    anim_ctrl_npc.SetAnimPlayOption("Idle", AnimationController.CLIP_PLAY_METHOD.LOOP, 1f, UnityEngine.WrapMode.Loop);
                    anim_ctrl_npc.SetAnimPlayOption("Run", AnimationController.CLIP_PLAY_METHOD.LOOP, 1f, UnityEngine.WrapMode.Loop);
                    
                    anim_ctrl_npc.CrossFade("Idle");
                }
                break;

            // The placed copy is replaced by the soldier Factory builds from it with a STORY_NPC
            // SoldierTalkController; SetNPCMoveTarget and SwitchMainNPCAnimation drive the main
            // NPC through that controller.
            case ROLE_TYPE.MAIN_NPC:
                SoldierBaseInfo baseInfo = new SoldierBaseInfo();
                baseInfo.soldier_id = 0;
                role_position.model_game_object = Factory.Instance.CreateSoldierFromDoll_forMainUI(role_position.model_game_object, null, baseInfo, 0, true, SoldierTalkController.TYPE.STORY_NPC);
				// position_index selects the road anchor; for example 4 parents the model to
				// Pos_4.
				role_position.model_game_object.transform.parent = m_road_pos_transforms[role_position.position_index];
                role_position.model_game_object.transform.localPosition = Vector3.zero;
                break;

            // The player stands on its anchor with rotation reset and scale reduced by 0.7. It
            // registers looping clips for idle and run and play-once clips for attacks, skills and
            // idle variants.
            case ROLE_TYPE.PLAYER:
                role_position.model_game_object.transform.parent = m_road_pos_transforms[role_position.position_index];
                role_position.model_game_object.transform.localPosition = Vector3.zero;
                role_position.model_game_object.transform.localRotation = Quaternion.identity;
                role_position.model_game_object.transform.localScale *= 0.7f;
                AnimationController anim_ctrl_player = role_position.model_game_object.AddComponent<AnimationController>();
                if (null != anim_ctrl_player)
                {
                    anim_ctrl_player.SetAnimPlayOption("Idle",  AnimationController.CLIP_PLAY_METHOD.LOOP,          1.0f, UnityEngine.WrapMode.Loop);
                    anim_ctrl_player.SetAnimPlayOption("Run",   AnimationController.CLIP_PLAY_METHOD.LOOP,          1.0f, UnityEngine.WrapMode.Loop);
                    anim_ctrl_player.SetAnimPlayOption("Attack", AnimationController.CLIP_PLAY_METHOD.PLAY_ONCE,     1.0f, UnityEngine.WrapMode.Default);
                    anim_ctrl_player.SetAnimPlayOption("Skill", AnimationController.CLIP_PLAY_METHOD.PLAY_ONCE,     1.0f, UnityEngine.WrapMode.Default);
                    anim_ctrl_player.SetAnimPlayOption("Skill1", AnimationController.CLIP_PLAY_METHOD.PLAY_ONCE, 1.0f, UnityEngine.WrapMode.Default);
                    anim_ctrl_player.SetAnimPlayOption("Skill2", AnimationController.CLIP_PLAY_METHOD.PLAY_ONCE, 1.0f, UnityEngine.WrapMode.Default);

                    anim_ctrl_player.SetAnimPlayOption("Idle_1", AnimationController.CLIP_PLAY_METHOD.PLAY_ONCE, 1.0f, UnityEngine.WrapMode.Default);
                    anim_ctrl_player.SetAnimPlayOption("Idle_2", AnimationController.CLIP_PLAY_METHOD.PLAY_ONCE, 1.0f, UnityEngine.WrapMode.Default);
                    anim_ctrl_player.SetAnimPlayOption("Idle_Weak", AnimationController.CLIP_PLAY_METHOD.PLAY_ONCE, 1.0f, UnityEngine.WrapMode.Default);
                    anim_ctrl_player.SetAnimPlayOption("OnAttack", AnimationController.CLIP_PLAY_METHOD.PLAY_ONCE, 1.0f, UnityEngine.WrapMode.Default);
                    anim_ctrl_player.CrossFade("Idle");
                }
                break;

            default:
                HLog.LogWarning("--------------- StoryScreen PlaceRoleModel error, no match role type for " + role_position.role_type);
                break;
        }
        
    }


    // clip_name见FixedAnimName.cs
    public void SetNPCMoveTarget(int position_index, float move_time)
    {
        // Movement is done by the main NPC's SoldierTalkController through its message queue; the
        // followers, as its children, travel with it and only need their clip switched to running.
        // The main NPC's model is used here without a null check.
        if (null != m_main_npc_position)
        {
            SoldierTalkController soldier_avatar_ctrl = m_main_npc_position.model_game_object.GetComponent<SoldierTalkController>();
            soldier_avatar_ctrl.nTargetID = position_index;  // 目标地点区域
            soldier_avatar_ctrl.MoveTime = move_time;        // 移动时间

            // 放入消息队列
            soldier_avatar_ctrl.PopMessage(new myMessage(eMessageType.MOVE_TARGET));

            // 其他npc跟随行走
            SwitchFollowNPCAnimation(eFixedAnimName.OnRun);            
        }
    }
    
    // clip_name见FixedAnimName.cs
    public void SwitchFollowNPCAnimation(eFixedAnimName clip_index)
    {
        // The enum value is used directly as an index into DollData.FixedAnimNameStrings.
        string clip_name = DollData.FixedAnimNameStrings[(int)clip_index];

        HLog.LogError("clipname = " + clip_name);
        
        // Followers that were never placed are skipped.
        if (null != m_follow_npc_position_1 && null != m_follow_npc_position_1.model_game_object)
        {
            AnimationController anim_ctrl = m_follow_npc_position_1.model_game_object.GetComponent<AnimationController>();
            if (null != anim_ctrl)
            {
                anim_ctrl.Play(clip_name);
            }
        }

 
       

        if (null != m_follow_npc_position_2 && null != m_follow_npc_position_2.model_game_object)
        {
            AnimationController anim_ctrl = m_follow_npc_position_2.model_game_object.GetComponent<AnimationController>();
            if (null != anim_ctrl)
            {
                anim_ctrl.Play(clip_name);
            }
        }
    }

    // clip_name见FixedAnimName.cs
    public void SwitchMainNPCAnimation(eFixedAnimName clip_index)
    {

        // The main NPC's clip is queued as a PLAY_ANIMATION message rather than played directly,
        // so it goes through the same SoldierTalkController queue as its moves.
        if (null != m_main_npc_position && null != m_main_npc_position.model_game_object)
        {
            SoldierTalkController soldier_avatar_ctrl = m_main_npc_position.model_game_object.GetComponent<SoldierTalkController>();
            if (null != soldier_avatar_ctrl)
            {
                // 放入消息队列 播放动画
                myMessage m_msg = new myMessage(eMessageType.PLAY_ANIMATION, clip_index);
                soldier_avatar_ctrl.PopMessage(m_msg);
            }
        }

    }

    // clip_name见FixedAnimName.cs
    public void SwitchPlayerAnimation(eFixedAnimName clip_index)
    {
        if (null != m_player_position && null != m_player_position.model_game_object)
        {
            AnimationController anim_ctrl = m_player_position.model_game_object.GetComponent<AnimationController>();

            if (null != anim_ctrl)
            {
                // Values outside the name table are logged and ignored.
                int index = (int)clip_index;
                if (index >= 0 && index < DollData.FixedAnimNameStrings.Length)
                {
                    HLog.LogWarning("StoryScreen SwitchPlayerAnimation, animation " + clip_index);
                    string clip_name = DollData.FixedAnimNameStrings[index];

                    anim_ctrl.Stop();
                    anim_ctrl.Play(clip_name);
                }
                else
                {
                    HLog.LogWarning("StoryScreen SwitchPlayerAnimation, animation index out of range " + clip_index);
                }
            }
        }
    }

    /// <summary>
    /// Shows the screen, clears the ResManager cache pool, lets StoryController take the lowest-id
    /// queued story, resets the main UI soldiers and starts loading role models; the rest continues
    /// in OnRoleModelDownLoaded.
    /// </summary>
    public void StartStory()
    {
        this.gameObject.active = true;

        ResManager.Instance.ClearCachePool();
        StoryController story_ctrl = StoryController.Instance;
        story_ctrl.StartStory();

        MainUISoldierController.Instance.Reset();
        
        InitRoleModels();
    }


    /// <summary>
    /// Drops the role records first, so later calls such as SwitchPlayerAnimation find nothing to
    /// drive. It then clears what sits under the road anchors and reports the story's end through
    /// StoryController.
    /// </summary>
    void StopStory()
    {
        HLog.LogError("[DEV]--------- StopStory");


        m_player_position = null;
        m_main_npc_position = null;
        m_follow_npc_position_1 = null;
        m_follow_npc_position_2 = null;
        RemoveAllRole();

        StoryController story_ctrl = StoryController.Instance;
        story_ctrl.EndStory();
    }

    /// <summary>
    /// Visits every road anchor, including the null slot 0; followers are not visited separately
    /// since they sit under the main NPC model.
    /// </summary>
    void RemoveAllRole()
    {
        for (int i = 0; i < m_road_pos_transforms.Count; i++)
        {
            Transform pos_transform = m_road_pos_transforms[i];
            uiAttachment.Instance.DestroyAllGameObject(pos_transform);
        }
    }

    /// <summary>
    /// If StoryController still has queued stories, the next one starts right away; otherwise the
    /// music stops, the screen is hidden, the cache pool is cleared and the main screen is shown.
    /// </summary>
    public void OnStoryEnd()
    {
        if (StoryController.Instance.HasNewStory())
        {
            StartStory();
        }
        else
        {
            EndBGMusic();

            this.gameObject.SetActiveRecursively(false);
            ResManager.Instance.ClearCachePool();
            RootScript.Instance.MainScreenShow();
        }
    }



    /// <summary>
    /// Starts the first sub-story once the models are placed; a story without sub-stories goes
    /// straight to StopStory.
    /// </summary>
    void StartSubStory()
    {
        SubStoryTemplate sub_story_template = StoryController.Instance.NextSubStory();

        if (null != sub_story_template)
        {
            SubStory sub_story = CreateSubStory(sub_story_template);
        }
        else
        {
            // 故事中没有substory
            HLog.LogWarning("StoryScreen the story has no one sub_story");
            StopStory();
        }
    }

    /// <summary>
    /// Advances to the next sub-story of the current story and starts it; once the list is
    /// exhausted the story is stopped.
    /// </summary>
    public void NextSubStory()
    {
        SubStoryTemplate sub_story_template = StoryController.Instance.NextSubStory();
        if (null != sub_story_template)
        {
            SubStory sub_story = CreateSubStory(sub_story_template);
        }
        else
        {
            HLog.LogWarning("StoryScreen the story does not have next sub_story, the story ends!");
            // 如果没下一个，故事停止
            StopStory();
        }
    }





    /// <summary>
    /// Re-registers the network callback each time the screen is shown, starts the background music
    /// and shows the back banner.
    /// </summary>
    void OnEnable()
    {
        SetPnetCallback();
        // 播放故事背景音乐
        PlayStoryBGMusic();
        m_trans.FindChild("back_banner").gameObject.SetActiveRecursively(true);
    }


    /// <summary>
    /// Shrinks the main NPC and the player to zero scale over duration; followers, parented to the
    /// main NPC, shrink with it.
    /// </summary>
    public void NpcDisappear(float duration)
    {
        if (null != m_main_npc_position && m_main_npc_position.model_game_object != null)
        {

            TweenScale.Begin(m_main_npc_position.model_game_object, duration, Vector3.zero);
        }

        if (null != m_player_position && m_player_position.model_game_object != null)
        {
            TweenScale.Begin(m_player_position.model_game_object, duration, Vector3.zero);
        }
    }

    #region background music
    /// <summary>
    /// Runs the music setup as a coroutine so that PlayBGMusic can yield before calling ResManager.
    /// </summary>
    private void PlayStoryBGMusic()
    {
        StartCoroutine(PlayBGMusic());        
    }

    private IEnumerator PlayBGMusic()
    {
        // Yields once before touching ResManager, so the request is made on a later frame than
        // OnEnable.
        yield return new WaitForSeconds(0);
        // The download is forced only when the asset is not already present; the listener is added
        // either way.
        if (!ResManager.Instance.AssetHasDownloaded(m_storyBgMusic))
        {
            ResManager.Instance.ForceStartDownloadItem(m_storyBgMusic, 80);
        }
        ResManager.Instance.AddDownLoadListener(m_storyBgMusic, OnBGMusicDownloaded);
    }

    /// <summary>
    /// Once the asset has downloaded, starts the music and fades it in over m_fadeInTime, then
    /// removes this listener and unloads the loading item.
    /// </summary>
    private void OnBGMusicDownloaded(LoadingItem item)
    {
        if (item.m_state == eLoadingState.finishedDownload)
        {
            m_audioSrc = AudioManager.Instance.PlayBGMusic(m_storyBgMusic, true);
            AudioManager.Instance.FadeSound(AudioManager.Instance.gameObject, m_audioSrc, true, m_fadeInTime);
            item.removeListener(OnBGMusicDownloaded);
            ResManager.Instance.UnloadItem(item.m_id);
        }
    }

    /// <summary>
    /// Nothing is stopped when the music never started; otherwise the source goes to
    /// AudioManager.StopSound with 0.5 as its last argument.
    /// </summary>
    private void EndBGMusic()
    {
        if (m_audioSrc != null)
        {
            AudioManager.Instance.StopSound(m_audioSrc, true, 0.5f);
        }
    }
    #endregion
}

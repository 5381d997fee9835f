/*
 * Controls one magic (skill) button on the fight HUD. init either fills the button from a skill
 * template or shows a lock icon when the local player's level is below GameConf.Magic_Unlock_Level
 * for that slot. OnClick checks cooldown, magic power and cast conditions. Direct and camera
 * skills are sent as a skill-play net event and start cooldown; indirect skills get a
 * PlayerSkillController handed to the cursor for targeting. Update advances the cooldown and
 * drives the slider and greyscale icon; when cooldown ends it sets GameController's per-index
 * unlock flags, which PlayMagic and ResetAutoBattleData use for auto battle. The static
 * mFingerShow is shared by every button and gates the tutorial finger hint.
 */
using UnityEngine;
using PNet;


/// <summary>
/// hud magic ui script
/// </summary>
internal class HUD_MagicUI : EventMonoBehavior
{
    /// <summary>
    /// Together with END_MAGIC_INDEX this bounds m_magic_index to 0..2 inclusive; OnClick ignores
    /// clicks outside that range.
    /// </summary>
    private const int START_MAGIC_INDEX = 0;             //magic start index
    private const int END_MAGIC_INDEX = 2;               //magic end index
    private const int MAGIC_CLICK_TIMES = 1;

    /// <summary>
    /// The slot index given to init; it indexes Magic_Unlock_Level and is sent as the button ID in
    /// skill events.
    /// </summary>
    private int m_magic_index;                           //magic index local player counts

    private PlayerJinengTemplate m_magicTemplate;        //magic template
    /// <summary>
    /// The cooldown length from the local player. Update divides elapsed milliseconds (or server
    /// time pieces in match mode) by it, so it is in those same units.
    /// </summary>
    private float m_time_cool_down;                      //magic CD time local player counts
    private bool m_isIn_cool_down;                       //if magic in CD period?
    /// <summary>
    /// Used outside non-robot match mode; match mode uses m_time_start_cool_down_timepiece instead.
    /// Every place that starts a cooldown picks one with the same mode test that Update uses.
    /// </summary>
    private float m_time_start_cool_down;                //CD count start time

    private int m_time_start_cool_down_timepiece;

    private UISprite m_sprite;                           //magic icon ui sprite
    /// <summary>
    /// Tracks whether the greyscale shader is applied, so the shader swap and object toggle in
    /// Update run only on a change of state, not every frame.
    /// </summary>
    private bool m_isblack;                              //if magic is black mask

    private HeadquarterController m_headquarterController; //player who hold this magic

    private UISlider m_slider;      //magic icon slider on top of hud auto changing when cool down

    private FightHUD mFightHud;

    public GameObject IconCancel;
    public GameObject Icon_MagicLock;
    public GameObject Icon_MagicLockTips;


    private bool m_bPlayMagic = false;
    /// <summary>
    /// Parsed from the last character of the object's name, separate from m_magic_index; only the
    /// values 1, 2 and 3 map to GameController unlock flags.
    /// </summary>
    private int m_Index = 0;

    private void OnEnable()
    {
        // A name ending in "2" yields 2. A non-digit final character makes TryParse leave 0, which
        // matches no unlock-flag case.
        string sIndex = gameObject.name.Substring(gameObject.name.Length - 1);

        HLog.LogError("  index : " +sIndex);
        int.TryParse(sIndex, out m_Index);
        HLog.LogError("  magic  m_Index : " + m_Index);

        mFightHud = NGUITools.FindInParents<FightHUD>(this.gameObject);
       
    }

    /// <summary>
    /// Static, so it is shared by every magic button. The code here only ever sets it to false.
    /// </summary>
    private static bool mFingerShow = true;

    /// <summary>
    /// init magic button
    /// </summary>
    /// <param name="index">button index</param>
    /// <param name="magicTemplate">magic template</param>
    /// <param name="headquarterController">who use the magic</param>
    public void init(int index, PlayerJinengTemplate magicTemplate, HeadquarterController headquarterController)
    {
        IPNetPlayer localPlayer = pNet.Instance.GetLocalPlayer();

        m_magic_index = index;
        HLog.LogError("  ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~m_magic_index  "+m_magic_index);
        m_headquarterController = headquarterController;

        // Without a template, an unlocked slot simply hides the button. A locked slot stays
        // visible with its collider and this script disabled (so Update stops) and shows the
        // unlock level next to a system text.
        if (magicTemplate == null)
        {
            gameObject.SetActive(false);
            // index is used directly into Magic_Unlock_Level, so it must lie within that array.
            if (localPlayer.GetPlayerLevel() >= GameConf.Magic_Unlock_Level[index])
            {
                if (Icon_MagicLock != null && Icon_MagicLockTips != null)
                {
                    Icon_MagicLock.SetActive(false);
                    Icon_MagicLockTips.SetActive(false);
                }
            }
            else
            {
                transform.GetComponent<Collider>().enabled = false;
                this.enabled = false;
                gameObject.SetActive(true);

                //add lock icon
                if (Icon_MagicLock != null && Icon_MagicLockTips != null)
                {
                    Icon_MagicLock.SetActive(true);
                    Icon_MagicLockTips.SetActive(true);
                    Icon_MagicLockTips.GetComponent<TotemUILabel>().SetText(GameConf.Magic_Unlock_Level[index].ToString() + new TotemString(36000164).GetSystemString());
                }
            }

            if (IconCancel != null)
            {
                IconCancel.SetActive(false);
            }
        }
        else
        {
            HLog.Log("----------------------- magic index = " + index + " magic level = " + magicTemplate.Level);
            m_magicTemplate = magicTemplate;

            m_sprite = this.gameObject.transform.FindChild("Icon").gameObject.GetComponent<UISprite>();
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(m_sprite, magicTemplate.strIcon);
            m_sprite.MakePixelPerfect();

            // MakePixelPerfect resets the icon to its native size; it is then scaled to 61% of
            // that.
            Vector3 spriteSize = m_sprite.transform.localScale;
            spriteSize.x *= 0.61f;
            spriteSize.y *= 0.61f;
            m_sprite.transform.localScale = spriteSize;

            m_isblack = false;
            this.transform.FindChild("Label").gameObject.GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty, Color.blue));

            // A configured button starts in cooldown, so it cannot be cast until its first
            // cooldown has elapsed.
            m_isIn_cool_down = true;
            if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode && GameController.Instance.isRobotGame == false)
            {
                m_time_start_cool_down_timepiece = NetEventManager.ServerTimePiece;
            }
            else
            {
                m_time_start_cool_down = Time.fixedTime;
            }

            if (localPlayer.GetPlayerLevel() >= GameConf.Magic_Unlock_Level[index])
            {
                //add lock icon
                if (Icon_MagicLock != null && Icon_MagicLockTips != null)
                {
                    Icon_MagicLock.SetActive(false);
                    Icon_MagicLockTips.SetActive(false);
                    transform.GetComponent<Collider>().enabled = true;
                }

            }
            else
            {
                transform.GetComponent<Collider>().enabled = false;
                gameObject.SetActive(true);
                //add lock icon
                if (Icon_MagicLock != null && Icon_MagicLockTips != null)
                {
                    Icon_MagicLock.SetActive(true);
                    Icon_MagicLockTips.SetActive(true);
                    Icon_MagicLockTips.GetComponent<TotemUILabel>().SetText(GameConf.Magic_Unlock_Level[index].ToString() + new TotemString(36000164).GetSystemString());
                }
            }

            HiccupPlayer localPlayer2 = GameController.Instance.LocalPlayer;
            // Depends on m_magicTemplate, which is assigned above.
            m_time_cool_down = localPlayer2.GetMagicCoolDownTime(m_magicTemplate);

            m_slider = this.gameObject.transform.FindChild("Progress Bar").GetComponent<UISlider>();
            m_slider.sliderValue = 0;

            //tutorial magic create
            if (TutorialManager.Instance.IsDoingTutorial == true && TutorialManager.Instance.CurrentStep.StepID < 1500)
            {
                m_isIn_cool_down = false;
                transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
                GetComponent<BoxCollider>().enabled = false;
            }

            // The cancel icon is only shown while an indirect skill is waiting for a target.
            IconCancel.SetActiveRecursively(false);
        }

        // The key "<playerId>_magic_create" records whether the player has pressed a magic button.
        // Once it is at least 1, or the play mode is not normal, the finger hint stays off.
        if (1 <= PlayerPrefs.GetInt(pNet.Instance.GetLocalPlayer().GetPlayerId().ToString() + "_magic_create") ||
            GameController.Instance.gamePlayMode != GamePlayMode.eGPM_Normal)
        {
            mFingerShow = false;
        }

    }


    void OnClick()
    {
        if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal)
        {
            // The stored count stops at 1: the first press stores 1, and a later press (1 + 1 = 2)
            // turns the finger hint off instead of storing.
            int pressCount = PlayerPrefs.GetInt(pNet.Instance.GetLocalPlayer().GetPlayerId().ToString() + "_magic_create") + 1;
            if (pressCount <= 1)
            {
                PlayerPrefs.SetInt(pNet.Instance.GetLocalPlayer().GetPlayerId().ToString() + "_magic_create", pressCount);
            }
            else
            {
                mFingerShow = false;
            }

            // The finger is hidden on every normal-mode click, even when the checks below refuse
            // the cast.
            mFightHud.set_magic_finger_active(false);
        }
        if (!GameController.Instance.CanPlay)
        {
            return;
        }

        if (m_headquarterController == null)
        {
            return;
        }

        // During cooldown the click only releases a skill the cursor is holding if it belongs to a
        // different template; nothing is cast.
        if (m_isIn_cool_down == true)
        {
            // in cool down time that magic can't used
            if (CursorInfo.Instance.CanPickUpSkill() == false && CursorInfo.Instance.PickedSkill != null)
            {
                if (m_magicTemplate != null && CursorInfo.Instance.PickedSkill.JnTemplate.ID != m_magicTemplate.ID)
                {
                    CursorInfo.Instance.releasePickedSkill();
                }
            }
            return;
        }

        if (m_magic_index < START_MAGIC_INDEX || m_magic_index > END_MAGIC_INDEX)
        {
            //out of boundary
            return;
        }

        if (TutorialManager.Instance.IsDoingTutorial == true && TutorialManager.Instance.CurrentStep.StepID == 1500)
        {
            TutorialManager.Instance.FinshCurrentStep();
        }

        // If the cursor is already holding a skill, it is released. With a template, that click
        // only cancels the held skill and does not start a new one.
        bool canCastMagic = true;
        if (CursorInfo.Instance.CanPickUpSkill() == false && CursorInfo.Instance.PickedSkill != null)
        {

            if (m_magicTemplate != null)
            {
                //just cancel old used magic, don't cast new magic
                canCastMagic = false;
            }
              

            CursorInfo.Instance.releasePickedSkill();
        }

        if (CursorInfo.Instance.CanPickUpSkill() == true && canCastMagic == true)
        {
            //trigger here
            if (m_magicTemplate != null)
            {
                if (PlayerSkillController.canCondition(m_magicTemplate) == false) //sometimes needs certain conditions to start magic
                {
                    return;
                }

                // xiaohaoParams[0] is the cost compared against the headquarters' Mofazhi; Update
                // uses the same value to grey the icon.
                if (m_headquarterController.Mofazhi < m_magicTemplate.xiaohaoParams[0])
                {
                    //not enough magic power
                    return;
                }

                // At full Mofazhi, a skill with any jiaMPZhijie effect is refused.
                if (m_headquarterController.Mofazhi >= m_headquarterController.MaxMofazhi)
                {
                    for (int i = 0; i < m_magicTemplate.jnEffects.Length; i++)
                    {
                        if (m_magicTemplate.jnEffects[i].xiaoguoType == JnEffectType.jiaMPZhijie)
                        {
                            return;//mofazhi full already cast magic affect more mp can't cast
                        }
                    }
                }

                // Direct skills send the play event, apply the local pre-step on the caster's
                // headquarters, and start cooldown immediately.
                if (m_magicTemplate.jnShifangType == PlayerJnCastType.zhijie)
                {
                    //cast direct magic

                    int templateID = m_magicTemplate.ID;
                    NetEventGameSkillPlay skillplay = (NetEventGameSkillPlay)NetEvent.CreateNetEvent(NetEventType.eNE_GameSkillPlay);
                    skillplay.m_iParty = GameController.Instance.LocalPlayer.Party;
                    skillplay.m_iSeat = GameController.Instance.LocalPlayer.Seat;
                    skillplay.m_iButtonID = m_magic_index;
                    skillplay.m_iJineng = templateID;
                    NetEventManager.Instance.SendNetEvent(skillplay);

                    HeadquarterController headquarter = GameController.Instance.GetHeaderquarter(skillplay.m_iParty, skillplay.m_iSeat);
                    headquarter.PreKickOutForPlayerSkill(m_magicTemplate);

                    m_isIn_cool_down = true;
                    if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode && GameController.Instance.isRobotGame == false)
                    {
                        m_time_start_cool_down_timepiece = NetEventManager.ServerTimePiece;
                    }
                    else
                    {
                        m_time_start_cool_down = Time.fixedTime;
                    }
                }
                else if (m_magicTemplate.jnShifangType == PlayerJnCastType.jianjie)
                {
                    //indirect magic needs a target picked by the cursor

                    IconCancel.SetActiveRecursively(true);

                   HLog.LogWarning("~~~ HUD_MagicUI onClick indirect skill ");
                    //if not cast direct, need cast magic GameObject
                    GameObject trailObject = new GameObject();
                    // The indirect branch starts no cooldown; releaseMagicNow is the public way to
                    // start one and hide the cancel icon.
                    PlayerSkillController trail = (PlayerSkillController)trailObject.AddComponent(typeof(PlayerSkillController));
                    GameController gameController = GameController.Instance;
                    trail.Init(m_magicTemplate, gameController.LocalPlayer.Party, gameController.LocalPlayer.Seat, m_magic_index, true, null);

                    // If the cursor refuses the pickup, the temporary object is destroyed so no
                    // stray controller remains.
                    if (CursorInfo.Instance.PickUpSkill(trail) == false)
                    {
                        GameObject.Destroy(trailObject);
                    }
                    uiAttachment.Instance.getFightHUD().OnJineng = true;
                }
                else if (m_magicTemplate.jnShifangType == PlayerJnCastType.camera)
                {
                    //cast camera magic
                    int templateID = m_magicTemplate.ID;
                    NetEventGameSkillPlay skillplay = (NetEventGameSkillPlay)NetEvent.CreateNetEvent(NetEventType.eNE_GameSkillPlay);
                    skillplay.m_iParty = GameController.Instance.LocalPlayer.Party;
                    skillplay.m_iSeat = GameController.Instance.LocalPlayer.Seat;
                    skillplay.m_iButtonID = m_magic_index;
                    skillplay.m_iJineng = templateID;

                    CameraController camController = Camera.mainCamera.gameObject.GetComponent<CameraController>();
                    if (GirdManager.Mgr != null && camController != null)
                    {

                        // The target column is the camera's x offset from the grid's left-up
                        // corner divided by cellWidth and rounded; an offset left of the corner
                        // keeps 0. The column is then clamped to 1..Max_X-1, and the row is the
                        // middle one. Example: corner x 0, cellWidth 2, camera x 10.6 gives 5.3,
                        // rounded to 5; Max_X 10 keeps 5; ZCount 7 gives row 3.
                        Point gridPos = new Point(0, 0);

                        Vector3 camLocalPos = new Vector3(camController.transform.localPosition.x, 0, 0);
                        Vector3 offDistance = (camLocalPos - GirdManager.Mgr.mLeftUpConer);

                        if (offDistance.x >= -TMath.Epsilon)
                        {
                            gridPos.x = Mathf.RoundToInt((offDistance.x) / GirdManager.Mgr.cellWidth);
                        }

                        gridPos.x = (int)Mathf.Clamp(gridPos.x, 1f, GirdManager.Mgr.Max_X - 1f);

                        gridPos.y = GirdManager.Mgr.ZCount / 2;

                        skillplay.m_vPositionX = gridPos.x;
                        skillplay.m_vPositionZ = gridPos.y;

                        NetEventManager.Instance.SendNetEvent(skillplay);
                    }


                    m_isIn_cool_down = true;
                    if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode && GameController.Instance.isRobotGame == false)
                    {
                        m_time_start_cool_down_timepiece = NetEventManager.ServerTimePiece;
                    }
                    else
                    {
                        m_time_start_cool_down = Time.fixedTime;
                    }



                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Update does nothing until init has supplied a headquarters controller.
        if (m_headquarterController != null)
        {
            if (m_isIn_cool_down == true)
            {
                mFightHud.set_magic_finger_active(false);
                float time_cool_down = 0;

                if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode && GameController.Instance.isRobotGame == false)
                {
                    // In non-robot match mode, elapsed time comes from server time pieces;
                    // otherwise fixed-time seconds are converted to milliseconds. Example:
                    // cooldown 5000, 2.5 s elapsed gives 2500 / 5000 = 0.5 and a slider value of
                    // 0.5.
                    time_cool_down = NetEventManager.ServerTimePiece - m_time_start_cool_down_timepiece;
                }
                else
                {
                    time_cool_down = (Time.fixedTime - m_time_start_cool_down) * 1000;
                }

                float percent = time_cool_down / m_time_cool_down;
                if (percent >= 1.0f)
                {
                    m_bPlayMagic = true;
                    m_isIn_cool_down = false;

                    // Marks this button's magic as ready for auto battle; m_Index values other
                    // than 1 to 3 set nothing.
                    switch (m_Index)
                    {
                        case 1:
                            GameController.Instance.UnlockMagicIndex1 = true;
                            break;
                        case 2:
                            GameController.Instance.UnlockMagicIndex2 = true;
                            break;
                        case 3:
                            GameController.Instance.UnlockMagicIndex3 = true;
                            break;
                    }
                }
                // The slider starts full and drains to empty as cooldown completes.
                m_slider.sliderValue = 1 - percent;
                if (false == m_isblack)
                {
                    // The shader is changed on the atlas's material rather than on this sprite
                    // alone.
                    m_sprite.atlas.spriteMaterial.shader = Shader.Find("Totem/GrayScale");
                    m_sprite.atlas.spriteMaterial.SetFloat("_Grey", 1);
                    // Toggling the object off and on reruns OnDisable and OnEnable on its
                    // components, including this script's OnEnable, which re-reads m_Index and the
                    // FightHUD.
                    transform.gameObject.SetActive(false);
                    transform.gameObject.SetActive(true);
                    m_isblack = true;
                }
            }
            else
            {
                // Outside cooldown, the icon is grey while Mofazhi is below the cost and is
                // restored once it is enough.
                int xiaohao = m_magicTemplate.xiaohaoParams[0];
                if (m_headquarterController.Mofazhi < xiaohao)
                {
                    if (false == m_isblack)
                    {
                        m_sprite.atlas.spriteMaterial.shader = Shader.Find("Totem/GrayScale");
                        m_sprite.atlas.spriteMaterial.SetFloat("_Grey", 1);
                        transform.gameObject.SetActive(false);
                        transform.gameObject.SetActive(true);
                        m_isblack = true;
                    }
                }
                else
                {
                    if (true == m_isblack)
                    {
                        m_sprite.atlas.spriteMaterial.shader = Shader.Find("Unlit/Transparent Colored");
                        m_sprite.atlas.spriteMaterial.SetFloat("_Grey", 1);
                        transform.gameObject.SetActive(false);
                        transform.gameObject.SetActive(true);
                        m_isblack = false;

                        HLog.LogError("4444 : mFingerShow " + mFingerShow);
                        // When the icon turns usable again, the tutorial finger is shown unless
                        // the shared flag has turned it off.
                        if (mFingerShow == false)
                        {
                            mFightHud.set_magic_finger_active(false);
                        }
                        else
                        {
                            mFightHud.show_tutorial_magic_create();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Auto-battle entry point that acts like a click.
    /// </summary>
    public void PlayMagic()
    {
        OnClick();
        // Read after the click, so it is true both when this click started a cooldown and when one
        // was already running.
        if (m_isIn_cool_down)
        {
            ResetAutoBattleData();
        }



    }



    /// <summary>
    /// Only acts in auto magic battle. It clears that mode and this button's unlock flag, then
    /// moves BattleMagicIndex to the next slot, wrapping after UnlockMagicIndex. Example: with
    /// UnlockMagicIndex 3, index 3 becomes 4, which exceeds 3, so it resets to 1.
    /// </summary>
    private void ResetAutoBattleData()
    {
        if (GameController.Instance.BAutoMagicBattle == true)
        {
            HLog.LogError("    m_Index  " + m_Index);
            GameController.Instance.BAutoMagicBattle = false;

            switch (m_Index)
            {
                case 1:
                    GameController.Instance.UnlockMagicIndex1 = false;
                    break;
                case 2:
                    GameController.Instance.UnlockMagicIndex2 = false;
                    break;
                case 3:
                    GameController.Instance.UnlockMagicIndex3 = false;
                    break;
            }

            GameController.Instance.BattleMagicIndex++;
            if (GameController.Instance.BattleMagicIndex > GameController.Instance.UnlockMagicIndex)
            {
                GameController.Instance.BattleMagicIndex = 1;
            }
        }
    }
   

    //guide of learn
    public void releaseMagicNow()
    {
        // Starts cooldown the same way a cast does, with the same mode choice of timestamp.
        m_isIn_cool_down = true;
        if (GameController.Instance.CurGameMode == GameMode.eGM_MatchMode && GameController.Instance.isRobotGame == false)
        {
            m_time_start_cool_down_timepiece = NetEventManager.ServerTimePiece;
        }
        else
        {
            m_time_start_cool_down = Time.fixedTime;
        }
        DisableMagicCancelIcon();
    }

    public void DisableMagicCancelIcon()
    {
        // IconCancel must be assigned; there is no null check here.
        IconCancel.SetActiveRecursively(false);
    }
}

/*
 * Tracks whether a player skill is held on the cursor and turns a click into a cast. PickUpSkill
 * moves from idle to the picked-up state and sets the cursor look by skill range. While a skill is
 * held, OnClick validates the click, updates item counts or HUD buttons, fills the network skill
 * event, calls releasePickedSkill and then sends the event. releasePickedSkill returns everything
 * to idle, so picks and releases alternate, and the chosen soldier id is -1 when no target is
 * chosen.
 */
using System;
using UnityEngine;

public class CursorInfo : MonoBehaviour
{ 
    /// <summary>
    /// Assigned in Start, so Instance is null until the component has started.
    /// </summary>
    private static CursorInfo m_Instance;

    protected CursorInfo()
    { 
        RightClickLock = false;
    }
   
    public static CursorInfo Instance
    {
        get
        {
            return m_Instance;
        }
    }

    CursorState m_currentState;
    public CursorState cursorState
    {
        get
        {
            return m_currentState;
        }
        set
        {
            m_currentState = value;
        }
    }

    /// <summary>
    /// Starts as not valid and becomes CSS_Noraml in Start.
    /// </summary>
    CuresorShowState m_ShowState = CuresorShowState.CSS_NotValid;
    public CuresorShowState cursorShow
    {
        get
        {
            return m_ShowState;
        }
        set
        {
            if (m_ShowState != value)
            {
                m_ShowState = value;
            }
        }
    }

    PlayerSkillController m_pickedSkill = null;
    public PlayerSkillController PickedSkill
    {
        get
        {
            return m_pickedSkill;
        }
    }

    /// <summary>
    /// -1 means no soldier is chosen; a danTi skill needs a value of 0 or above to fire.
    /// </summary>
    public int choosedSoldierID { get; set; }
    /// <summary>
    /// When true, right clicks do not cancel a held skill.
    /// </summary>
    public bool RightClickLock { get; set; }
    public void Start()
    {
        m_Instance = this;
        choosedSoldierID = -1;
        cursorShow = CuresorShowState.CSS_Noraml;
    }


    /// <summary>
    /// HUD roots are cached after the first GameObject.Find, so later clicks reuse them.
    /// </summary>
    GameObject m_magicObject_fightHUD = null;
    GameObject m_itemObject_fightHUD = null;
    private void OnClick()
    {
        if (m_currentState == CursorState.CursorState_PickUpSkill)
        {
            // Touch id -1 or 0 counts as a left click and -2 as a right click.
            bool isLeftClick = UICamera.currentTouchID == -1 || UICamera.currentTouchID == 0;
            bool isRightClick = UICamera.currentTouchID == -2;
            if (RightClickLock)
            {
                isRightClick = false;
            }
            PlayerJinengTemplate theTemplate = GameConf.Instance.GetPlayerJinengByID(m_pickedSkill.PlayerJiNengID);
            // A quYu skill fires on any left click, while a danTi skill also needs a chosen
            // soldier. Any other click, apart from an unlocked right click, leaves the skill held.
            if ((isLeftClick && theTemplate.Range == JnRangeType.quYu) || (isLeftClick && theTemplate.Range == JnRangeType.danTi && choosedSoldierID >= 0))
            {
                HLog.LogWarning("CursorInfo -- mouseLeftClick");
                foreach (PlayerJinengTemplate.PlayerJinengEffect one in theTemplate.jnEffects)
                {
                    // For a chuangjianchubingdian effect, the position must pass
                    // header.isOutWarfog and the grid crossing-line check; otherwise the click is
                    // ignored and the skill stays held.
                    if (one.xiaoguoType == JnEffectType.chuangjianchubingdian)
                    {
                        int party = GameController.Instance.LocalPlayer.Party;
                        int seat = GameController.Instance.LocalPlayer.Seat;
                        HeadquarterController header = GameController.Instance.GetHeaderquarter(party,seat);
                        if (!(header.isOutWarfog(m_pickedSkill.transform.position.x) && GirdManager.Mgr.canMoveOnCrossLine(m_pickedSkill.m_GridPos.x, m_pickedSkill.m_GridPos.y, 2)))
                        {
                            HLog.Log("此处不能创建出兵点！");
                            return;
                        }
                    }
                }

                NetEventGameSkillPlay _skillPlay = (NetEventGameSkillPlay)NetEvent.CreateNetEvent(40010); // 同步玩家输入数据网络事件
                _skillPlay.m_iParty = GameController.Instance.LocalPlayer.Party; // 玩家 Counter 用于定位玩家
                _skillPlay.m_iSeat = GameController.Instance.LocalPlayer.Seat; // 玩家 Counter 用于定位玩家
                _skillPlay.m_iButtonID = m_pickedSkill.Button; // 按钮ID
                _skillPlay.m_iJineng = m_pickedSkill.PlayerJiNengID; //技能ID
                _skillPlay.m_vPositionX = m_pickedSkill.m_GridPos.x;
                _skillPlay.m_vPositionZ = m_pickedSkill.m_GridPos.y;
                _skillPlay.m_iSoldierID = choosedSoldierID;
                
                // Cleared after being copied, so the next pick starts with no target.
                choosedSoldierID = -1;

                // A DaojuIdx of 0 or more marks an item. In normal mode the local count drops by
                // one and the slot's item id is zeroed at 0, e.g. a count of 1 becomes 0 and
                // empties the slot. Button n maps to the HUD child btn_item_(n+1), so button 0
                // uses btn_item_1.
                if (m_pickedSkill.DaojuIdx >= 0)
                {
                    if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal)
                    {
                        HiccupPlayer player = GameController.Instance.LocalPlayer;
                        player.ItemData_Array_Conf[m_pickedSkill.DaojuIdx].itemCount--;

                        HLog.LogWarning("Use Item, new count: " + player.ItemData_Array_Conf[m_pickedSkill.DaojuIdx].itemCount);

                        if (player.ItemData_Array_Conf[m_pickedSkill.DaojuIdx].itemCount <= 0)
                        {
                            player.ItemData_Array_Conf[m_pickedSkill.DaojuIdx].itemId = 0;
                        }

                        if (null == m_itemObject_fightHUD)
                        {
                            m_itemObject_fightHUD = GameObject.Find("UI Root (2D)/Camera/Anchor/HUD_Panel/BottomRight/ItemList");
                        }
                        HUD_ItemUI theItemButton = m_itemObject_fightHUD.transform.FindChild("btn_item_" + (m_pickedSkill.Button + 1)).gameObject.GetComponent<HUD_ItemUI>();
                        if (null != theItemButton)
                        {
                            theItemButton.useItemNow();
                        }
                    }
                }
                else
                {
                    // Non-item skills call PreKickOutForPlayerSkill on the local headquarters and,
                    // in normal mode, trigger the matching btn_magic_ button.
                    HeadquarterController _Header = GameController.Instance.GetHeaderquarter(_skillPlay.m_iParty, _skillPlay.m_iSeat);
                    PlayerJinengTemplate jnTemplate = GameConf.Instance.GetPlayerJinengByID(m_pickedSkill.PlayerJiNengID);
                    _Header.PreKickOutForPlayerSkill(jnTemplate);
                    if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Normal)
                    {
                        if (null == m_magicObject_fightHUD)
                        {
                            m_magicObject_fightHUD = GameObject.Find("UI Root (2D)/Camera/Anchor/HUD_Panel/BottomLeft");
                        }
                        HUD_MagicUI theMagicButton = m_magicObject_fightHUD.transform.FindChild("btn_magic_" + (m_pickedSkill.Button + 1)).gameObject.GetComponent<HUD_MagicUI>();
                        if (null != theMagicButton)
                        {
                            theMagicButton.releaseMagicNow();
                        }
                    }
                }

                // The release comes after every field has been copied into the event, because it
                // nulls m_pickedSkill.
                releasePickedSkill();
                NetEventManager.Instance.SendNetEvent(_skillPlay, null);
            }
            else if (isRightClick)
            {
                releasePickedSkill();
            }
        }
        return;
    }


    public bool CanPickUpSkill()
    {
        // A skill can be picked up only from the idle state.
        if (m_currentState == CursorState.CursorState_Idle)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Returns false and logs an error if a skill is already held or skill is null. Ranges other
    /// than danTi and quYu leave the cursor look unchanged.
    /// </summary>
    public bool PickUpSkill(PlayerSkillController skill)
    {
        if (CanPickUpSkill() &&  skill!= null)
        {
            m_pickedSkill = skill;
            m_currentState = CursorState.CursorState_PickUpSkill;
            if (m_pickedSkill.JnTemplate.Range == JnRangeType.danTi)
            {
                cursorShow = CuresorShowState.CSS_SingleTargetNo;
            }
            else if (m_pickedSkill.JnTemplate.Range == JnRangeType.quYu)
            {
                cursorShow = CuresorShowState.CSS_RangeTarget;
            }
            FightHUD fightHud = uiAttachment.Instance.getFightHUD();
            if (fightHud != null)
            {
                fightHud.m_isClickErrorArea = 1;
            }
            return true;
        }
        else
        {
            HLog.LogError("Can not pick up another skill!!!");
        }
        return false;
    }

    public bool releasePickedSkill()
    {
        // Does nothing and returns false unless a skill is held. Otherwise it hides the magic
        // button's cancel icon, cancels the skill and resets the state, cursor look, chosen
        // soldier and the fight HUD's OnJineng flag.
        if (m_currentState == CursorState.CursorState_PickUpSkill)
        {
            if (null == m_magicObject_fightHUD)
            {
                m_magicObject_fightHUD = GameObject.Find("UI Root (2D)/Camera/Anchor/HUD_Panel/BottomLeft");
            }
            HUD_MagicUI theMagicButton = m_magicObject_fightHUD.transform.FindChild("btn_magic_" + (m_pickedSkill.Button + 1)).gameObject.GetComponent<HUD_MagicUI>();
            if (null != theMagicButton)
            {
                theMagicButton.DisableMagicCancelIcon();
            }
            m_pickedSkill.CancelSkill();
            m_pickedSkill = null;
             
            m_currentState = CursorState.CursorState_Idle;
            cursorShow = CuresorShowState.CSS_Noraml;
            choosedSoldierID = -1;
            uiAttachment theFightUI = uiAttachment.Instance;
            FightHUD fightHud = theFightUI.getFightHUD();
            fightHud.OnJineng = false;
            return true;
        }
        return false;
    }
}

using UnityEngine;

/// <summary>
/// A soldier button of the fight HUD (btn_soldier_N): shows the slot's soldier and its cost; a
/// click pays the cost and sends the produce request for the slot, then the button cools down for
/// the soldier's create cooldown. StartFightting is the auto battle's click.
/// </summary>
public class HUD_SoldierUI : EventMonoBehavior
{
    private int m_soldier_index;                            //slot index 0..5
    private int m_Index = 0;                                //button number from the name, 1..
    private SoldierBaseAttributeTemplate m_soldierTemplate;
    private HeadquarterController m_headquarterController;

    private bool m_isIn_cool_down;
    private float m_time_start_cool_down;
    private float m_time_cool_down;                         //ms

    private UISlider m_slider;

    private void OnEnable()
    {
        string sIndex = gameObject.name.Substring(gameObject.name.Length - 1);
        int.TryParse(sIndex, out m_Index);
    }

    public void init(int index, SoldierBaseAttributeTemplate soldierTemplate, HeadquarterController headquarterController)
    {
        m_soldier_index = index;
        m_soldierTemplate = soldierTemplate;
        m_headquarterController = headquarterController;
        if (soldierTemplate == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);

        Transform icon = transform.FindChild("Icon");
        if (icon != null && icon.GetComponent<UISprite>() != null)
        {
            TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(icon.GetComponent<UISprite>(), soldierTemplate.SoldierHeadIcon);
        }
        Transform label = transform.FindChild("Label");
        if (label != null && label.GetComponent<TotemUILabel>() != null)
        {
            label.GetComponent<TotemUILabel>().SetText(new TotemString(soldierTemplate.money_create_soldier.ToString(), Color.white));
        }
        Transform slider = transform.FindChild("Progress Bar");
        if (slider != null)
        {
            m_slider = slider.GetComponent<UISlider>();
        }
        m_time_cool_down = soldierTemplate.cool_down_time_create_soldier;
        m_isIn_cool_down = false;
        if (m_slider != null)
        {
            m_slider.sliderValue = 0;
        }
    }

    void OnClick()
    {
        if (!GameController.Instance.CanPlay || m_headquarterController == null || m_soldierTemplate == null)
        {
            return;
        }
        if (m_isIn_cool_down)
        {
            return;
        }
        int cost = m_soldierTemplate.money_create_soldier;
        if (m_headquarterController.Coins < cost)
        {
            return;
        }
        if (m_headquarterController.NetCreateSoldier(m_soldier_index, m_soldier_index, false))
        {
            // The local party pays at the click; HeadquarterController.CreateSoldier refunds it
            // when no spawn point is free.
            m_headquarterController.Coins -= cost;
            m_isIn_cool_down = true;
            m_time_start_cool_down = Time.fixedTime;
        }
    }

    /// <summary>
    /// Entry point for auto battle. If the click started a cooldown, the soldier was sent, so auto
    /// battle moves on to the next unlocked slot.
    /// </summary>
    public void StartFightting()
    {
        OnClick();
        if (m_isIn_cool_down && GameController.Instance.BAutoSoldierBattle)
        {
            GameController.Instance.BAutoSoldierBattle = false;
            SetSlotUnlock(false);
            GameController.Instance.BattleSoldierIndex++;
            if (GameController.Instance.BattleSoldierIndex > GameController.Instance.UnlockSoldierIndex)
            {
                GameController.Instance.BattleSoldierIndex = 1;
            }
        }
    }

    /// <summary>
    /// The auto battle's flag that this slot (1..5) is ready.
    /// </summary>
    private void SetSlotUnlock(bool bReady)
    {
        switch (m_Index)
        {
            case 1: GameController.Instance.UnlockSoldierIndex1 = bReady; break;
            case 2: GameController.Instance.UnlockSoldierIndex2 = bReady; break;
            case 3: GameController.Instance.UnlockSoldierIndex3 = bReady; break;
            case 4: GameController.Instance.UnlockSoldierIndex4 = bReady; break;
            case 5: GameController.Instance.UnlockSoldierIndex5 = bReady; break;
        }
    }

    void Update()
    {
        if (!m_isIn_cool_down)
        {
            return;
        }
        float percent = (m_time_cool_down > 0) ? (Time.fixedTime - m_time_start_cool_down) * 1000 / m_time_cool_down : 1.0f;
        if (percent >= 1.0f)
        {
            percent = 1.0f;
            m_isIn_cool_down = false;
            SetSlotUnlock(true);
        }
        if (m_slider != null)
        {
            m_slider.sliderValue = 1 - percent;
        }
    }
}

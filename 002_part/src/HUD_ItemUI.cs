/*
 * Drives one item button in the fight HUD. init binds it to a slot in the local player's item
 * array, shows the count and resets the cooldown slider, or destroys the button when the template
 * is missing or the count is not positive. useItemNow sends the use request, starts the cooldown
 * clock, rereads the count and destroys the button once it reaches zero. Update drains the slider
 * over m_magicTemplate's CDTime when that template is set, and otherwise ends the cooldown at
 * once.
 */
using UnityEngine;


class HUD_ItemUI : EventMonoBehavior
{
	private int m_item_index;	
	private int m_item_count;
	private bool m_isIn_cool_down = false;
	private float m_time_start_cool_down;
	private int m_time_start_cool_down_timepiece;
	
	private ItemInfoTemplate m_itemTemplate;
	private PlayerJinengTemplate m_magicTemplate;
	
	private TotemUILabel	m_label_count;
	private int m_itemId;
	private const int START_SOLDIER_INDEX   = 0;
	private const int END_SOLDIER_INDEX   = 2;
	
	private HeadquarterController	m_headquarterController;

	private UISlider	m_slider;
	
	public void init(int index, ItemInfoTemplate itemTemplate, int count, HeadquarterController headquarterController)
	{
		m_item_index = index;
		// Read before the template check, so index must be valid in ItemData_Array_Conf even for
		// an empty slot.
		m_itemId	 = GameController.Instance.LocalPlayer.ItemData_Array_Conf[m_item_index].itemId;
		m_headquarterController = headquarterController;

		if (itemTemplate == null)
		{
			this.gameObject.GetComponent<UIPanel>().enabled         = false;
            this.gameObject.GetComponent<BoxCollider>().enabled= false;
			HLog.LogWarning("~~~ HUD_ItemUI, not find itemTemplate for index "+index);
		}
		else
		{
			this.gameObject.GetComponent<UIPanel>().enabled         = true;
            this.gameObject.GetComponent<BoxCollider>().enabled     = true;
			
			m_itemTemplate = itemTemplate;
			m_magicTemplate = null;
			m_item_count = count;
			
			UISprite iconUI = transform.FindChild("Icon").gameObject.GetComponent<UISprite>();
			// The icon is cleared and then scaled to 60% of its pixel-perfect size.
			iconUI.spriteName = string.Empty;
			iconUI.MakePixelPerfect();
			Vector3 scale = iconUI.transform.localScale;
			scale *= 0.6f;
			iconUI.transform.localScale = scale;
			
			m_label_count = transform.FindChild("Label").gameObject.GetComponent<TotemUILabel>();
			m_label_count.SetText(new TotemString(m_item_count.ToString(), Color.white));
			
			m_slider = transform.FindChild("Progress Bar").GetComponent<UISlider>();
			m_slider.sliderValue = 0;
		}

        // With no template m_item_count keeps its previous value, but the template check removes
        // the button anyway.
        if (m_item_count <= 0|| itemTemplate == null) 
        {
            SwapPos();
        }
	}

	private void Update()
	{
		if (m_isIn_cool_down)
		{
			float d;
			// Networked match games measure elapsed time in server time pieces; other modes
			// convert fixed time to milliseconds.
			if(GameController.Instance.CurGameMode == GameMode.eGM_MatchMode && !GameController.Instance.isRobotGame)
			{
				d = NetEventManager.ServerTimePiece - m_time_start_cool_down_timepiece;
			}
			else
			{
				d = (Time.fixedTime - m_time_start_cool_down) * 1000;
			}
			
			if (m_magicTemplate == null)
			{
				m_isIn_cool_down = false;
				m_slider.sliderValue = 0;
				return;
			}

			// For example, with a CDTime of 2000 and 500 elapsed, ratio is 0.25 and the slider
			// shows 0.75; it stops at a ratio of 1.
			float ratio = (float)d / (float)m_magicTemplate.CDTime;
			m_slider.sliderValue = 1- ratio;

			if (ratio >= 1.0f)
				m_isIn_cool_down = false;
		}
	}
	
    private void SwapPos()
    {
        Destroy(this.gameObject);
    }
    
	public void useItemNow()
	{
		// The request is sent first; the count below is read back from the player's array, not
		// decremented here.
		PNet.pNet.Instance.UseItemRequest(m_itemId );
		
		m_isIn_cool_down = true;
		
		if(GameController.Instance.CurGameMode == GameMode.eGM_MatchMode && !GameController.Instance.isRobotGame)
		{
			m_time_start_cool_down_timepiece = NetEventManager.ServerTimePiece;
		}
		else
		{
			m_time_start_cool_down = Time.fixedTime;
		}
		
		m_item_count = GameController.Instance.LocalPlayer.ItemData_Array_Conf[m_item_index].itemCount;
		m_label_count.SetText(new TotemString(m_item_count.ToString(), Color.white));
		
		// At zero the whole button object is destroyed.
		if (m_item_count <= 0) 
		{
			SwapPos();
		}
	}
}

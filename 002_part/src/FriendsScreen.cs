/*
 * Shows the local player's friend list as a table of cloned item widgets, with a friend/foe tab
 * header and an open button. Awake caches child objects, Start hooks the three click handlers, and
 * OnEnable replays whichever tab was last active. m_current_active_btn_name holds the name of the
 * active tab button; it is null until the first switch, which happens on the first open-button
 * click. Only the friend tab fills the table, using the relation list from the local PNet player.
 */
using UnityEngine;
using PNet;
using System.Collections.Generic;

class FriendsScreen : EventMonoBehavior
{
    public const string ITEM_NAME = "social_human_";
	
	private const float TWEEN_TIME = 0.3f;
	
	//show window button
	public GameObject m_openButton;
	//leftheader
	public GameObject m_friend_button;
	public GameObject m_enemy_button;
	//demo container to copy
	public GameObject m_friend_mother_object;
	
	//friend and enemy show or not
	private GameObject m_friendType;
	
	private UISprite m_open_btn_sprite;
	private GameObject m_friend_btn_selected_sprite;
	private GameObject m_enemy_btn_selected_sprite;

	/// <summary>
	/// Compared against clicked button names; null means no tab has been chosen yet.
	/// </summary>
	private string m_current_active_btn_name;

	//content table
	private GameObject m_table_game_object;
	
	//flag
	private bool m_isOpened = true;
	
	// Use this for initialization
	void Awake()
	{
		m_open_btn_sprite = m_openButton.GetComponentInChildren<UISprite>();
		m_friend_btn_selected_sprite = m_friend_button.transform.parent.FindChild("flag_selected_friend").gameObject;
        m_enemy_btn_selected_sprite = m_enemy_button.transform.parent.FindChild("flag_selected_enemy").gameObject;
		m_table_game_object = gameObject.transform.FindChild ("FriendList/ListTable").gameObject;
		m_friendType = transform.FindChild("type").gameObject;
	}

	// Use this for initialization
	void Start()
	{
		UIEventListener.Get(m_openButton).onClick += OnOpenBtnClick;
		UIEventListener.Get(m_friend_button).onClick += OnFriendBtnClick;
		UIEventListener.Get(m_enemy_button).onClick += OnEnemyBtnClick;
	}

	void OnEnable()
	{
		// Re-enabling resets the open flag and rebuilds the list for the remembered tab, so a
		// screen hidden while populated shows current data again.
		m_isOpened = true;

		CheckListState();
	}

	void TweenOver()
	{
		// Runs TWEEN_TIME after an open-button click; the open state is read back from the button
		// sprite name, and the collider is enabled in both cases.
		if("friendOpen" == m_open_btn_sprite.spriteName)
		{
			m_isOpened = true;

			m_openButton.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			m_isOpened = false;

			m_openButton.GetComponent<BoxCollider>().enabled = true;
		}
	}

	void OnOpenBtnClick(GameObject go)
	{
		Invoke("TweenOver", TWEEN_TIME);

		TryToFillItemList ();
	}
	
	void OnFriendBtnClick(GameObject go)
	{
		// Clicking the tab that is already active does nothing, which avoids a needless rebuild.
		if(go.name != m_current_active_btn_name)
		{
			SwitchToFriendList ();
		}
	}

	void OnEnemyBtnClick(GameObject go)
	{
		if (go.name != m_current_active_btn_name) 
		{
			SwitchToEnemyList();
		}
	}

	void SwitchToFriendList()
	{
		m_friendType.GetComponent<TotemUILabel>().SetText (new TotemString ("FRIEND"));

		m_current_active_btn_name = m_friend_button.name;

		m_friend_btn_selected_sprite.active = true;
		m_enemy_btn_selected_sprite.active = false;

		List<PNet.SocialHumanInfo> social_list = GameController.Instance.LocalPlayer.PNetPlayer.GetSocialRelationList (SOCIAL_RELATION_TYPE.SRT_FRIEND);
		if (social_list.Count <= 0) 
		{
			HLog.Log("Freind List is empty ! ");
		}

		FillItemList (social_list);
	}

	void SwitchToEnemyList()
	{
		// The foe tab changes only the label and the selection markers; the item table keeps its
		// current contents.
		m_friendType.GetComponent<TotemUILabel>().SetText (new TotemString ("FOE"));
		
		m_current_active_btn_name = m_enemy_button.name;
		
		m_friend_btn_selected_sprite.active = false;
		m_enemy_btn_selected_sprite.active = true;
	}

	void FillItemList(List<PNet.SocialHumanInfo> social_list)
	{
		ClearItemList ();

		for(int i = 0; i < social_list.Count; i++)
		{
			// Each entry clones the template and is named with ITEM_NAME plus its index, e.g.
			// social_human_0, social_human_1.
			GameObject itemGameObject = Instantiate(m_friend_mother_object) as GameObject;

			//对象信息
			itemGameObject.name = ITEM_NAME + i;

            // The local transform is reset after parenting so each row starts at the table origin
            // with unit scale before UITable lays it out.
            itemGameObject.transform.parent = m_table_game_object.transform;
            itemGameObject.transform.localRotation = Quaternion.identity;
            itemGameObject.transform.localScale = Vector3.one;
            itemGameObject.transform.localPosition = Vector3.zero;

			TotemUILabel levelLabel = itemGameObject.transform.FindChild("level").GetComponent<TotemUILabel>();
			TotemUILabel nameLabel = itemGameObject.transform.FindChild("name").GetComponent<TotemUILabel>();
			
			UISprite headSprite = itemGameObject.transform.Find ("PlayerHead").GetComponent<UISprite>();

			PNet.SocialHumanInfo socialInfo = social_list[i];
			
			//level
			levelLabel.SetText(new TotemString(socialInfo.user_level.ToString(), Color.white));

			//name
			nameLabel.SetText(new TotemString (socialInfo.nick, Color.yellow));
			
			//头像
			string iconName = GameController.Instance.GetPlayerHeadIconName(socialInfo.head_icon_id);
			
			TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(headSprite, iconName);
			
			//修正图片显示尺寸
			headSprite.MakePixelPerfect();

			// MakePixelPerfect sets the native sprite size first and the 0.6 factor then shrinks
			// that size, so this order matters.
			headSprite.transform.localScale *= 0.6f; 
		}

		m_table_game_object.GetComponent<UITable> ().Reposition ();
	}

	void TryToFillItemList()
	{
		// Only the first open click fills the list; later clicks leave the chosen tab alone.
		if(m_current_active_btn_name == null)
		{
			SwitchToFriendList();
		}
	}

	void ClearItemList()
	{
		Transform parentTransform = m_table_game_object.transform;
		
		// DestroyImmediate removes the child at once, so the child count drops on each pass; a
		// deferred Destroy would leave child 0 in place until frame end and this loop would not
		// finish.
		while (parentTransform.GetChildCount () > 0
			&& parentTransform.GetChild (0) != null) 
		{
			GameObject gameObject = parentTransform.GetChild(0).gameObject;
			DestroyImmediate(gameObject);
		}
	}

	void CheckListState()
	{
		if (m_enemy_button.name == m_current_active_btn_name) 
		{
			SwitchToEnemyList();
		}
		else if (m_friend_button.name == m_current_active_btn_name) 
		{
			SwitchToFriendList();
		}
	}
}

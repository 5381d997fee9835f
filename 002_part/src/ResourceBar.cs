/*
 * Keeps the resource banners on screen in step with the local player's data. ResourceScript is a
 * lazily created registry: each ResourceBar adds itself when enabled and removes itself when
 * disabled, so ResourceScript.Refresh reaches only enabled bars. ResourceBar.Refresh first shows
 * or hides a store button by whether the mall is unlocked, and wires it to open the recharge
 * screen. It then fills labels from the local player with one of two layouts chosen by
 * IsInMainUIScreen: a full banner with head icon, name, level, honor rank and an experience bar,
 * or a compact set of four values.
 */
using UnityEngine;
using System.Collections.Generic;
using PNet;

internal class ResourceScript {
	
	private static ResourceScript m_instance = null;
	public static ResourceScript Instance {
		get {
			// Init runs on first access, so the list exists before any Add or Remove.
			if(m_instance == null) {
				m_instance = new ResourceScript();
				m_instance.Init();
			}
			return m_instance;
		}
	}
	
	List<ResourceBar> m_resource_bar_list;
	/// <summary>
	/// Calling Init again clears the list, and bars come back only when their OnEnable runs again.
	/// </summary>
	public void Init() {
		if(m_resource_bar_list != null) {
			m_resource_bar_list.Clear();
		}
		else {
			m_resource_bar_list = new List<ResourceBar>();
		}
	}
	
	public void Refresh() {
		foreach(ResourceBar resource_bar in m_resource_bar_list) {
			resource_bar.Refresh();
		}
	}
	
	public void AddResourceBar(ResourceBar resoure_bar) {
		m_resource_bar_list.Add(resoure_bar);
	}
	
	/// <summary>
	/// The loop stops right after Remove, so it never goes on over the changed list; only the first
	/// matching entry is removed.
	/// </summary>
	public void RemoveResourceBar(ResourceBar remove_bar) {
		foreach(ResourceBar resource_bar in m_resource_bar_list) {
			if( resource_bar.Equals(remove_bar) ) {
				m_resource_bar_list.Remove(resource_bar);
				break;
			}
		}
	}
}

internal class ResourceBar : EventMonoBehavior {
	
	/// <summary>
	/// Selects which child paths Refresh looks up.
	/// </summary>
	public bool IsInMainUIScreen = false;
	
	/// <summary>
	/// Registration comes first so later ResourceScript.Refresh calls reach this bar. The
	/// mall-screen hide runs after Refresh because Refresh may have just shown "Button".
	/// </summary>
	void OnEnable() {
		ResourceScript.Instance.AddResourceBar(this);
		
		Refresh();

		//hide the store at the mall screen
		if( RootScript.Instance != null && RootScript.Instance.CurrentScreen == RootScript.SCREEN_STATE.MALL_SCREEN )
		{
			if(null != transform.FindChild("Button"))
			transform.FindChild("Button").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Keeps disabled bars out of ResourceScript.Refresh.
	/// </summary>
	void OnDisable() {
		ResourceScript.Instance.RemoveResourceBar(this);
	}
	
	public void Refresh() {

		GameObject storeObj = null;
		if( IsInMainUIScreen ) {
			storeObj = transform.FindChild("BannerRight/Diamond/Button").gameObject;
		} else {
			storeObj = transform.FindChild("Button").gameObject;
		}

 		HLog.Log("storeObj name = " + storeObj.name
			+ "  " + UnlockMoudleManager.Instance.isMallUnlock()
			+ "uiAttachment.Instance.m_buttonStoreActiveState-----"+uiAttachment.Instance.m_buttonStoreActiveState);

		// Setting onClick replaces any earlier handler, so repeated refreshes bind only one.
		if( !UnlockMoudleManager.Instance.isMallUnlock())
		{
			HLog.Log("-----------------------------------storeobj======"+storeObj.name);
			storeObj.SetActive(false);
		}
		else if( this.gameObject.active )
		{
			storeObj.SetActive(true);
			UIEventListener.Get(storeObj).onClick = OnAddGemsClick;
		}

		// On an inactive bar only the store button is updated; the labels get filled on the next
		// OnEnable.
		if( !this.gameObject.active )
			return ;

		IPNetPlayer player = pNet.Instance.GetLocalPlayer();
		if( IsInMainUIScreen ) {
			Transform player_head = transform.FindChild("BannerLeft/HeadInfo/PlayerHead");
			if(player_head != null) {
				string icon_name = GameController.Instance.GetPlayerHeadIconName(pNet.Instance.GetLocalPlayer().GetHeadPic());
				UISprite head_icon = player_head.GetComponent<UISprite>();
				TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(head_icon, icon_name);
				head_icon.MakePixelPerfect();
			}
			
			TotemUILabel diamond = transform.FindChild("BannerRight/Diamond/diamondLab").GetComponent<TotemUILabel>();
			diamond.SetText(new TotemString(player.GetCredits().ToString(), Color.white));
			
			int player_strength = pNet.Instance.GetLocalPlayer().GetStrength();
			TotemUILabel honor = transform.FindChild("BannerRight/Honor/Lab").GetComponent<TotemUILabel>();
			honor.SetText(new TotemString(player_strength.ToString() + "/" + uiAttachment.Instance.MAX_STRENGTH.ToString(), Color.white));
			
			TotemUILabel energe = transform.FindChild("BannerRight/Energy/energyLab").GetComponent<TotemUILabel>();
			energe.SetText(new TotemString(player.GetPower().ToString(), Color.white));
			
			TotemUILabel gold = transform.FindChild("BannerRight/Gold/goldLab").GetComponent<TotemUILabel>();
			gold.SetText(new TotemString(player.GetGolds().ToString(), Color.white));
			
			TotemUILabel name = transform.FindChild("BannerLeft/Name").GetComponent<TotemUILabel>();
			name.SetText(new TotemString(player.GetPlayerName(),Color.yellow));
			
			int player_level = player.GetPlayerLevel();
			TotemUILabel level = transform.FindChild("BannerLeft/LV_Info/LV").GetComponent<TotemUILabel>();
			level.SetText(new TotemString(player_level.ToString(),Color.white));
			
			int honor_rank = pNet.Instance.GetLocalPlayer().GetHonorRank();
			string honor_icon = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, honor_rank);
			UISprite honor_rank_icon = transform.FindChild("BannerLeft/honor_rank/Icon_rank").GetComponent<UISprite>();
			honor_rank_icon.spriteName = honor_icon;
			honor_rank_icon.MakePixelPerfect();
			
			// m_iExp is used as a running total, so each level's span is its total minus the
			// previous level's. Example: previous total 100, current total 250, player exp 160
			// gives 60/150 and a slider value of 0.4.
			PlayerHeroGrowUpTemplate cur_level_grow = GameConf.Instance.GetHeroGrowUpTemplateByLevel(player_level);
			PlayerHeroGrowUpTemplate prev_level_grow = GameConf.Instance.GetHeroGrowUpTemplateByLevel(player_level-1);
			// With no previous template the span starts at 0; with no current template the
			// denominator defaults to 10.
			int prev_level_exp = 0;
			if( prev_level_grow != null ) {
				prev_level_exp = prev_level_grow.m_iExp;
			}
			int cur_level_exp = (player.GetExp() - prev_level_exp);
			int next_level_exp = 10;
			if( cur_level_grow != null ) {
				next_level_exp = (cur_level_grow.m_iExp - prev_level_exp);
			}
			TotemUILabel level_exp = transform.FindChild("BannerLeft/Exp").GetComponent<TotemUILabel>();
			level_exp.SetText(new TotemString(TotemTools.Color_string(cur_level_exp.ToString(), Color.white))
			                         + new TotemString(TotemTools.Color_string("/" + next_level_exp, Color.blue))
			                         );
			UISlider level_exp_bar = transform.FindChild("BannerLeft/ExperienceBar").GetComponent<UISlider>();
			// Both values are cast to float so the fraction does not truncate to 0 through integer
			// division.
			level_exp_bar.sliderValue = (float)cur_level_exp / (float)next_level_exp;
		} else {
			//add diamonds text
			transform.FindChild("Diamond/Value").GetComponent<TotemUILabel>().SetText(new TotemString(player.GetCredits().ToString(), Color.white));
			//add energy text
			transform.FindChild("Energy/Value").GetComponent<TotemUILabel>().SetText(new TotemString(player.GetPower().ToString(), Color.white));
			//add golds text
			transform.FindChild("Gold/Value").GetComponent<TotemUILabel>().SetText(new TotemString(player.GetGolds().ToString(), Color.white));
			//add player strength text
			int player_strength = pNet.Instance.GetLocalPlayer().GetStrength();
			transform.FindChild("Honor/Value").GetComponent<TotemUILabel>().SetText(new TotemString(player_strength.ToString() + "/" + uiAttachment.Instance.MAX_STRENGTH.ToString(), Color.white));
		}
		
	}
	
	/// <summary>
	/// The recharge screen opens only if RootScript exists.
	/// </summary>
	void OnAddGemsClick(GameObject go) {
		if(RootScript.Instance != null){
			RootScript.Instance.RechargeScreen.SetActive(true);
		}
	}
}

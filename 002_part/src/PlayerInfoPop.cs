/*
 * Fills a player-info pop-up from the local player each time it is enabled: name, head icon,
 * level, crystal and blue values, honour rank icon and title, prestige, and an honour hint line.
 * Start adds a click handler to the black background that hides the pop-up again. Because all text
 * is rebuilt in OnEnable, the values are current every time the pop-up opens.
 */
using PNet;
using UnityEngine;

internal class PlayerInfoPop : EventMonoBehavior
{
	private void OnEnable()
	{
		this.mTrans = base.transform;
		IPNetPlayer localPlayer = pNet.Instance.GetLocalPlayer();
		this.mTrans.FindChild("PlayerHead/Player_Name").GetComponent<TotemUILabel>().SetText(new TotemString(localPlayer.GetPlayerName(), Color.white));
		UISprite component = this.mTrans.FindChild("PlayerHead/Player_Head").GetComponent<UISprite>();
		// The head picture id is mapped to a sprite name, and MakePixelPerfect resizes the widget
		// to the new sprite's native size.
		TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(component, GameController.Instance.GetPlayerHeadIconName(localPlayer.GetHeadPic()));
		component.MakePixelPerfect();
		Transform transform = this.mTrans.FindChild("Draggable_Panel/Panel/Level_Info");
		transform.FindChild("Player_Level/text_player_level").GetComponent<TotemUILabel>().SetText(new TotemString(localPlayer.GetPlayerLevel().ToString(), Color.white));
		transform.FindChild("Player_Level/const_label").GetComponent<TotemUILabel>().SetText(new TotemString(10000172, Color.white));
		transform.FindChild("Crystal/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000299, Color.white));
		// The crystal value comes from the game controller's local player HeroHP, not from the
		// PNet player.
		transform.FindChild("Crystal/Value").GetComponent<TotemUILabel>().SetText(new TotemString(GameController.Instance.GetLocalPlayer().HeroHP.ToString(), Color.white));
		transform.FindChild("blue/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000300, Color.white));
		// The blue value is m_iSoul from the hero grow-up template for the player's current level.
		transform.FindChild("blue/Value").GetComponent<TotemUILabel>().SetText(new TotemString(GameConf.Instance.GetHeroGrowUpTemplateByLevel(localPlayer.GetPlayerLevel()).m_iSoul.ToString(), Color.white));
		int honorRank = localPlayer.GetHonorRank();
		Transform transform2 = this.mTrans.FindChild("Draggable_Panel/Panel/Honor_Info");
		// The icon and the title come from the same rank lookup, called with the icon type and
		// with the title type.
		transform2.FindChild("Honor_Rank/Icon").GetComponent<UISprite>().spriteName = uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.ICON, honorRank);
		transform2.FindChild("Honor_Rank/Icon").GetComponent<UISprite>().MakePixelPerfect();
		transform2.FindChild("Honor_Rank/const_label").GetComponent<TotemUILabel>().SetText(new TotemString(uiAttachment.Instance.get_honor_rank(uiAttachment.RANK_SHOW_TYPE.TITLE, honorRank), Color.white));
		transform2.FindChild("Honor/Name").GetComponent<TotemUILabel>().SetText(new TotemString(10000159, Color.white));
		// The honour value shown is the player's prestige.
		transform2.FindChild("Honor/Value").GetComponent<TotemUILabel>().SetText(new TotemString(localPlayer.GetPerstige().ToString(), Color.white));
		string text = string.Empty;
		// Ranks below 20 show a prefix text plus the honour needed from that rank's template; rank
		// 20 or higher, or a rank with no template, shows a different fixed text instead.
		if (honorRank < 20 && GameConf.Instance.GetPvpRankTemplateByHonorLV(honorRank) != null)
		{
			text += GameConf.Instance.GetRandomTextByID(10000301);
			int honor = GameConf.Instance.GetPvpRankTemplateByHonorLV(honorRank).honor;
			text += honor.ToString();
		}
		else
		{
			text = GameConf.Instance.GetRandomTextByID(10000302);
		}
		transform2.FindChild("Honor/Text_Des").GetComponent<TotemUILabel>().SetText(new TotemString(text, Color.white));
	}

	private void Start()
	{
		// Start uses mTrans set in OnEnable, which runs first. The handler is assigned with "=",
		// so it replaces any earlier one on that background.
		UIEventListener.Get(this.mTrans.FindChild("black_background").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickEmpty);
	}

	private void OnClickEmpty(GameObject go)
	{
		// Hiding the object is enough, because the next enable refills every label.
		base.gameObject.SetActive(false);
	}

	private Transform mTrans;
}

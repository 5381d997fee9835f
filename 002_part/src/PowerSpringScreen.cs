/*
 * A Unity UI screen for the player's power spring. It shows the spring's level, stored power
 * against capacity, production rate, next-level stats and upgrade cost, plus a protection-shield
 * timer with a buy button. Awake caches child transforms, sets fixed labels and wires the level-up
 * and buy-shield clicks. OnEnable reads the level, registers the callback object, fills the panel
 * through Init and wires the navigation buttons. Update polls the player's power every frame and
 * redraws only when it changes. current_spring_template, set by FillSpringInfo, is the level data
 * that Update and the labels read, and the public refresh methods rerun that fill.
 */
using UnityEngine;
using PNet;

internal class PowerSpringScreen : MonoBehaviour
{

	private Transform m_transform;
	private Transform m_levelDetailTrans;
	private Transform m_spring_levelup_transform;
	private Transform m_powerSpeedLine;
	private Transform m_powerMaxLine = null;
	private Transform m_fullTimeTrans = null;
	private Transform m_NextLevel = null;
	private Transform m_btn_speedUp;
	private Transform m_btn_duel;

	private readonly Vector3 GREY_ITEM_SCALE = new Vector3(0.92f, 0.92f, 1f);

	/// <summary>
	/// Last power value Update drew. FillSpringInfo resets it to -1 so the next Update sees a
	/// difference and redraws the labels, bars and fill time.
	/// </summary>
	private int m_curPower = -1;
	private UIScrollView m_drag_panel = null;
	private UIScrollView m_copyPanel = null;

	private string BtnDuelEffectFlag = string.Empty;
	/// <summary>
	/// Created on the first OnEnable and kept for the screen's lifetime. The level-up click sends
	/// its request through it.
	/// </summary>
	private PowerSpringCallback m_callback = null;

	private bool m_isLevelUp = false;
	/// <summary>
	/// Re-read from the player in OnEnable and OnSpringLevelUp.
	/// </summary>
	private int m_springLevel = 0;

	/// <summary>
	/// Set to the current level's max_storage on each FillSpringInfo when a max-level template
	/// exists.
	/// </summary>
	private int m_totalPower = 0;

	/// <summary>
	/// Template for the player's current spring level, replaced on every FillSpringInfo. Update
	/// skips its power redraw while this is null.
	/// </summary>
	private PowerSpringTemplate current_spring_template = null;
	private Transform m_tips;

	private Transform m_btn_upgradeSkill;
	private Transform m_btn_upgradeMagic;
	private Transform m_btn_toRankList;

	//显示剩余保护时间
	private TotemUILabel label_left_protect_time;
	//保护罩图标
	private UISprite for_icon_protect;
	//玩家
	private IPNetPlayer net_player;

	/// <summary>
	/// Runs once, before OnEnable and Update, which rely on the transforms, net_player and labels
	/// cached here; a missing child path throws here.
	/// </summary>
	void Awake()
	{
		m_transform = this.transform;

		m_transform.FindChild("TopBanner/Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000017));

		m_levelDetailTrans = m_transform.FindChild("level_info");
		m_spring_levelup_transform = m_levelDetailTrans.FindChild("btn_upgrade");

		m_spring_levelup_transform.FindChild("Label_upgrade").GetComponent<TotemUILabel>().SetText(new TotemString(10000016, Color.white));

		m_powerSpeedLine = m_levelDetailTrans.FindChild("LevelLine");
		m_powerSpeedLine.FindChild("Label_Describe").GetComponent<TotemUILabel>().SetText(
			new TotemString(10000251));
		
		m_powerMaxLine = m_levelDetailTrans.FindChild("PowerLine");
		m_powerMaxLine.FindChild("curValueLabel").GetComponent<TotemUILabel>().SetText(
			new TotemString(10001272));
		m_powerMaxLine.FindChild("Label_Describe").GetComponent<TotemUILabel>().SetText(
			new TotemString(10000252));
		
		m_fullTimeTrans = m_levelDetailTrans.FindChild("fullTimeObj");

		m_NextLevel = m_levelDetailTrans.FindChild("NextLevel");
		m_NextLevel.FindChild("lab1_type").GetComponent<TotemUILabel>().SetText(new TotemString(10000255, Color.white));
		m_NextLevel.FindChild("lab2_type").GetComponent<TotemUILabel>().SetText(new TotemString(10000254, Color.white));

		m_btn_duel = this.transform.FindChild("btn_duel");

		m_btn_duel.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000250, Color.white));

		m_btn_upgradeSkill = this.transform.Find("btn_upgradeSkill");

		m_btn_upgradeSkill.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001269));

		m_btn_upgradeMagic = this.transform.Find("btn_upgradeMagic");

		m_btn_upgradeMagic.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001270));

		m_btn_toRankList = this.transform.Find("btn_toRankList");

		m_btn_toRankList.Find("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001271));

		m_tips = this.transform.Find("Tips");

		m_tips.Find("title").GetComponent<TotemUILabel>().SetText(new TotemString(10001266));
		m_tips.Find("upTip1").GetComponent<TotemUILabel>().SetText(new TotemString(10001267));

		// Hidden until FillSpringInfo or Update decides whether the power level warrants a tip.
		m_btn_duel.FindChild("Label_tip").gameObject.active = false;

		//保护时间Label
		label_left_protect_time = m_transform.FindChild("ForProtect/label_lefttime").GetComponent<TotemUILabel>();
		//保护罩图标
		for_icon_protect = m_transform.FindChild("ForProtect/icon_protect").GetComponent<UISprite>();

		// Wired once here, unlike the buttons OnEnable rewires; assigning onClick with = replaces
		// any earlier handler instead of adding one.
		UIEventListener.Get(m_spring_levelup_transform.gameObject).onClick = OnSpringLevelupButtonClick;

		UIEventListener.Get(m_transform.FindChild("ForProtect/BuyProtectTime/Btn_BuyTime/Background").gameObject).onClick = OnBtnBuyProtectTimeClick;

		// The local player's id followed by a fixed suffix, so each player gets a different value.
		BtnDuelEffectFlag = pNet.Instance.GetLocalPlayer().GetPlayerId() + "BtnDuelEffectFlag";


		net_player = GameController.Instance.LocalPlayer.PNetPlayer;
		// The same render queue value 4000 is applied to every effect object this screen touches.
		TotemTools.SetMaterialRenderQueue(this.transform.Find("ZJM_Well UI"), 4000);
		TotemTools.SetMaterialRenderQueue(this.transform.Find("level_info/PowerBall/power_up_01"), 4000);
	}
	
	/// <summary>
	/// On the first enable, the callback is constructed with this screen; on later enables the
	/// existing object is handed back to pNet with SetCallback. Init must run before the click
	/// handlers, so the panel is filled when they become usable.
	/// </summary>
	void OnEnable()
	{
		m_springLevel = GameController.Instance.LocalPlayer.PNetPlayer.GetPowerSpringLevel();
		if(m_callback == null)
		{
			m_callback = new PowerSpringCallback(this);

		}
		else
		{
			pNet.Instance.SetCallback(m_callback);
		}

		Init();

		Transform halo_transform = m_transform.FindChild("btn_duel/halo");
		halo_transform.gameObject.SetActive(true);

		// Reassigned on every enable; since onClick is assigned with =, repeated enables do not
		// stack handlers.
		UIEventListener.Get(m_transform.FindChild("btn_duel").gameObject).onClick = OnBtnDuelClick;

		UIEventListener.Get(m_btn_upgradeSkill.gameObject).onClick = OnBtnUpgradeSkillClick;
		
		UIEventListener.Get(m_btn_upgradeMagic.gameObject).onClick = OnBtnUpgradeMagicClick;

		UIEventListener.Get(m_btn_toRankList.gameObject).onClick = OnBtnToRankListClick;
		
		// Despite its name, this is the template for the current level. When stored power is at or
		// above its capacity, the full-storage notice pops up after 1.5 seconds. Invoke finds the
		// method by its string name, so renaming ShowEnergyOverTopPopScreen would silently stop
		// the popup.
		PowerSpringTemplate maxLevelTemplate = GameConf.Instance.GetPowerSpringTemplate(net_player.GetPowerSpringLevel());
		if(maxLevelTemplate.max_storage <= net_player.GetPower())
		{
			Invoke("ShowEnergyOverTopPopScreen", 1.5f);
		}

		m_btn_duel.gameObject.SetActive(uiAttachment.Instance.m_bottonOfflinePVPActivestate);
	}
	
	/// <summary>
	/// Hides this screen before opening the soldier detail view at index 0 on the skill tab.
	/// </summary>
	void OnBtnUpgradeSkillClick(GameObject go)
	{
		gameObject.SetActive(false);

		if(null!=RootScript.Instance)
		{
			RootScript.Instance.ShowSoldierDetailInfo(0,TAG_TYPE.SKILL);
		}
	}
	
	/// <summary>
	/// This screen is hidden only when RootScript exists. fromPowerSpringScreen is set before
	/// SetActive(true), so the flag is already in place when the barrack page's OnEnable runs.
	/// </summary>
	void OnBtnUpgradeMagicClick(GameObject go)
	{
		if(null != RootScript.Instance)
		{
					gameObject.SetActive(false);

					BarrackPage barrackPage = RootScript.Instance.BarrackScreen.GetComponent<BarrackPage>();

					if (barrackPage != null)
					    barrackPage.fromPowerSpringScreen = true;
					
					RootScript.Instance.BarrackScreen.SetActive(true);
		}
	}
	
	void OnBtnToRankListClick(GameObject go)
	{
		// While the leaderboard is locked, the unlock condition is shown and this screen stays
		// open.
		if (!UnlockMoudleManager.Instance.IsLeadBoardUnlock())
		{
			uiAttachment.Instance.ShowUnlockCondition(eGameSystemType.eGST_LeadBoard,eGameMoudleType.eGMT_Leadboard);
			return;
		}
		
		// Hidden before the rank list is checked, so if RankListScreen or its component is
		// missing, no screen is left open.
		gameObject.SetActive(false);
		if(null != RootScript.Instance && null != RootScript.Instance.RankListScreen)
		{
					RankListScreen rankListScreen = RootScript.Instance.RankListScreen.GetComponent<RankListScreen>();

					if (null != rankListScreen)
					{
						// The rank type is chosen before activation, so the rank list's OnEnable
						// sees it.
						rankListScreen.SetCurrentSelectedType(RANK_TYPE.RANK_TYPE_PLAYER_GUILD_ACTIVITY);
						RootScript.Instance.RankListScreen.SetActive(true);
					}
		}
	}

	void ShowEnergyOverTopPopScreen()
	{
		NotifyScreen.Instance.Show(NotifyScreen.NOTIFY_TYPE.NOTIFY_ENERGY_IS_ENYOUGH);
	}

	void OnDisable()
	{
		RootScript.Instance.HideGreyMask();
	}
	
	/// <summary>
	/// Marks POWER_SPRING as RootScript's current screen, then fills the spring and shield
	/// sections.
	/// </summary>
	void Init()//初始化面板
	{
		RootScript.Instance.CurrentScreen = RootScript.SCREEN_STATE.POWER_SPRING;

		FillSpringInfo();
		SetBtnBuyProtectTimeInfo();
	}
	
	/// <summary>
	/// Redraws every spring label from the player's current level and its template, and resets
	/// m_curPower so Update redraws the parts it owns.
	/// </summary>
	void FillSpringInfo()
	{
		IPNetPlayer pNetPlayer = GameController.Instance.LocalPlayer.PNetPlayer;
		m_curPower = -1;
		
		int curLevel = pNetPlayer.GetPowerSpringLevel();
		transform.FindChild("Level").GetComponent<TotemUILabel>().SetText(new TotemString("Lv" + curLevel,Color.white));
		current_spring_template = GameConf.Instance.GetPowerSpringTemplate(curLevel);
		m_powerMaxLine.Find("totalValue").GetComponent<TotemUILabel>().SetText(new TotemString(
			current_spring_template.max_storage.ToString()));

		int curPower = pNetPlayer.GetPower();
		// Three bands by fill level. With max_storage 1000, power 1000 or more shows red with one
		// tip, and 901 to 999 shows red with another tip. At 900, 900 > 0.9 × 1000 is false, so
		// the value is drawn plainly and the tip is hidden.
		if(curPower >= current_spring_template.max_storage)
		{
			m_powerMaxLine.Find("curValue").GetComponent<TotemUILabel>().SetText(new TotemString(
				curPower.ToString(), Color.red));
			m_btn_duel.FindChild("Label_tip").GetComponent<TotemUILabel>().SetText(new TotemString(10000636, Color.red));
			m_btn_duel.FindChild("Label_tip").gameObject.active = true;

		}
		else if(curPower > 0.9f * current_spring_template.max_storage)
		{
			m_powerMaxLine.Find("curValue").GetComponent<TotemUILabel>().SetText(new TotemString(
				curPower.ToString(), Color.red));
			m_btn_duel.FindChild("Label_tip").GetComponent<TotemUILabel>().SetText(new TotemString(10000635, Color.red));
			m_btn_duel.FindChild("Label_tip").gameObject.active = true;

		}
		else
		{
			m_powerMaxLine.Find("curValue").GetComponent<TotemUILabel>().SetText(new TotemString(
				curPower.ToString()));
			m_btn_duel.FindChild("Label_tip").gameObject.active = false;

		}
		
		int power = current_spring_template.product_value;
		m_powerSpeedLine.Find("curValue").GetComponent<TotemUILabel>().SetText(new TotemString(
			power.ToString()));
		
		PowerSpringTemplate totalTemplate = GameConf.Instance.GetMaxLevelSpringTemplate();

		// The rate line's total label is left blank; totalTemplate is used only for the progress
		// section below.
		m_powerSpeedLine.Find("totalValue").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
		
		transform.Find("Upgrade/CurLevel").GetComponent<TotemUILabel>().SetText(new TotemString("Lv" + pNetPlayer.GetPowerSpringLevel()));
		
		PowerSpringTemplate nextTemplate = GameConf.Instance.GetPowerSpringTemplate(curLevel + 1);
		// A null next template means there is no higher level. The next-level fields then show "-"
		// and the upgrade button is hidden with all its children.
		if(nextTemplate != null)
		{
			int cur_next_level = pNetPlayer.GetPowerSpringLevel() + 1;
			transform.Find("Upgrade/NextLevel").GetComponent<TotemUILabel>().SetText(new TotemString("Lv" + cur_next_level));
			
			int max_spring = nextTemplate.max_storage;			
			m_NextLevel.Find("lab2_value").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty + max_spring));
			
			int speed_spring = nextTemplate.product_value;
				
			int number = (int)speed_spring;
			m_NextLevel.Find("lab1_value").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty + number.ToString()));
			m_spring_levelup_transform.gameObject.SetActiveRecursively(true);
			
			// The cost comes from the current level's template, the price of leaving this level.
			// It turns red when the player holds less of that currency.
			int moneyVal_levelup = current_spring_template.money_value_levelup;
			int curMoneyVal = pNetPlayer.GetMoney(current_spring_template.money_type_levelup);
			if(moneyVal_levelup > curMoneyVal)
			{
				m_spring_levelup_transform.FindChild("Label_money").GetComponent<TotemUILabel>().SetText(
					new TotemString(moneyVal_levelup.ToString(), Color.red));
			}
			else
			{
				m_spring_levelup_transform.FindChild("Label_money").GetComponent<TotemUILabel>().SetText(
					new TotemString(moneyVal_levelup.ToString(), Color.white));
			}
			
		}
		else
		{
			transform.Find("Upgrade/NextLevel").GetComponent<TotemUILabel>().SetText(new TotemString("-"));
			m_NextLevel.Find("lab2_value").GetComponent<TotemUILabel>().SetText(new TotemString("-"));
			m_NextLevel.Find("lab1_value").GetComponent<TotemUILabel>().SetText(new TotemString("-"));
			m_spring_levelup_transform.gameObject.SetActiveRecursively(false);
		}
		
		
		
		// power_rate is stored power over capacity; 450 of 1000 gives 0.45. Only the PowerBall bar
		// is set here, while Update sets both bars. speed is computed only for the log line.
		if(totalTemplate != null)
		{
			float speed = (float)(current_spring_template.product_value * 1.0f / totalTemplate.product_value);
			
			float power_rate = (float)(pNetPlayer.GetPower() * 1.0f / current_spring_template.max_storage);
			
			m_totalPower = current_spring_template.max_storage;
			
			HLog.LogWarning("547log--------------------- speed = " + speed + " storage = " + power_rate);
			
			m_levelDetailTrans.FindChild("PowerBall/ProgressBar").GetComponent<UISlider>().sliderValue = power_rate;
		}
	}
	
	/// <summary>
	/// Checks money before player level, so a player short on both is sent to FastBuyGold rather
	/// than shown the level message. The upgrade request is sent only when both checks pass.
	/// </summary>
	void OnSpringLevelupButtonClick(GameObject game_object)
	{
		IPNetPlayer pNetPlayer = GameController.Instance.LocalPlayer.PNetPlayer;

		int curLevel = pNetPlayer.GetPowerSpringLevel();
		PowerSpringTemplate template = GameConf.Instance.GetPowerSpringTemplate(curLevel);

		int moneyVal_levelup = template.money_value_levelup;
		PRODUCT_TYPE moneyType_levelup = template.money_type_levelup;
		int curMoneyVal = pNetPlayer.GetMoney(moneyType_levelup);
		int curPlayerLevel = pNetPlayer.GetPlayerLevel();
		int needLv = template.player_level_needed;

		if (moneyVal_levelup > curMoneyVal)
		{
			if(RootScript.Instance != null)
			{
				RootScript.Instance.FastBuyGold.SetActive(true);
			}
			return ;
		}

		if(needLv > curPlayerLevel)
		{
			NotifyScreen.Instance.ShowMessage((GameConf.Instance.GetRandomTextByID(10000209)));
			return ;
		}


		m_callback.SendSpringLevelupRequest();
	}
	
	/// <summary>
	/// Public entry for redrawing the spring panel together with the shared resource display.
	/// </summary>
	public void RefreshSpringInfo()
	{
		FillSpringInfo();
		ResourceScript.Instance.Refresh();
	}
	
	/// <summary>
	/// Re-reads the new level, redraws the panel and resources, then plays the level-up particle
	/// systems (Play(true) includes their children) if the effect object exists.
	/// </summary>
	public void OnSpringLevelUp()
	{
		m_springLevel = GameController.Instance.LocalPlayer.PNetPlayer.GetPowerSpringLevel();
		m_isLevelUp = true;

		FillSpringInfo();
		ResourceScript.Instance.Refresh();

		Transform levelup = m_levelDetailTrans.FindChild("PowerBall/spring_efx_lvup");
		if(levelup)
		{
			levelup.gameObject.SetActive(true);
			TotemTools.SetMaterialRenderQueue(levelup, 4000);
			levelup.FindChild("lvup_G/P1").particleSystem.Play(true);
			levelup.FindChild("lvup_G/P2").particleSystem.Play(true);
			levelup.FindChild("lvup_G/P3").particleSystem.Play(true);
			levelup.FindChild("lvup_G/P4").particleSystem.Play(true);
		}
	}
	
	/// <summary>
	/// Polls power every frame. The spring block redraws only when the value changed and a template
	/// is loaded, while the shield time refreshes every frame.
	/// </summary>
	void Update()
	{
		int curPower = net_player.GetPower();
		if(this.m_curPower != curPower && null != current_spring_template)
		{
			this.m_curPower = curPower;
			if(m_curPower >= current_spring_template.max_storage)
			{
				m_powerMaxLine.Find("curValue").GetComponent<TotemUILabel>().SetText(new TotemString(
					m_curPower.ToString(), Color.red));
				m_btn_duel.FindChild("Label_tip").GetComponent<TotemUILabel>().SetText(new TotemString(10000636, Color.red));
				m_btn_duel.FindChild("Label_tip").gameObject.active = true;

			}
			else if(m_curPower > 0.9f * current_spring_template.max_storage)
			{
				m_powerMaxLine.Find("curValue").GetComponent<TotemUILabel>().SetText(new TotemString(
					m_curPower.ToString(), Color.red));
				m_btn_duel.FindChild("Label_tip").GetComponent<TotemUILabel>().SetText(new TotemString(10000635, Color.red));
				m_btn_duel.FindChild("Label_tip").gameObject.active = true;

			}
			else
			{
				m_powerMaxLine.Find("curValue").GetComponent<TotemUILabel>().SetText(new TotemString(
					m_curPower.ToString()));
				m_btn_duel.FindChild("Label_tip").gameObject.active = false;

			}

			float power_rate = (float)(net_player.GetPower() * 1.0f /
				current_spring_template.max_storage);
			m_powerMaxLine.FindChild("ProgressBar").GetComponent<UISlider>().sliderValue = power_rate;
			m_levelDetailTrans.FindChild("PowerBall/ProgressBar").GetComponent<UISlider>().sliderValue = power_rate;

			// full_time is the missing power divided by product_value, rounded up. With max 1000,
			// power 250 and rate 100, 750 / 100 is 7 with remainder 50, so the result is 8. A
			// product_value of 0 would throw DivideByZeroException.
			int leftVal = (current_spring_template.max_storage - m_curPower) % current_spring_template.product_value;
			int full_time = (current_spring_template.max_storage - m_curPower) / current_spring_template.product_value;
			
			if(leftVal > 0)
			{
				full_time ++;
			}
			
			// Splits the count into base-24 parts: 50 gives time_hour 2 and time_mins 2.
			int time_mins = full_time % 24;
			int time_hour = full_time / 24;
			
			// Exactly 24 would split into 1 and 0. It is instead shown as 24 in the smaller unit
			// with no larger unit.
			if(full_time == 24)
			{
				time_mins = 24;
				time_hour = 0;
			}
			
			// Zero or negative (power at or over capacity) hides the fill-time row.
			if(full_time <= 0)
			{
				m_fullTimeTrans.gameObject.SetActiveRecursively(false);
			}
			else
			{
				m_fullTimeTrans.gameObject.SetActiveRecursively(true);
				//小时 分钟
				if (time_hour > 0)
				{
					m_fullTimeTrans.FindChild("curValue").GetComponent<TotemUILabel>().SetText(
					new TotemString(time_hour.ToString(), Color.magenta)
					+ new TotemString(10000256, Color.magenta)
					+ new TotemString(time_mins.ToString(), Color.magenta)
					+ new TotemString(10000257, Color.magenta)
					+ new TotemString(10000253, Color.magenta));
				}
				else
				{
					m_fullTimeTrans.FindChild("curValue").GetComponent<TotemUILabel>().SetText(
					new TotemString(time_mins.ToString(), Color.magenta)
					+ new TotemString(10000257, Color.magenta)
					+ new TotemString(10000253, Color.magenta));
				}
			}
			
		}

		//显示剩余的保护时间
		SetLeftProtectTime();
	}
	
	void OnBtnDuelClick(GameObject btnDuel)
	{
	}

	/// <summary>
	/// 设置剩余的保护时间
	/// </summary>
	void SetLeftProtectTime()
	{
		// Remaining shield time is the shield's end time minus the current gateway server time.
		int protectTime = net_player.GetProtectTime() - GameController.Instance.GetCurrentGatewayServerTime();
		
		if (protectTime > 0)
		{
			string timeStr = TotemTools.FormatLeftTime(protectTime);

			string leftTimeStr = GameConf.Instance.GetRandomTextByID(10000491);

			label_left_protect_time.SetText(new TotemString(leftTimeStr + timeStr, Color.white));
		}
		else
		{
			// With no time left, a fixed message replaces the countdown.
			label_left_protect_time.SetText(new TotemString(10000524, Color.magenta));
		}

		//时间到使得图标变暗
		if (protectTime <= 0 &&  (null != for_icon_protect))
		{
			Color c = Color.black;
			c.r = 0.06f;
			c.g = 0.06f;
			c.b = 0.06f;
			c.a = 0.7f;
			for_icon_protect.color = c;
		}
		else
		{
			for_icon_protect.color = Color.white;
		}
	}

	/// <summary>
	/// 保护罩剩余时间设置
	/// </summary>
	public void SetBtnBuyProtectTimeInfo()
	{
		Transform leftTime = m_transform.FindChild("ForProtect/BuyProtectTime");

		Transform buy_protect = leftTime.FindChild("Btn_BuyTime");

		buy_protect.FindChild("Label_Buy").GetComponent<TotemUILabel>().SetText(new TotemString(10000488, Color.white));

		int needMoney = pNet.Instance.GetBuyProtectTimeMoney();

		Color moneyColor = Color.white;
		if (net_player.GetMoney(PRODUCT_TYPE.gold) < needMoney)
			moneyColor = Color.red;
		buy_protect.FindChild("Label_Cost").GetComponent<TotemUILabel>().SetText(new TotemString(needMoney.ToString(),moneyColor));

		string protectTime = pNet.Instance.GetBuyProtectTime().ToString() + GameConf.Instance.GetRandomTextByID(10000257);

		string str_des = GameConf.Instance.GetRandomTextByID(10000489);

		leftTime.FindChild("label_des").GetComponent<TotemUILabel>().SetText(new TotemString(str_des + protectTime, Color.yellow));

		//有保护罩加入粒子效果
		int protectTime1 = net_player.GetProtectTime() - GameController.Instance.GetCurrentGatewayServerTime();
		if (protectTime1 > 0)
		{
			TotemTools.SetMaterialRenderQueue(m_transform.FindChild("ForProtect/defend_cast_0"), 4000);
			m_transform.FindChild("ForProtect/defend_cast_0/P0").particleSystem.Play(true);
			m_transform.FindChild("ForProtect/defend_cast_0/P1").particleSystem.Play(true);
			m_transform.FindChild("ForProtect/defend_cast_0/P2").particleSystem.Play(true);
		}
	}

	/// <summary>
	/// 保护罩剩余时间设置(没有动画效果)
	/// </summary>
	public void SetBtnBuyProtectTimeInfo2()
	{
		Transform leftTime = m_transform.FindChild("ForProtect/BuyProtectTime");

		Transform buy_protect = leftTime.FindChild("Btn_BuyTime");

		buy_protect.FindChild("Label_Buy").GetComponent<TotemUILabel>().SetText(new TotemString(10000488, Color.white));

		int needMoney = pNet.Instance.GetBuyProtectTimeMoney();

		Color moneyColor = Color.white;
		if (net_player.GetMoney(PRODUCT_TYPE.gold) < needMoney)
			moneyColor = Color.red;
		buy_protect.FindChild("Label_Cost").GetComponent<TotemUILabel>().SetText(new TotemString(needMoney.ToString(), moneyColor));

		string protectTime = pNet.Instance.GetBuyProtectTime().ToString() + GameConf.Instance.GetRandomTextByID(10000257);

		string str_des = GameConf.Instance.GetRandomTextByID(10000489);

		leftTime.FindChild("label_des").GetComponent<TotemUILabel>().SetText(new TotemString(str_des + protectTime, Color.yellow));
	}
	
	/// <summary>
	/// 购买增加保护罩时间的事件处理函数
	/// </summary>
	/// <param name="btnBuyTime"></param>
	void OnBtnBuyProtectTimeClick(GameObject btnBuyTime)
	{
		if (net_player.GetMoney(PRODUCT_TYPE.gold) < pNet.Instance.GetBuyProtectTimeMoney()) 
		{
			uiAttachment.Instance.ToMall();
		} 
		else
		{
			LoadingNotify.Instance.Show(true);
			
			pNet.Instance.BuyProtectTimeRequest();
		}
	}
}

/*
 * Runs the coin reward screen shown after a won PVE level, where the player shakes the device or
 * taps the background to fill a reward meter. Start reads the accelerometer and schedules three
 * things: a shake check every 0.3 s after 1 s, a forced finish at 7 s, and tap input at 1 s. Each
 * frame, Update widens per-axis acceleration extremes that CheckShakeFire reads and resets to
 * classify the shake. Base coins ramp to 80% of the total over COIN_TIME, and extra coins accrue
 * while shaking. When the extra phase ends, the fill percentage becomes the shake factor and the
 * end request is sent. Once GameController has the end reward, the label counts up and gameOver
 * reports analytics and exits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PNet;
using UnityEngine;

/// <summary>
/// 点击坚果屏幕后的UI
/// </summary>
public class Coin_Expend : EventMonoBehavior
{
    public GameObject m_CoinGrp;
    public GameObject m_LightGrp;
    public GameObject m_BackGrp;
    public GameObject m_BackGrp2;
    /// <summary>
    /// 经典摇出提示框
    /// </summary>
    public GameObject m_MsgBox;
   

    //------------------------------------
    const string PlayerKey = "TotemScreenShot";
    /// <summary>
    /// gameOver compares the final coin total with this to choose "show" or "noshow" in the
    /// analytics event.
    /// </summary>
    const int CHECK_SHAKE_EVENT_VALUE = 300;
    /// <summary>
    /// Seconds over which both the base and extra coin ramps run; pushing a timer to COIN_TIME +
    /// 0.1 forces that phase to count as finished.
    /// </summary>
    const float COIN_TIME = 3f;

    /// <summary>
    /// Written only by CheckShakeFire, while refrashExtraCoins reads it every frame, so the extra
    /// rate can lag real motion by up to 0.3 s.
    /// </summary>
    private eSHAKESTATE m_curShakeState;
    /// <summary>
    /// Per-axis acceleration extremes since the last CheckShakeFire; Update widens them every frame
    /// and CheckShakeFire resets them to the current reading.
    /// </summary>
    private float minX;
    private float maxX;
    private float minY;
    private float maxY;
    private float minZ;
    private float maxZ;

    /// <summary>
    /// Replaced in Start by setTotalGold and later by the server reward in Update.
    /// </summary>
    private int m_totalCoins = 100; //总金币数
    /// <summary>
    /// True while the base ramp runs; Update clears it once m_curBaseTime passes COIN_TIME.
    /// </summary>
    private bool m_isStartCoinAdd = true; //是否开始增加金币
    
    private float m_curExtraTime; //额外奖励当前时间
    private float m_curBaseTime; //基本奖励当前时间
    /// <summary>
    /// Drives the 2 s count-up of the label and is clamped at 2.
    /// </summary>
    private float m_curCoinTime; //计算金币的当前时间
    /// <summary>
    /// Drives the 2 s coin burst on the tap or timeout path.
    /// </summary>
    private float m_curCoinOutTime; //显示出金币的时间
    private GameObject coin;

    /// <summary>
    /// Truncated to whole coins on each ramp step, so it tops out at 80% of the total; OnShakeClick
    /// sets it to the full total.
    /// </summary>
    private float m_curBaseCoins; //当前的基本金币数
    private float m_curExtraCoins; //当前的额外金币数

    /// <summary>
    /// Set only in Start, so Update compares every frame with the opening reading, not with the
    /// previous frame.
    /// </summary>
    private Vector3 m_oldAcc = new Vector3(); //前一次加速度计值
    private ParticleEmitter particle1 = null;
    private ParticleEmitter particle2 = null;
    private ParticleEmitter particle3 = null;
    private ParticleEmitter particle4 = null;

    /// <summary>
    /// Set by a large enough accelerometer change or by endShake; while true, extra coins accrue.
    /// </summary>
    private bool m_isStartShake = false; //是否开始摇一摇
    private GameObject m_labCoinCount;
    private TotemUILabel m_lab_count;
    /// <summary>
    /// Set when the extra phase finishes; blocks taps and background changes afterwards.
    /// </summary>
    private bool m_isOver = false; //摇一摇是否结束

    /// <summary>
    /// Opens the final count-up once the request is sent; cleared after 2 s so gameOver is
    /// scheduled once.
    /// </summary>
    private bool m_isCanUpdateCoinNums = false;
    /// <summary>
    /// Set by a tap, or at the finish if no real motion was detected; it suppresses shake effects
    /// and shake detection.
    /// </summary>
    private bool m_isClickShake = false;
    /// <summary>
    /// Set only when real motion starts the shake, which sends the finish straight to the count-up
    /// instead of the burst.
    /// </summary>
    private bool m_isShakeEnd = false;
    private short curRate = 0;
    /// <summary>
    /// Keys are level IDs; a hit on the current level halves the reward in setTotalGold.
    /// </summary>
    private Dictionary<int, short> m_dicPVELevel = new Dictionary<int, short>();
    /// <summary>
    /// Taps are ignored until setCanClick runs one second after Start.
    /// </summary>
    private bool canClick = false;
    /// <summary>
    /// One-shot guards so the coin-out sound and the count-up sound each play once per screen.
    /// </summary>
    private bool bOutCoinSound = false;
    private bool bAddCoinSound = false;
    private bool bTakePhoto = true;

    public eSHAKESTATE CurShake
    {
        get { return m_curShakeState; }
    }

    /// <summary>
    /// Shared by the screenshot and skip handlers so only the first of them acts.
    /// </summary>
    private bool bHadClickScreenShot = false;
    /// <summary>
    /// Guards SendPveEndRequest so the end request goes out once.
    /// </summary>
    private bool bHadSendPveEnd = false;

    // Use this for initialization
    private void Start ()
    {
        m_isClickedShot = false;
        // Records the PVE entry count before this round's end request is sent.
        GameController.Instance.OldPVECount = PNet.pNet.Instance.GetPVEDic().Count;

        bOutCoinSound = false;
        bAddCoinSound = false;
	    m_curExtraTime = 0f;
	    m_isStartShake = false;
	    //记录初始时间的加速度
	    Vector3 acc = Input.acceleration;
	    // Seeding min and max to the same reading gives a zero span until Update widens it.
	    minX = maxX = acc.x;
	    minY = maxY = acc.y;
	    minZ = maxZ = acc.z;
	    m_oldAcc = acc;
	    //每隔0.3s调用一次
	    this.InvokeRepeating("CheckShakeFire", 1, 0.3f);
	    // Forces the extra phase to finish at 7 s even if the player never shakes or taps.
	    this.Invoke("endShake", 7f);
	    this.Invoke("setCanClick", 1f);
	    
        //初始化背景效果  
        if (m_BackGrp != null)
        {
            Animation playBackGrpAni = m_BackGrp.GetComponent<Animation>();
            if (playBackGrpAni != null)
            {
                // The white background loops while the coloured one ping-pongs.
                playBackGrpAni.wrapMode = WrapMode.Loop;
                    playBackGrpAni.Play();
            }
        }
        if (m_BackGrp2 != null)
        {
            Animation playBackGrpAni2 = m_BackGrp2.GetComponent<Animation>();
            if (playBackGrpAni2 != null)
            {
                playBackGrpAni2.wrapMode = WrapMode.PingPong;
                playBackGrpAni2.Play();
            }
        }
        if (m_CoinGrp != null)
        {
            // The first child of the coin group carries the coin emitter, muted until shaking
            // starts.
            coin = m_CoinGrp.transform.GetChild(0).gameObject;
            particle1 = coin.GetComponent<ParticleEmitter>();
            if (particle1 != null)
            {
                particle1.maxEmission = 0;
            }

        }
        
        if (m_LightGrp != null)
        {
            particle2 = m_LightGrp.transform.FindChild("light_1").GetComponent<ParticleEmitter>();
            particle3 = m_LightGrp.transform.FindChild("light_2").GetComponent<ParticleEmitter>();
            particle4 = m_LightGrp.transform.FindChild("light_3").GetComponent<ParticleEmitter>();
            // Light effects stay off until a fast shake turns them on.
            particle2.maxEmission = 0;
            particle3.maxEmission = 0;
            particle4.maxEmission = 0;
        }
	    // The CoinCount child holds the label for the final "+N" count and the count-up sound.
	    m_labCoinCount = transform.FindChild("CoinCount").gameObject;
	    m_lab_count = m_labCoinCount.GetComponent<TotemUILabel>();
        //设置震动回调
        if (m_BackGrp2 != null)
        {
            // Tapping the coloured background is the alternative to shaking; Update removes this
            // handler once real motion is seen.
            UIEventListener.Get(m_BackGrp2).onClick += OnShakeClick;
        }

        m_dicPVELevel = PNet.pNet.Instance.GetPVEDic();
        // Must follow the assignment above, because setTotalGold reads m_dicPVELevel.
        setTotalGold();
    }

        /// <summary>
        /// Tap path: endShake pushes extra time past COIN_TIME so the next Update finishes. Setting
        /// base time past COIN_TIME stops the base ramp with base coins at the full total, so the
        /// fill is 100% with no extra coins. For example, a total of 100 gives curRate 100.
        /// </summary>
        void OnShakeClick(GameObject go)
        {
            if (canClick&&go != null && !m_isStartShake && !m_isOver)
            {
                m_isClickShake = true;
                endShake();
                m_curBaseTime = COIN_TIME + 0.1f;
                m_curBaseCoins = m_totalCoins;
            }
        }

        private void setCanClick()
        {
            canClick = true;
        }

        void setTotalGold()
        {
            NewAILevelTemplate data = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId,GameController.Instance.LocalPlayer.CurrentLevelId);
            // LevelIndex is one-based here, so index 1 selects the first reward template.
            LevelRewardTemplate cfg = GameConf.Instance.m_ConfLevelRewardTemplate.m_LevelRewardTemplates[data.LevelIndex-1];
            if (cfg != null)
            {
                m_totalCoins = cfg.RewardGold;
                if (m_dicPVELevel.ContainsKey(GameController.Instance.LocalPlayer.CurrentLevelId))
                {
                    // Halving truncates, so 151 becomes 75.
                    m_totalCoins =(int)( m_totalCoins*0.5f); 
                }
            }
            
        }
        
    //检测震动的状态
	void CheckShakeFire()
	{
        
	    float xOffset = 0f;
	    float yOffset = 0f;
	    float zOffset = 0f;

        // Span of each axis across the last 0.3 s window, built up by Update.
        xOffset = Mathf.Abs(maxX - minX);
        yOffset = Mathf.Abs(maxY - minY);
        zOffset = Mathf.Abs(maxZ - minZ);

        //晃动归零
        Vector3 newAcc = Input.acceleration;
        // Starts a fresh window for the next check.
        minX = maxX = newAcc.x;
        minY = maxY = newAcc.y;
        minZ = maxZ = newAcc.z;

		// A largest span below 1.3 means still, below 3.4 means slow, otherwise fast. For example,
		// spans of 0.4, 2.0 and 1.1 give 2.0, which is slow.
		float largest = getTheLargest(xOffset, yOffset, zOffset);
        //没有震动
        if (largest < 1.3f)
        {
            m_curShakeState = eSHAKESTATE.eStatistics;
        }//震动1
        else if (largest >= 1.3f && largest < 3.4f)
        {
            m_curShakeState = eSHAKESTATE.eSlow;
        }//震动2
        else
        {
            m_curShakeState = eSHAKESTATE.eFast;
        }
		
        //根据不同的震动发布不同的摇坚果效果
        if (particle1 != null&&!m_isClickShake)
        {
            switch (m_curShakeState)
            {
                case eSHAKESTATE.eStatistics:
                    // Being still mutes coins only while the base ramp is active.
                    if (m_isStartCoinAdd && particle1 != null)
                    {
                        particle1.maxEmission = 0f;
                    }
                    break;
                case eSHAKESTATE.eSlow:
                    if (particle1 != null)
                    {
                        particle1.maxEmission = 25f;
                        PlayUISoundOutCoin();
                    }
                    break;
                case eSHAKESTATE.eFast:
                    if (particle1 != null)
                    {
                        particle1.maxEmission = 50f;
                        PlayUISoundOutCoin();
                    }
                    // The light emitters are set only on a fast shake and are not reset by slower
                    // states; they stay on until the finish branch in Update mutes them.
                    if (particle2 != null)
                    {
                        particle2.maxEmission = 1f;
                    }
                    if (particle3 != null)
                    {
                        particle3.maxEmission = 2f;
                    }
                    if (particle4 != null)
                    {
                        particle4.maxEmission = 10f;
                    }
                    HLog.Log("---------------------------- particle1 = "+particle1.maxEmission);
                    break;
                default:
                   
                    break;
            }
            
            
            //根据震动的类型，调用不同的sprite效果

            if ( m_BackGrp2 != null)
            {
                //根据震动类型是否闪烁背景颜色
                if (m_curShakeState == eSHAKESTATE.eStatistics&&!m_isOver)
                {
                    // When still, both backgrounds show; while shaking, the coloured one is
                    // hidden.
                    m_BackGrp2.SetActiveRecursively(true);
                    m_BackGrp.SetActiveRecursively(true);
                }
                else if (m_curShakeState != eSHAKESTATE.eStatistics && !m_isOver)
                {
                    m_BackGrp2.SetActiveRecursively(false);
                    m_BackGrp.SetActiveRecursively(true);
                }
            }
           
          
        }
          
	}

	//获得三维震动的最大偏移值（效果）
	private float getTheLargest(float x, float y, float z)
	{
		// Starting from 0 returns 0 when no input is positive; callers pass absolute values.
		float largest = 0f;
		if (x >largest)
		{
			largest = x;
		}
		if (y > largest)
		{
			largest = y;
		}
		if (z > largest)
		{
			largest = z;
		}

		return largest;
	}

	void Update()
	{
        //计算最大最小值
        Vector3 newAcc = Input.acceleration;

		// The else-if is enough because a reading cannot exceed max and fall below min at once.
		if (newAcc.x > maxX) {
			maxX = newAcc.x;
		}
		else if (newAcc.x < minX) {
			minX = newAcc.x;
		}
		
		if (newAcc.y > maxY) {
			maxY = newAcc.y;
		}
		else if (newAcc.y < minY) {
			minY = newAcc.y;
		}

		if (newAcc.z > maxZ) {
			maxZ = newAcc.z;
		}
		else if (newAcc.z < minZ) {
			minZ = newAcc.z;
		}

        //计算前后两次加速度变化值，如果变化大，则开始摇一摇
        if (!m_isStartShake && !m_isClickShake)
        {
            // With a start reading of (0, 0, -1) and a current one of (0.35, 0, -1), the largest
            // change is 0.35, which reaches 0.3 and starts the shake.
            float xOffset = Mathf.Abs(newAcc.x - m_oldAcc.x);
            float yOffset = Mathf.Abs(newAcc.y - m_oldAcc.y);
            float zOffset = Mathf.Abs(newAcc.z - m_oldAcc.z);
            float largest = getTheLargest(xOffset, yOffset, zOffset);
            if (largest >= 0.3f)
            {
                if (m_BackGrp2 != null)
                {
                    // Clearing the handler stops a later tap from also taking the tap path.
                    UIEventListener.Get(m_BackGrp2).onClick = null;
                }
                m_isStartShake = true;
                m_isShakeEnd = true;
                m_isClickShake = false;
            }
        }
        //修改基础金币数
        if (m_isStartCoinAdd && m_curBaseTime <= COIN_TIME)
        {
            refrashBaseCoins();
        }
        else if (m_isStartCoinAdd && m_curBaseTime > COIN_TIME)
        {
            if (particle1 != null)
            {
                particle1.maxEmission = 0;
            }
            m_isStartCoinAdd = false;
        }

        //修改额外金币
        if (m_isStartShake && m_curExtraTime <= COIN_TIME)
        {
            refrashExtraCoins();
        }
        else if (m_isStartShake && m_curExtraTime > COIN_TIME && !m_isOver)
        {
            // Clamps the timer so later frames keep failing the accrual test.
            m_curExtraTime = COIN_TIME + 0.1f;
            // For example, a total of 100 with base 80 and extra 12.4 gives 92.4, which +0.5 and
            // truncation turn into 92; a full fast shake can reach 120.
            float percent = (m_curBaseCoins + m_curExtraCoins) * 1.0f / m_totalCoins * 100.0f;
            curRate = (short)((percent + 0.5f) / 1);

            GameController.Instance.iCurPveShakeFactor = curRate;
            //结束
            m_isOver = true;
            // Cancelling endShake stops it from reopening the finish later.
            this.CancelInvoke("endShake");
            this.CancelInvoke("CheckShakeFire");
            if (particle1 != null)
            {
                particle1.maxEmission = 0;
            }
            if (particle2 != null)
            {
                particle2.maxEmission = 0;
            }
            if (particle3 != null)
            {
                particle3.maxEmission = 0;
            }
            if (particle4 != null)
            {
                particle4.maxEmission = 0;
            }
            m_isStartShake = false;
            setAllBGFalse();
            m_isCanUpdateCoinNums = true;
            // The shake factor is stored just above because the request sends it.
            SendPveEndRequest();

            // No real motion, whether from a timeout or a tap, is treated as the tap path and gets
            // the coin burst.
            if (!m_isShakeEnd)
            {
                m_isClickShake = true;
            }
        }
        // Waits until GameController reports the end reward.
        if (m_isCanUpdateCoinNums&&GameController.Instance.HasPveEndReward)
        {
            // A positive pve_id makes the server's base plus random coins replace the local total
            // shown.
            if (GameController.Instance.m_PVERewardInof.pve_id > 0)
            {
                m_totalCoins = GameController.Instance.m_PVERewardInof.base_coin + GameController.Instance.m_PVERewardInof.RandomCoin;
            }
            if (m_isShakeEnd&&!m_isClickShake)
            {
                refrashCoinCount();
            }
            else if (m_isClickShake)
            {
                // The tap and timeout path plays a 2 s coin burst before counting up.
                if (m_curCoinOutTime < 2f)
                {
                    refrashOutCoinTime();
                } else
                {
                    refrashCoinCount();
                }
            }else
            {
                refrashCoinCount();
            }
           
        }

	}

    /// <summary>
    /// 刷新主动摇出金币
    /// </summary>
    private void refrashOutCoinTime()
    {
        m_curCoinOutTime += Time.deltaTime;

        if (m_curCoinOutTime <= 2f)
        {
            if (particle1 != null)
            {
                particle1.maxEmission = 25f;
                PlayUISoundOutCoin();
            }
        }
        else {
            // Reached on the frame the burst timer crosses 2 s.
            if (particle1 != null)
            {
                particle1.maxEmission = 0;
            }
        }
        
    }

    //刷新显示最终的金币数
    private void refrashCoinCount()
    {
        m_curCoinTime += Time.deltaTime;
        if (particle1 != null)
        {
            particle1.maxEmission = 0;
        }
        // gameOver is scheduled once, because the flag cleared here stops further calls.
        if (m_curCoinTime > 2F)
        {
            m_isCanUpdateCoinNums = false;
            this.Invoke("gameOver", 1.5f);
        }
        if (m_lab_count != null)
        {
            if (m_curCoinTime >= 2f)
            {
                m_curCoinTime = 2f;
            }
            // For example, a total of 200 at 1 s shows "+100"; the clamp makes the label end on
            // the full total.
            float percent = m_totalCoins * (m_curCoinTime / 2f) + 0.5f;
            m_lab_count.SetText(new TotemString("+" + (int)percent));
            if (!bAddCoinSound)
            {
                StartCoroutine(PalySoundAddCoin());
                bAddCoinSound = true;
            }
        }
      
    }
    /// <summary>
    /// Reported by gameOver as "click" or "noclick".
    /// </summary>
    bool m_isClickedShot = false;

    /// <summary>
    /// 截屏事件
    /// </summary>
    private void OnScreenshotClick(GameObject go)
    {
        if (!bHadClickScreenShot)
        {
            // Hides the button so it cannot be pressed again.
            go.SetActive(false);
            bHadClickScreenShot = true;
            if (PlayerPrefs.HasKey(PlayerKey))
            {
                // Both branches name the file from the current game server time and store that
                // time under PlayerKey.
                int shotTime = PlayerPrefs.GetInt(PlayerKey);
                    int shotTime2 = PNet.Tools.GetCurrentGameServerTime();
                    StartCoroutine(ScreenShot("Totem_screenshot_" + shotTime2 + ".png"));
                    PlayerPrefs.SetInt(PlayerKey, shotTime2);
            }
            else
            {
                int shotTime = PNet.Tools.GetCurrentGameServerTime();
                StartCoroutine(ScreenShot("Totem_screenshot_" + shotTime + ".png"));
                PlayerPrefs.SetInt(PlayerKey, shotTime);
            }
            m_isClickedShot = true;
        }
    }

    private void OnSkipScreenshotClick(GameObject go)
    {
        if (!bHadClickScreenShot)
        {
            bHadClickScreenShot = true;
            // Skipping ends the screen at once.
            gameOver();
        }
    }

    IEnumerator ScreenShot(string name)
    {
        yield return 0;
    }
	//关闭震动
	private void endShake()
	{
		// Setting the shake flag with the extra time past COIN_TIME makes the next Update run the
		// finish branch.
		m_isStartShake = true;
        m_isOver = false;
        m_curExtraTime = COIN_TIME + 0.1f;
        setAllBGFalse();
		
	}

    /// <summary>
    /// Stops both background animations and plays their colour tweens forward; called from endShake
    /// and at the finish.
    /// </summary>
    private void setAllBGFalse()
    {
        //背景（白光）
        TweenColor[] tweenColor = m_BackGrp.GetComponentsInChildren<TweenColor>();
        Animation ani1 = m_BackGrp.GetComponent<Animation>();
        if (ani1 != null)
        {
            ani1.Stop();
        }
        if (tweenColor != null)
        {
            for (var i = 0; i < tweenColor.Length; i++)
            {
                tweenColor[i].Play(true);
            }
        }

        //背景（彩光）
        TweenColor[] tweenColor2 = m_BackGrp2.GetComponentsInChildren<TweenColor>();
        Animation ani2 = m_BackGrp2.GetComponent<Animation>();
        if (ani2 != null)
        {
            ani2.Stop();
        }
        if (tweenColor2 != null)
        {
            for (var i = 0; i < tweenColor2.Length; i++)
            {
                tweenColor2[i].Play(true);
            }
        }
    }

    //刷新额外金币数
    private void refrashExtraCoins()
    {
        // Each step adds the difference of the ramp at the new and old times. Slow shaking adds
        // total*0.2 over COIN_TIME and fast twice that, while stillness adds nothing as time still
        // passes. For example, a total of 100 and 0.5 s of slow shaking add about 3.33.
        float delt = Time.deltaTime;
        float oldTime = m_curExtraTime;
        m_curExtraTime = m_curExtraTime + delt;
        if (m_curShakeState == eSHAKESTATE.eSlow)
        {
            float old_extra = Mathf.Min(oldTime, COIN_TIME) / COIN_TIME * (m_totalCoins * 0.2f);
            float new_extra = Mathf.Min(m_curExtraTime, COIN_TIME) / COIN_TIME * (m_totalCoins * 0.2f);
            m_curExtraCoins += new_extra - old_extra;
        }
        else if (m_curShakeState == eSHAKESTATE.eFast)
        {
            float old_extra = Mathf.Min(oldTime, COIN_TIME) / COIN_TIME * (m_totalCoins * 0.4f);
            float new_extra = Mathf.Min(m_curExtraTime, COIN_TIME) / COIN_TIME * (m_totalCoins * 0.4f);
            m_curExtraCoins += new_extra - old_extra;
        }
    }

    //刷新基础金币数
    private void refrashBaseCoins()
    {
        m_curBaseTime += Time.deltaTime;
        // For example, a total of 100 at 1.5 s gives 1.5 / 3 * 80 = 40.
        m_curBaseCoins = (int)(Mathf.Min(m_curBaseTime, COIN_TIME) / COIN_TIME * (m_totalCoins * 0.8f));
    }

   void gameOver()
    {
        // The analytics payload holds all values as strings, keyed by these names.
        Dictionary<string, System.Object> data = new Dictionary<string, System.Object>();
        data.Add("PlayerLevel", GameController.Instance.LocalPlayer.Level.ToString());
        data.Add("PVELevel", GameController.Instance.LocalPlayer.CurrentLevelId.ToString());
        data.Add("GetGoldCount", m_totalCoins.ToString());
        string ispShow = m_totalCoins >= CHECK_SHAKE_EVENT_VALUE ? "show" : "noshow";
        data.Add("IsShowShot", ispShow);
        string clickShot = m_isClickedShot ? "click" : "noclick";
        data.Add("IsClickShot", clickShot);
        TalkingDataController.OnTalkingDataEvent(new TotemString(36000004).GetSystemString(), data);
        // Leaves the screen after the event is sent.
        GameController.Instance.ExitGameNormally();
    }

    IEnumerator PalySoundAddCoin()
    {
        // Plays the count-up sound twice, 0.98 s apart.
        for (int i = 0; i < 2; ++i)
        {
            PlayUISoundAddCoin();
            yield return new WaitForSeconds(0.98f);
        }
    }

    private void PlayUISoundOutCoin()
    {
        // The coin-out sound plays once per screen, however many shakes follow.
        if (!bOutCoinSound)
        {
            TotemUISound ts = transform.FindChild("coin_expend").GetComponent<TotemUISound>();
            if (null != ts)
            {
                ts.PlaySound();
            }
            bOutCoinSound = true;
        }
    }

    private void PlayUISoundAddCoin()
    {
        TotemUISound ts = transform.FindChild("CoinCount").GetComponent<TotemUISound>();
        if (null != ts)
        {
            ts.PlaySound();
        }
    }

    void SendPveEndRequest()
    {
        short myScore = newGetScore();

        // Stores the score for other code before the request is sent.
        GameController.Instance.PVEScore = myScore;
        HLog.Log("------------------------- myScore = "+myScore);
        float myTime = GameController.Instance.DurationTime;
        NewAILevelTemplate data2 = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId, GameController.Instance.LocalPlayer.CurrentLevelId);
        // Levels won by surviving a time limit report the limit instead of the elapsed time.
        if (data2 != null && data2.WinCondition == NewAILevelTemplate.eWinCondition.eLimitTimeAlive)
        {
            myTime = data2.WinValue;
        }
        if (!bHadSendPveEnd)
        {
            bHadSendPveEnd = true;
            PNet.pNet.Instance.SendPVEEndGameRequest(GameController.Instance.LocalPlayer.CurrentLevelId, PVE_RESULT_TYPE.PVE_RESPONSE_VICTOREY, myScore, (int)myTime,  GameController.Instance.iCurPveShakeFactor);

            
        }
        HLog.Log("------------------------------------>>>> PVEEND" + GameController.Instance.LocalPlayer.CurrentLevelId);
    }

    short newGetScore()
    {
        // One point per met condition, so the score is 0 to 3.
        short myScore = 0;
        NewAILevelTemplate data = GameConf.Instance.GetNewAILevelByLevelID(GameController.Instance.LocalPlayer.CurrentMapId, GameController.Instance.LocalPlayer.CurrentLevelId);
        if (data != null)
        {
            int playerhp = GameController.Instance.Players[GameController.Instance.LocalPlayer.Seat].HeroHP;
            float enemyhp = GameController.Instance.LastHP;
            // With HeroHP 200 and LastHP 150, the result is 25; it scores if at or below the first
            // threshold.
            float hppercent = (playerhp - enemyhp) / playerhp * 100f;
            if (hppercent <= data.arrScoreDefine[0])
            {
                myScore++;
            }
            float myTime = GameController.Instance.DurationTime;
            if (data.WinCondition == NewAILevelTemplate.eWinCondition.eLimitTimeAlive)
            {
                myTime = data.WinValue;
            }
            HLog.Log("------- myTime = " + myTime + " tarTime = " + data.arrScoreDefine[1]);
            // Both times are truncated to whole seconds before comparing.
            if ((int)myTime <= (int)(data.arrScoreDefine[1]))
            {
                myScore++;
            }
            int curSoldierStar = 0;
            int enemySoldierStar = 0;
            if (GameController.Instance.IsSinglePlayer)
            {
                curSoldierStar = GameController.Instance.getPlayerBySeat(0).m_iLoseSoldierStars;
                // The opponent's count is floored at 1 to avoid division by zero; lost stars of 3
                // against 6 give 50%.
                enemySoldierStar = Mathf.Max(GameController.Instance.getPlayerBySeat(1).m_iLoseSoldierStars, 1);
                float losePercent = curSoldierStar * 100f / enemySoldierStar;
                if (losePercent <= data.arrScoreDefine[2])
                {
                    myScore++;
                }
            }
        }
        else
        {
            myScore = 0;
        }
        return myScore;
    }

    string GetAlbumPath()
    {
        string path = null;
        return path;
        
    }

    public void OnGameEndTimeOut()
    {
        //当游戏时间结束
        uiAttachment.Instance.OnGameEndTimeOut(0);
    }

    private void OnClickMessageDialog(GameObject btnOK)
    {
        HLog.Log("Coin_Expend Screen OnclickMessageDialog");
        // Detaching the dialog's button handler stops it from firing again before re-login.
        UIEventListener.Get(MessageDialog.Instance.transform.FindChild("Button").gameObject).onClick = null;
        if (m_MsgBox != null)
        {
            m_MsgBox.SetActive(false);
        }
        uiAttachment.Instance.OnReLogin();
    }

}

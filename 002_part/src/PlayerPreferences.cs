/*
 * Keeps the player's settings in one lazily created shared object: quality level, sound and music
 * volumes, on/off toggles and display flags. ReadData loads them from Unity PlayerPrefs, or falls
 * back to ResetAllSettings when a marker key is missing. SaveData writes them back together with
 * that marker. ApplySetting pushes the current values into the quality settings, the audio manager
 * and the game controller, so callers change properties, then apply and save. The default quality
 * is worked out from the device's graphics figures and screen size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class PlayerPreferences
{
    #region  Prefs Key

    /// <summary>
    /// Keys under which each setting is stored in PlayerPrefs; ReadData and SaveData must use the
    /// same key for a value to survive a restart.
    /// </summary>
    public static string GameQualityName         = "GameQuality";
    public static string SoundVolumeName         = "SoundVolume";
    public static string MusicVolumeName         = "MusicVolume";
    public static string OpenMusicName           = "OpenMusic";
    public static string OpenSoundName           = "OpenSound";
    public static string LeagueBloodName         = "LeagueBlood";
    public static string EnemyBloodName          = "EnemyBlood";
    public static string LeagueBubblingName      = "LeagueBubbling";
    public static string EnemyBubblingName       = "EnemyBubbling";
    public static string LoginTipName            = "LoginTip";
    public static string AcceptInvitationName    = "AcceptInvitation";
	public static string UseAssistName      	 = "UseAssist";

    #endregion Prefs Key

    #region        ClassMember

    #endregion     ClassMember

    #region        System

    /// <summary>
    /// Created on the first access of Instance, after which every caller shares this one object.
    /// </summary>
    static        PlayerPreferences m_Instance;
    public static PlayerPreferences Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new PlayerPreferences();
            }
            return m_Instance;
        }
    }

    #endregion     System    

    #region        Setter/Getter

    /// <summary>
    /// Default volumes, used both as the fields' initial values and by ResetAllSettings.
    /// </summary>
    const float    SOUNDVOLUME              = 0.4f;
    const float    MUSICVOLUME              = 0.15f;

    /// <summary>
    /// Quality starts at 4 and the toggle fields at 0 until ReadData or ResetAllSettings replaces
    /// them.
    /// </summary>
    int            m_iGameQuality           = 4;
    int            m_iOpenMusic;
    int            m_iOpenSound;
    int            m_iLeagueBlood;
    int            m_iEnemyBlood;
    int            m_iLeagueBubbling;
    int            m_iEnemyBubbling;
    int            m_iLoginTip;
    int            m_iAcceptInvitation;
	int			   m_iUseAssist;

    float          m_fSoundVolume           = SOUNDVOLUME;
    float          m_fMusicVolume           = MUSICVOLUME;
    public int GameQuality
    {
        set
        {
            //游戏时不能设置
            if (GameController.Instance.GameState == GameState.eGS_Playing)
                return;
            else
            {
                // Clamps to 0..5, the same range AutoChooseQualityLevel returns: 7 becomes 5 and
                // -1 becomes 0.
                m_iGameQuality = Mathf.Min(Mathf.Max(value, 0), 5);
            }
        }
        get 
        {
            return m_iGameQuality; 
        }
    }

    public float SoundVolume
    {
        set
        {
            // Clamped to 0..1, so 1.5 is stored as 1 and -0.2 as 0; audio only hears the new value
            // after ApplySetting.
            m_fSoundVolume = Mathf.Min(Mathf.Max(value, 0.0f), 1.0f);
        }
        get 
        {
            return m_fSoundVolume; 
        }
    }

    public float MusicVolume
    {
        set
        {
            // Same 0..1 clamp as SoundVolume.
            m_fMusicVolume = Mathf.Min(Mathf.Max(value, 0.0f), 1.0f);
        }
        get 
        {
            return m_fMusicVolume; 
        }
    }

    /// <summary>
    /// The blood and bubbling toggles are stored unchecked; ApplySetting treats exactly 1 as on and
    /// any other value as off.
    /// </summary>
    public int LeagueBlood
    {
        set
        {
            m_iLeagueBlood = value;
        }
        get
        {
            return m_iLeagueBlood;
        }
    }

    public int EnemyBlood
    {
        set
        {
            m_iEnemyBlood = value;
        }
        get
        {
            return m_iEnemyBlood;
        }
    }

    public int LeagueBubbling
    {
        set
        {
            m_iLeagueBubbling = value;
        }
        get
        {
            return m_iLeagueBubbling;
        }
    }

    public int EnemyBubbling
    {
        set
        {
            m_iEnemyBubbling = value;
        }
        get
        {
            return m_iEnemyBubbling;
        }
    }

    /// <summary>
    /// ApplySetting multiplies MusicVolume by this value, so 0 silences music and 1 plays it at the
    /// stored volume.
    /// </summary>
    public int OpenMusic
    {
        set
        {
            m_iOpenMusic = value;
        }
        get
        {
            return m_iOpenMusic;
        }
    }

    /// <summary>
    /// ApplySetting multiplies SoundVolume by this value, so 0 silences sound and 1 plays it at the
    /// stored volume.
    /// </summary>
    public int OpenSound
    {
        set
        {
            m_iOpenSound = value;
        }
        get
        {
            return m_iOpenSound;
        }
    }

    /// <summary>
    /// Stored and saved as given; ResetAllSettings sets it to 1.
    /// </summary>
    public int AcceptInvitation
    {
        set
        {
            m_iAcceptInvitation = value;
        }
        get
        {
            return m_iAcceptInvitation;
        }
		
		
    }


    public int UseAssist
    {
        set
        {
            m_iUseAssist = value;

        }
        get
        {
            return m_iUseAssist;
        }


    }


    public int LoginTip
    {
        get
        {
            return m_iLoginTip;
        }

        set
        {
            m_iLoginTip = value;
        }
    }

    #endregion     Setter/Setter

    #region       FuncForPublic

    /// <summary>
    /// Reads the data.
    /// </summary>
    public void ReadData()
    {
        // The marker key is written only by SaveData, so its absence means settings were never
        // saved on this device.
        bool      bFirstPlay              = true;
        bFirstPlay = PlayerPrefs.HasKey ("HiccupMobile")?false: true;
        if (!bFirstPlay)
        {
            // Each setting is loaded only if its key exists, and a missing key leaves the field at
            // its current value. Loaded values skip the clamps in the property setters.
            if (PlayerPrefs.HasKey( GameQualityName ))
            {
                m_iGameQuality = PlayerPrefs.GetInt( GameQualityName );
            }
        
            if (PlayerPrefs.HasKey( SoundVolumeName ))
            {
                m_fSoundVolume = PlayerPrefs.GetFloat( SoundVolumeName );
            }
        
            if (PlayerPrefs.HasKey( MusicVolumeName ))
            {
                m_fMusicVolume = PlayerPrefs.GetFloat( MusicVolumeName );
            }
        
            if (PlayerPrefs.HasKey( LeagueBloodName ))
            {
                m_iLeagueBlood = PlayerPrefs.GetInt( LeagueBloodName );
            }
        
            if (PlayerPrefs.HasKey( EnemyBloodName ))
            {
                m_iEnemyBlood  = PlayerPrefs.GetInt( EnemyBloodName );
            }
        
            if (PlayerPrefs.HasKey( LeagueBubblingName ))
            {
                m_iLeagueBubbling = PlayerPrefs.GetInt( LeagueBubblingName );
            }
        
            if (PlayerPrefs.HasKey( EnemyBubblingName ))
            {
                m_iEnemyBubbling = PlayerPrefs.GetInt( EnemyBubblingName );
            }
        
            if (PlayerPrefs.HasKey( OpenMusicName ))
            {
                m_iOpenMusic = PlayerPrefs.GetInt( OpenMusicName );
            }
        
            if (PlayerPrefs.HasKey( OpenSoundName ))
            {
                m_iOpenSound = PlayerPrefs.GetInt( OpenSoundName );
            }

            if (PlayerPrefs.HasKey(AcceptInvitationName))
            {
                m_iAcceptInvitation = PlayerPrefs.GetInt(AcceptInvitationName);
            }

            if (PlayerPrefs.HasKey(LoginTipName))
            {
                m_iLoginTip = PlayerPrefs.GetInt(LoginTipName);
            }

            if (PlayerPrefs.HasKey(UseAssistName))
            {
                m_iUseAssist = PlayerPrefs.GetInt(UseAssistName);
            }

        }
        else
        {
            // First run: the defaults go into memory only, and nothing is written until SaveData
            // is called.
            ResetAllSettings();
        }
    }

    public void ResetAllSettings()
    {
        // The quality default comes from the hardware figures rather than a fixed number.
        m_iGameQuality      = AutoChooseQualityLevel();
		m_iOpenMusic        = 1;
        m_iOpenSound        = 1;
        m_fMusicVolume      = MUSICVOLUME;
        m_fSoundVolume      = SOUNDVOLUME;
        m_iLeagueBlood      = 1;
        m_iEnemyBlood       = 1;
        m_iLeagueBubbling   = 1;
        m_iEnemyBubbling    = 1;
        m_iAcceptInvitation = 1;
        m_iLoginTip         = 1;
    }

    /// <summary>
    /// Estimates a quality level from 0 to 5 by comparing a graphics speed figure against
    /// thresholds scaled by the screen's pixel count.
    /// </summary>
    public int AutoChooseQualityLevel()
    {
        int graphicsShaderLevel = SystemInfo.graphicsShaderLevel;
        int graphicSpeed = SystemInfo.graphicsPixelFillrate;
        int graphicsMemorySize = SystemInfo.graphicsMemorySize;
        int processorCount = SystemInfo.processorCount;
        // When the fill rate is reported as negative, a substitute speed is built from shader
        // level, core count and graphics memory: shader level 30 gives 3000, 4 cores double it to
        // 6000, and 1024 MB doubles it again to 12000.
        if (graphicSpeed < 0)//白色的机器拿不到值
        {
            if (graphicsShaderLevel < 10)
                graphicSpeed = 1000;
            else if (graphicsShaderLevel < 20)
                graphicSpeed = 1300;
            else if (graphicsShaderLevel < 30)
                graphicSpeed = 2000;
            else
                graphicSpeed = 3000;
            if (processorCount >= 6)
                graphicSpeed *= 3;
            else if (processorCount >= 3)
                graphicSpeed *= 2;
            if (graphicsMemorySize >= 512)
                graphicSpeed *= 2;
            else if (graphicsMemorySize <= 128)
                graphicSpeed /= 2;
        }

        int resX = Screen.width;
        int resY = Screen.height;
        // Scales the pixel count into the units of the speed figure; a 1920x1080 screen gives
        // (2073600 + 120000) * 0.00003, about 65.8.
        float pixelOnScreen = (resX * resY + 120000) * 0.00003f;
        float[] checkSpeed = { 5, 30, 80, 130, 200, 320 };
        int level = 0;
        // Raises the level while the speed beats the next threshold, stopping at 5. With 65.8 the
        // thresholds for levels 1 to 5 are about 1974, 5265, 8555, 13162 and 21059, so a speed of
        // 12000 stops at level 3.
        for (; level < 5 && graphicSpeed > pixelOnScreen * checkSpeed[level + 1]; ++level) ;
        HLog.Log("[]---[] AutoChoose Quality:" + level);

        return level;
    }
    /// <summary>
    /// Saves the data.
    /// </summary>
    public void SaveData()
    {
        //标志第一次游戏而用的, 游戏是否第一次运行
        PlayerPrefs.SetInt   ("HiccupMobile",    1);
        PlayerPrefs.SetInt   ("Hiccup",          1);

        // Every field is written on each call, including those unchanged since ReadData.
        PlayerPrefs.SetInt   (GameQualityName,   m_iGameQuality);
        PlayerPrefs.SetFloat (SoundVolumeName,   m_fSoundVolume);
        PlayerPrefs.SetFloat (MusicVolumeName,   m_fMusicVolume);
        PlayerPrefs.SetInt   (LeagueBloodName,   m_iLeagueBlood);
        PlayerPrefs.SetInt   (EnemyBloodName,    m_iEnemyBlood);
        PlayerPrefs.SetInt   (LeagueBubblingName,m_iLeagueBubbling);
        PlayerPrefs.SetInt   (EnemyBubblingName, m_iEnemyBubbling);
        PlayerPrefs.SetInt   (OpenMusicName,     m_iOpenMusic);
        PlayerPrefs.SetInt   (OpenSoundName,     m_iOpenSound);
        PlayerPrefs.SetInt   (AcceptInvitationName, m_iAcceptInvitation);
        PlayerPrefs.SetInt   (LoginTipName,  m_iLoginTip);
        PlayerPrefs.SetInt   (UseAssistName, m_iUseAssist);
    }

    /// <summary>
    /// Applies the setting.
    /// </summary>
    public void ApplySetting()
    {
        // quality
        int currentLevel = (int)QualitySettings.currentLevel;
         // currentLevel is read before the assignment so the check below can still tell whether
         // the level actually changed.
         if (currentLevel != m_iGameQuality)
         {
             QualitySettings.currentLevel = (QualityLevel)m_iGameQuality;
         }
        // ... custom
	    if (currentLevel != m_iGameQuality && GameController.Instance.GameState == GameState.eGS_Playing)
	    {
		    // need reset something    
		    List<HeadquarterController> lstHdrCtlr = GameController.Instance.GetAllHeaderquarters();
		    // Only when the level changed during play are each headquarters and, if present, the
		    // grid manager told about the new quality.
		    foreach(HeadquarterController hdrCtlr in lstHdrCtlr)
		    {
			    hdrCtlr.OnQualityChange();
		    }
		    if (GirdManager.Mgr != null)
		    {
                GirdManager.Mgr.OnQualityChange();
            }
	    }

		//audio
		AudioManager.Instance.SoundVolume = m_fSoundVolume * m_iOpenSound;
		// Volumes are multiplied by the on/off flags, so turning a flag to 0 sends zero volume
		// while the stored slider value is kept for later.
		AudioManager.Instance.MusicVolume = m_fMusicVolume * m_iOpenMusic;
        AudioManager.Instance.ModifyBgMusicVolume(m_fMusicVolume * m_iOpenMusic);

        // The display flags are only set during play. Slots 0 and 1 stand for the two parties, so
        // the league and enemy settings are swapped when the local player is in party 1; any other
        // party leaves the flags untouched.
        if (GameController.Instance != null && GameController.Instance.GameState == GameState.eGS_Playing && GameController.Instance.GetLocalPlayer().Party == 0)
        {
            // Only a stored value of exactly 1 turns a flag on.
            GameController.Instance.XuetiaoCTL0     = m_iLeagueBlood  == 1 ? true : false;
            GameController.Instance.XuetiaoCTL1     = m_iEnemyBlood   == 1 ? true : false;
            GameController.Instance.MaoziCTL0       = m_iLeagueBubbling == 1 ? true : false;
            GameController.Instance.MaoziCTL1       = m_iEnemyBubbling == 1 ? true : false;
        }
        else if (GameController.Instance != null && GameController.Instance.GameState == GameState.eGS_Playing && GameController.Instance.GetLocalPlayer().Party == 1)
        {
            GameController.Instance.XuetiaoCTL0     = m_iEnemyBlood   == 1 ? true : false;
            GameController.Instance.XuetiaoCTL1     = m_iLeagueBlood  == 1 ? true : false;
            GameController.Instance.MaoziCTL0       = m_iEnemyBubbling == 1 ? true : false;
            GameController.Instance.MaoziCTL1       = m_iLeagueBubbling == 1 ? true : false;
        }
    }

    /// <summary>
    /// Limits the texture by device.
    /// </summary>
    public void LimitTextureByDevice()
    {
    }

    #endregion    FuncForPublic
}

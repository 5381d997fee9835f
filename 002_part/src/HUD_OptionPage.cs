/*
 * Drives the in-battle options page: localized labels, music and sound toggles saved through
 * PlayerPreferences, and back and surrender buttons. Enabling the page saves the current time
 * scale and pauses single-player games. Disabling restores the saved scale, or resets it to 1 when
 * a single-player game is no longer in eGS_Playing. In multiplayer, Update keeps surrender locked
 * with a countdown until DurationTime reaches 60 seconds. The page closes itself once IsPreEnd is
 * set.
 */
using UnityEngine;

public class HUD_OptionPage : EventMonoBehavior
{
    private Transform m_music_button_trans = null;
    private Transform m_sound_button_trans = null;
    private Transform m_surrender_button_trans = null;
    /// <summary>
    /// Saved in OnEnable and restored in OnDisable; a 2x speed set by the acceleration button
    /// therefore survives opening the page.
    /// </summary>
    private float m_fPreTimeScale = 1;
    private TotemUILabel m_surrenderLabel = null;
    /// <summary>
    /// Ensures the grey tween and collider switch run only when the lock state changes, not every
    /// frame.
    /// </summary>
    private bool m_isGrey = false;
    private bool changed;

    void Awake()
    {
        transform.Find("Label_music").GetComponent<TotemUILabel>().SetText(new TotemString(10000038));
        transform.Find("Button_back/Label_continue").GetComponent<TotemUILabel>().SetText(new TotemString(10000043));
        transform.Find("Button_surrender/Label_retreat").GetComponent<TotemUILabel>().SetText(new TotemString(10000042));
        transform.Find("Label_sound").GetComponent<TotemUILabel>().SetText(new TotemString(10000039));
        transform.Find("Label_options").GetComponent<TotemUILabel>().SetText(new TotemString(10000037));

        m_surrender_button_trans = transform.Find("Button_surrender");
        // Awake always starts surrender as enabled and red; DisableSurrenderButton later greys it
        // and disables its collider.
        m_surrender_button_trans.collider.enabled = true;
        m_surrender_button_trans.Find("Background").GetComponent<UISlicedSprite>().spriteName = "Btn_Red";
        m_music_button_trans = transform.Find("Button_music");
        m_sound_button_trans = transform.Find("Button_sound");

        m_surrenderLabel = transform.FindChild("Button_surrender").GetComponentInChildren<TotemUILabel>();

        UIEventListener.Get(m_music_button_trans.gameObject).onClick = OnMusicClick;
        UIEventListener.Get(m_sound_button_trans.gameObject).onClick = OnSoundClick;
        UIEventListener.Get(transform.FindChild("Button_surrender").gameObject).onClick = OnSurrenderClick;
        UIEventListener.Get(transform.FindChild("Button_back").gameObject).onClick = OnBackClick;
        // Awake runs before the first OnEnable, so InitOptions reads the time scale from before
        // this page paused the game.
        InitOptions();
    }

    void OnEnable()
    {
        m_fPreTimeScale = Time.timeScale;
        // Scales at or below 0.01 count as already paused; the saved value is then that paused
        // scale.
        if (GameController.Instance.IsSinglePlayer && Time.timeScale > 0.01f)
        {
            Time.timeScale = 0;
        }

        if (GameController.Instance.IsPreEnd == true)
        {
            gameObject.SetActiveRecursively(false);
        }
    }

    void InitOptions()
    {
        // The pause text appears for any scale below 1; at 1 or 2 the label is cleared.
        if (Time.timeScale < 1.0f)
        {
            transform.FindChild("Label_pause").GetComponent<TotemUILabel>().SetText(new TotemString(10000084, Color.white));
        }
        else
        {
            transform.FindChild("Label_pause").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty, Color.white));
        }

        // A setting of 0 means off and shows the grey text ID; any other value shows the yellow
        // one. The click handlers below follow the same rule.
        if (PlayerPreferences.Instance.OpenSound == 0)
        {
            m_sound_button_trans.GetComponentInChildren<TotemUILabel>().SetText(new TotemString(10000041, Color.grey));
        }
        else
        {
            m_sound_button_trans.GetComponentInChildren<TotemUILabel>().SetText(new TotemString(10000040, Color.yellow));
        }

        if (PlayerPreferences.Instance.OpenMusic == 0)
        {
            m_music_button_trans.GetComponentInChildren<TotemUILabel>().SetText(new TotemString(10000041, Color.grey));
        }
        else
        {
            m_music_button_trans.GetComponentInChildren<TotemUILabel>().SetText(new TotemString(10000040, Color.yellow));
        }
    }


    void Update()
    {
        if (GameController.Instance.IsPreEnd == true)
        {
            gameObject.SetActiveRecursively(false);
        }

        // Surrender is time-locked only in multiplayer.
        if (false == GameController.Instance.IsSinglePlayer)
        {
            if (GameController.Instance.DurationTime < 60.0f)
            {
                // The countdown runs from 60. Example: DurationTime 45.3 truncates to 45, leaving
                // 15, shown as "00:15". Values below 10 get a leading zero.
                int rest_time = 60 - (int)GameController.Instance.DurationTime;
                int minute = rest_time / 60;
                int second = rest_time % 60;
                string min = minute / 10 >= 1 ? minute.ToString() : "0" + minute.ToString();
                string sec = second / 10 >= 1 ? second.ToString() : "0" + second.ToString();
                m_surrenderLabel.SetText(new TotemString(min + ":" + sec, Color.white));
                // Entering the lock greys the button and disables its collider once.
                if (false == m_isGrey)
                {
                    m_isGrey = true;
                    var parent = m_surrenderLabel.transform.parent;
                    TweenColor.Begin(m_surrenderLabel.transform.parent.gameObject, 0.01f, Color.gray);
                    parent.GetComponent<BoxCollider>().enabled = false;
                }
            }
            else
            {
                // After 60 seconds, the surrender text is reset every frame, but the collider and
                // colour are restored only on the transition.
                m_surrenderLabel.SetText(new TotemString(10000042, Color.white));
                if (true == m_isGrey)
                {
                    m_isGrey = false;
                    var parent = m_surrenderLabel.transform.parent;
                    parent.GetComponent<BoxCollider>().enabled = true;
                    TweenColor.Begin(m_surrenderLabel.transform.parent.gameObject, 0.01f, Color.white);
                }
            }
        }
    }

    void OnMusicClick(GameObject go)
    {
        if (PlayerPreferences.Instance.OpenMusic == 0)
        {
            m_music_button_trans.GetComponentInChildren<TotemUILabel>().SetText(new TotemString(10000040, Color.yellow));
            PlayerPreferences.Instance.OpenMusic = 1;
        }
        else
        {
            m_music_button_trans.GetComponentInChildren<TotemUILabel>().SetText(new TotemString(10000041, Color.grey));
            PlayerPreferences.Instance.OpenMusic = 0;
        }
        // The preference is saved before it is applied.
        PlayerPreferences.Instance.SaveData();
        PlayerPreferences.Instance.ApplySetting();
    }

    void OnSoundClick(GameObject go)
    {
        if (PlayerPreferences.Instance.OpenSound == 0)
        {
            m_sound_button_trans.GetComponentInChildren<TotemUILabel>().SetText(new TotemString(10000040, Color.yellow));
            PlayerPreferences.Instance.OpenSound = 1;
        }
        else
        {
            m_sound_button_trans.GetComponentInChildren<TotemUILabel>().SetText(new TotemString(10000041, Color.grey));
            PlayerPreferences.Instance.OpenSound = 0;
        }
        PlayerPreferences.Instance.SaveData();
        PlayerPreferences.Instance.ApplySetting();
    }

    void OnBackClick(GameObject go)
    {
        gameObject.SetActiveRecursively(false);
    }

    void OnSurrenderClick(GameObject go)
    {
       // The countdown coroutine is stopped and the qualifier flag is cleared even when the early
       // return below is taken.
       uiAttachment.Instance.getFightHUD().StopCountDownCoroutine();
       uiAttachment.Instance.isInQualifiChallenge = false;

        // Surrender is skipped only when the game is over and the local player won; every other
        // case surrenders and exits.
        if (GameController.Instance.IsGameOver() == true && true == GameController.Instance.is_local_player_win)
        {
            //game has finished
            return;
        }
        GameController.Instance.SurrendAndExitGame();
    }

    void OnDisable()
    {
        // A single-player game that is no longer playing gets a scale of 1 instead of the saved
        // one, so it ends neither paused nor accelerated.
        if (GameController.Instance.GameState != GameState.eGS_Playing && GameController.Instance.IsSinglePlayer == true)
        {
            Time.timeScale = 1.0f;
            return;
        }
        else
        {
            Time.timeScale = m_fPreTimeScale;
        }
    }

    public void DisableSurrenderButton()
    {
        // Unlike Awake, this greys the button and disables the surrender collider.
        m_surrender_button_trans.collider.enabled = false;
        m_surrender_button_trans.Find("Background").GetComponent<UISlicedSprite>().spriteName = "button_grey";
    }

}

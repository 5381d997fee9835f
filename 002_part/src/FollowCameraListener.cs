/*
 * Keeps an audio point under the main camera and runs the level's background music. Each Update
 * places this object and the AudioManager at the camera's x, a fraction of its height and the
 * grid's middle z. DelayPlayMusic waits, requests the download of m_currentBgMusicName, registers
 * OnBGMusicDownloaded to start playback, and prefetches the config's other sounds at lower
 * priority. When playback stops, Update takes the next sound from the config and repeats. The
 * end-of-game tracks set the index to -1, which turns off prefetching and index advance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FollowCameraListener : MonoBehaviour
{
  static FollowCameraListener m_Instance = null;
  public static FollowCameraListener Instance
  {
    get
    {
      return m_Instance;
    }
  }

  string m_currentBgMusicName = string.Empty;
  int m_currentBgMusicIndex = 0;
  ConfLevelMusic m_musicConf = null;
  AudioSource m_audioSrc = null;

  string[] m_musicResList = new string[] { "game_win", "game_lose" };
  List<string> m_musicToDownload = new List<string>();

  bool m_isLoop = false;

  void Awake()
  {

  }

  void OnDestroy()
  {
    StopAllCoroutines();
  }

  void Start()
  {
    // The instance is published in Start, not Awake, so Instance is null to other objects until
    // this Start runs.
    m_Instance = this;

    m_isLoop = true;
    AudioListener al = this.gameObject.GetComponent<AudioListener>();
    if (al != null)
    {
      Destroy(al);
    }

    AudioManager.Instance.gameObject.transform.position = transform.position;  //使背景音乐总能统一传出来
    AudioManager.Instance.gameObject.transform.forward = transform.forward;

    if (GameController.Instance.isEditorGame == false)
    {
      m_musicConf = GameConf.Instance.GetLevelMusicConfByID(GameController.Instance.CurrentSelectedLevel.m_iMusicID);
      if (m_musicConf != null)
      {
        // GetSound takes the index by ref. A non-negative resulting index enables prefetching of
        // the other sounds and an index advance after each download.
        m_currentBgMusicName = m_musicConf.GetSound(ref m_currentBgMusicIndex);
        if (m_currentBgMusicIndex >= 0)
        {
          m_musicToDownload = m_musicConf.GetOtherSounds(m_currentBgMusicIndex);
        }
      }

      PlayBgMusic(0);
    }
  }

  public void OnBGMusicDownloaded(LoadingItem item)
  {
    // Acts only on a finished download, then detaches itself and unloads the item so one item does
    // not start playback twice.
    if (item.m_state == eLoadingState.finishedDownload)
    {
      m_audioSrc = AudioManager.Instance.PlayBGMusic(m_currentBgMusicName, m_isLoop);

      if (m_currentBgMusicIndex >= 0)
      {
        m_currentBgMusicIndex++;
      }

      item.removeListener(OnBGMusicDownloaded);
      ResManager.Instance.UnloadItem(item.m_id);
    }
  }

  public void PlayBgMusic(float fDelayTime)
  {

    StartCoroutine(DelayPlayMusic(fDelayTime));
  }

  public void PlayBgMusic(string strMusicName, float fDelayTime)
  {
    if (strMusicName.Length > 0)
    {
      m_currentBgMusicName = strMusicName;
      StartCoroutine(DelayPlayMusic(fDelayTime));
    }
  }

  void Update()
  {
    Transform mainCameraTrans = Camera.mainCamera.transform;
    float gridCenterZ = 0;  //相对世界中心偏移
    if (null != GirdManager.Mgr)
    {
      gridCenterZ = (GirdManager.Mgr.Max_Z + GirdManager.Mgr.Min_Z) / 2;
    }
    // In the qualifying challenge, x is fixed at 10 and the height is divided by 5 instead of 3.
    if (uiAttachment.Instance.isInQualifiChallenge)
    {
      transform.position = new Vector3(10, mainCameraTrans.position.y / 5, gridCenterZ);
    }
    else
    {
      transform.position = new Vector3(mainCameraTrans.position.x, mainCameraTrans.position.y / 3, gridCenterZ);
    }
    AudioManager.Instance.gameObject.transform.position = transform.position;  //使背景音乐总能统一传出来
    AudioManager.Instance.gameObject.transform.rotation = Quaternion.Euler(90, 180, 0);


    // When the track is no longer playing, the next sound is taken from the config. Clearing
    // m_audioSrc keeps this from firing every frame while the new download is pending.
    if (GameController.Instance.isEditorGame == false
      && null != m_audioSrc
      && m_audioSrc.isPlaying == false
      && m_musicConf != null)
    {
      m_currentBgMusicName = m_musicConf.GetSound(ref m_currentBgMusicIndex);
      if (m_currentBgMusicIndex >= 0)
      {
        m_musicToDownload = m_musicConf.GetOtherSounds(m_currentBgMusicIndex);
      }
      m_audioSrc = null;
      PlayBgMusic(0);
    }
  }

  IEnumerator DelayPlayMusic(float fTime)
  {

    yield return new WaitForSeconds(fTime);

    // The current track is requested at priority 80 and the others at 10. The listener is
    // registered even when the asset is already downloaded.
    if (m_currentBgMusicName.Length > 0)
    {
      if (ResManager.Instance.AssetHasDownloaded(m_currentBgMusicName) == false)
      {
        ResManager.Instance.ForceStartDownloadItem(m_currentBgMusicName, 80);
      }
      ResManager.Instance.AddDownLoadListener(m_currentBgMusicName, OnBGMusicDownloaded);

      if (m_currentBgMusicIndex >= 0)
      {
        for (int i = 0; i < m_musicToDownload.Count; i++)
        {
          string musicName = m_musicToDownload[i];
          if (ResManager.Instance.AssetHasDownloaded(musicName) == false)
          {
            ResManager.Instance.ForceStartDownloadItem(musicName, 10);
          }
        }
        // Emptied so later calls do not request the same sounds again.
        m_musicToDownload.Clear();
      }
    }
  }

  public void PlayGameEndMusic(bool isWin)
  {
    if (null != m_audioSrc)
    {
      // Fades the level music out over the config's m_iFadeOutTime before the end music starts.
      AudioManager.Instance.StopSound(m_audioSrc, true, m_musicConf.m_iFadeOutTime);
    }
    if (isWin)
    {
      PlayUISoundBattleVictory();
      PlayWinBgMusic();

    }
    else
    {
      PlayLoseBgMusic();
    }
  }

  public void EndAllMusic()
  {
    if (null != m_audioSrc)
    {
      AudioManager.Instance.StopSound(m_audioSrc,true, 0.5f);
    }
  }

  private void PlayWinBgMusic()
  {
    m_currentBgMusicName = m_musicResList[0];
    // Index -1 turns off prefetching and index advance. The track plays once after 0.5 seconds,
    // and the replacement config supplies fade times of 1.
    m_currentBgMusicIndex = -1;
    if (m_currentBgMusicName.Length > 0)
    {
      m_isLoop = false;
      PlayBgMusic(0.5f);

      m_musicConf = new ConfLevelMusic();
      m_musicConf.m_iFadeInTime = 1;
      m_musicConf.m_iFadeOutTime = 1;
    }
  }

  private void PlayLoseBgMusic()
  {
    m_currentBgMusicName = m_musicResList[1];
    m_currentBgMusicIndex = -1;
    if (m_currentBgMusicName.Length > 0)
    {
      m_isLoop = false;
      PlayBgMusic(0.5f);

      m_musicConf = new ConfLevelMusic();
      m_musicConf.m_iFadeInTime = 1;
      m_musicConf.m_iFadeOutTime = 1;
    }
  }

  private void PlayUISoundBattleVictory()
  {
    // Plays the victory UI sound held by the AudioClipUIRes/Battle_victory object when it has a
    // TotemUISound.
    TotemUISound ts = GameObject.Find("AudioClipUIRes/Battle_victory").GetComponent<TotemUISound>();
    if (null != ts)
    {
      ts.PlaySound();
    }
  }
}

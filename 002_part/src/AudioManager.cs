/*
 * Plays game audio through one persistent manager object with three child objects for background
 * music, UI sounds and general sounds. The Instance getter builds that hierarchy on first use and
 * keeps it across scene loads, and Start adds the AudioListener used for distance checks. Most
 * play calls load a clip, add a fresh AudioSource and record it in a per-resource map and a volume
 * list. IsOverPlaySoundLimit reads that map to cap how many sounds play. Update prunes destroyed
 * entries and stopped sources, and the volume properties push clamped levels onto the listed
 * sources.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Global switch checked only by the PlaySound overloads, which return null without loading
    /// anything when it is false; the other play methods ignore it.
    /// </summary>
    public static bool PLAY_SOUND = true;

    private static AudioManager m_Instance;

    private AudioManager()
    {
    }

    /// <summary>
    /// The first read creates the root object and its three children, stores them in the static
    /// fields, adds this component and marks the root DontDestroyOnLoad so audio survives scene
    /// changes. PlayBGMusic and PlayUISound return null until this has run, because their child
    /// objects are still unset.
    /// </summary>
    public static AudioManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject obj = new GameObject();
                obj.name = "AudioManager";
                m_bg_music = new GameObject();
                m_bg_music.name = "AudioManager_BgMusic";
                m_bg_music.transform.parent = obj.transform;

                m_ui_sound = new GameObject();
                m_ui_sound.name = "AudioManager_UISound";
                m_ui_sound.transform.parent = obj.transform;

                m_sound = new GameObject();
                m_sound.name = "AudioManager_Sound";
                m_sound.transform.parent = obj.transform;

                m_Instance = obj.AddComponent<AudioManager>();
                GameObject.DontDestroyOnLoad(obj);
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Stays null until Start has run, and while it is null IsOverPlaySoundLimit skips its distance
    /// test.
    /// </summary>
    AudioListener m_currentListener = null;

    public void Start()
    {
        // The listener sits on the manager's root object, which survives scene loads, and the
        // global listener volume is reset to full.
        AudioListener l = gameObject.AddComponent<AudioListener>();
        if (l != null)
        {
            m_currentListener = l;
        }
        AudioListener.volume = 1;
    }

    public AudioListener Listener
    {
        get
        {
            return m_currentListener;
        }
    }

    /// <summary>
    /// Maps a resource name to the sources started for it by PlaySound or PlaySoundDoNotCkeck;
    /// IsOverPlaySoundLimit counts these entries for both the total cap and the per-resource cap.
    /// </summary>
    Dictionary<string, List<AudioSource>> m_AudioMap = new Dictionary<string, List<AudioSource>>();
    /// <summary>
    /// Sources that follow SoundVolume; UI sounds are never added here, so a later volume change
    /// does not reach them.
    /// </summary>
    List<AudioSource> m_SoundList = new List<AudioSource>();
    /// <summary>
    /// Music sources that follow MusicVolume; PlayBGMusic clears this list before adding, so it
    /// holds at most one entry.
    /// </summary>
    List<AudioSource> m_MusicList = new List<AudioSource>();
    /// <summary>
    /// Both levels stay within 0..1 because the setters clamp them.
    /// </summary>
    float m_fSoundVolume = 1f;
    float m_fMusicVolume = 1f;
    
    static GameObject m_bg_music = null;
    static GameObject m_ui_sound = null;
    static GameObject m_sound = null;

    public void Update()
    {
        // Unity compares destroyed objects equal to null, so this removes map entries whose
        // sources were destroyed elsewhere and keeps the limit counts accurate.
        foreach (KeyValuePair<string, List<AudioSource>> one in m_AudioMap)
        {
            List<AudioSource> value = one.Value;
            int i = 0;
            // The index advances only when nothing was removed, because RemoveAt shifts the next
            // entry into slot i.
            while(i < value.Count)
            {
                if (value[i] == null)
                {
                    value.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        // Drops music sources that are gone or have stopped playing, and destroys the component if
        // it still exists.
        for (int i = 0; i < m_MusicList.Count; ++i)
        {
            AudioSource src = m_MusicList[i];
            if (src == null || !src.isPlaying )
            {
                if(src != null)
                {
                    GameObject.Destroy(src);
                }
                m_MusicList.RemoveAt(i);
            }
        }

        // Same cleanup for sound sources; a looping source keeps playing and therefore stays
        // listed.
        for (int i = 0; i < m_SoundList.Count; ++i)
        {
            AudioSource src = m_SoundList[i];
            if (src == null || !src.isPlaying)
            {
                if(src != null)
                {
                    GameObject.Destroy(src);
                }
                m_SoundList.RemoveAt(i);
            }
        }
    }

    public float SoundVolume
    {
        get
        {
            return m_fSoundVolume;
        }

        set
        {
            // Clamps to 0..1, so 1.5 becomes 1 and -0.2 becomes 0, then applies the level to each
            // listed source. A level below 0.01, such as 0.005, also mutes the source.
            m_fSoundVolume = Mathf.Max(Mathf.Min(value, 1f), 0);
            foreach (AudioSource src in m_SoundList)
            {
                if (src != null)
                {
                    src.volume = m_fSoundVolume;
                    if (src.volume < 0.01f)
                        src.mute = true;
                    else
                        src.mute = false;
                }
            }
        }
    }

    public float MusicVolume
    {
        get
        {
            return m_fMusicVolume;
        }

        set
        {
            // Same clamping and mute rule as SoundVolume, applied to the music sources.
            m_fMusicVolume = Mathf.Max(Mathf.Min(value, 1f), 0);
            foreach (AudioSource src in m_MusicList)
            {
                if (src != null)
                {
                    src.volume = m_fMusicVolume;
                    if (src.volume < 0.01f)
                        src.mute = true;
                    else
                        src.mute = false;
                }
            }
        }
    }

    /// <summary>
    /// Tweens the source volume linearly over fTime seconds with iTween, driven by target. A
    /// fade-in remembers the current volume, drops it to 0 and tweens back up, so set the wanted
    /// volume before calling. A fade-out tweens to 0 and leaves the source alive. A null target or
    /// source, or a time not above TMath.Epsilon, does nothing.
    /// </summary>
    public void FadeSound(GameObject target, AudioSource src, bool isFadeIn, float fTime)
    {
        if (target != null && src != null && fTime > TMath.Epsilon)
        {
            TotemTools.ProfilerBeginSample("FadeSound");
            if (isFadeIn)
            {
                float fVolume = src.volume;
                src.volume = 0;
                iTween.AudioTo(target, iTween.Hash("audiosource", src, "volume", fVolume, "easetype", iTween.EaseType.linear, "time", fTime, "usefixedupdate", false));
            }
            else
            {
                iTween.AudioTo(target, iTween.Hash("audiosource", src, "volume", 0, "easetype", iTween.EaseType.linear, "time", fTime, "usefixedupdate", false));
            }
            TotemTools.ProfilerEndSample();
        }
    }

    /// <summary>
    /// The shorter overloads default the package to "soundpackage" and the volume factor to 1, then
    /// pass on to the five-argument version.
    /// </summary>
    public AudioSource PlaySound(GameObject target, string resName, bool isLoop)
    {
        return PlaySound(target, resName, isLoop, 1f);
    }

    public AudioSource PlaySound(GameObject target, string packageName, string resName, bool isLoop)
    {
        return PlaySound(target, packageName, resName, isLoop, 1f);
    }

    public AudioSource PlaySound(GameObject target, string resName, bool isLoop, float fVolume)
    {
        return PlaySound(target, "soundpackage", resName, isLoop, fVolume);
    }

    /// <summary>
    /// Always plays on the shared Sound child, whatever target was passed; target only feeds the
    /// distance test. Returns null when sound is switched off, a limit is reached or the clip does
    /// not load.
    /// </summary>
    public AudioSource PlaySound(GameObject target, string packageName, string resName, bool isLoop, float fVolume)
    {
        if (!PLAY_SOUND)
            return null;

        // IsOverPlaySoundLimit returns true when playing is allowed, so this branch is the path
        // that plays.
        if (IsOverPlaySoundLimit(resName, target))
        {
            if (null == target)
                target = this.gameObject;
            AudioClip clip = ResManager.Instance.TryLoadImmediately(packageName, resName, typeof(AudioClip)) as AudioClip;
            target = m_sound;
            if (clip != null)
            {
                // The final volume is the global sound level times the clamped factor, e.g. 0.5 ×
                // 0.8 gives 0.4.
                fVolume = Mathf.Clamp01(fVolume);

                // Idle sources on the child are destroyed before a new one is added, so finished
                // one-shots do not pile up as components.
                AudioSource[] sources = target.GetComponents<AudioSource>();
                foreach (AudioSource src in sources)
                {
                    if (!src.isPlaying)
                    {
                        src.Stop();
                        GameObject.Destroy(src);
                    }
                }

                AudioSource audioSrc = target.AddComponent<AudioSource>();
                if (audioSrc != null)
                {
                    audioSrc.playOnAwake = false;
                    audioSrc.clip = clip;
                    audioSrc.loop = isLoop;
                    audioSrc.rolloffMode = AudioRolloffMode.Linear;
                    audioSrc.maxDistance = GameConf.GlobalInstance.SoundMaxDis;
                    audioSrc.minDistance = GameConf.GlobalInstance.SoundMinDis;
                    audioSrc.volume = m_fSoundVolume * fVolume;
                    audioSrc.Play();
                }
                else
                    HLog.LogError("[CTX]--------- audioSrc is null");
                // Registering under resName makes this source count toward both limits until it is
                // destroyed.
                List<AudioSource> value = null;
                bool find = m_AudioMap.TryGetValue(resName, out value);
                if(find)
                {
                    value.Add(audioSrc);
                }
                else
                {
                    value = new List<AudioSource>();
                    value.Add(audioSrc);
                    m_AudioMap.Add(resName, value);
                }
                m_SoundList.Add(audioSrc);
                return audioSrc;
            }
            else
                HLog.LogError("[CTX]--------- Hello sound :" + resName + "not in soundpackage");
        }
        return null;
    }

    /// <summary>
    /// Plays the AudioSource passed as the first array element; if that element is null or not an
    /// AudioSource, nothing happens.
    /// </summary>
    void PlaySrc(object[] objs)
    {
        AudioSource src = objs[0] as AudioSource;
        if (src != null)
        {
            src.Play();
        }
    }

    /// <summary>
    /// Plays on the caller's target with no PLAY_SOUND check and no limit check. The source is not
    /// entered in m_AudioMap, so it never counts toward the limits. Only the first idle source
    /// found on target is destroyed. The volume is the plain global sound level, and target must be
    /// non-null.
    /// </summary>
    public AudioSource PlaySoundWithoutLimit(GameObject target, string resName, bool isLoop)
    {
        AudioClip clip = (AudioClip)ResManager.Instance.Load("soundpackage", resName);
        if (clip != null)
        {

            AudioSource[] sources = target.GetComponents<AudioSource>();
            foreach (AudioSource src in sources)
            {
                if (!src.isPlaying)
                {
                    src.Stop();
                    GameObject.Destroy(src);
                    break;
                }
            }

            AudioSource audioSrc = target.AddComponent<AudioSource>();
            if (audioSrc != null)
            {
                audioSrc.playOnAwake = false;
                audioSrc.clip = clip;
                audioSrc.loop = isLoop;
                audioSrc.rolloffMode = AudioRolloffMode.Linear;
                audioSrc.maxDistance = GameConf.GlobalInstance.SoundMaxDis;
                audioSrc.minDistance = GameConf.GlobalInstance.SoundMinDis;
                audioSrc.volume = m_fSoundVolume;
                audioSrc.Play();
            }
            m_SoundList.Add(audioSrc);
            return audioSrc;
        }
        return null;
    }

    /// <summary>
    /// Like PlaySound, but it skips the PLAY_SOUND and limit checks and uses the caller's target.
    /// Unlike PlaySoundWithoutLimit, it destroys every idle source there and registers the new one
    /// in m_AudioMap, so it still counts in later limit checks.
    /// </summary>
    public AudioSource PlaySoundDoNotCkeck(GameObject target, string resName, bool isLoop)
    {
        AudioClip clip = (AudioClip)ResManager.Instance.Load("soundpackage", resName);
        if (clip != null)
        {

            AudioSource[] sources = target.GetComponents<AudioSource>();
            foreach (AudioSource src in sources)
            {
                if (!src.isPlaying)
                {

                    src.Stop();
                    GameObject.Destroy(src);

                }
            }


            AudioSource audioSrc = target.AddComponent<AudioSource>();
            if (audioSrc != null)
            {
                audioSrc.playOnAwake = false;
                audioSrc.clip = clip;
                audioSrc.loop = isLoop;
                audioSrc.rolloffMode = AudioRolloffMode.Linear;
                audioSrc.maxDistance = GameConf.GlobalInstance.SoundMaxDis;
                audioSrc.minDistance = GameConf.GlobalInstance.SoundMinDis;
                audioSrc.volume = m_fSoundVolume;
                audioSrc.Play();

            }
            List<AudioSource> value = null;
            bool find = m_AudioMap.TryGetValue(resName, out value);
            if (find)
            {
                value.Add(audioSrc);
            }
            else
            {
                value = new List<AudioSource>();
                value.Add(audioSrc);
                m_AudioMap.Add(resName, value);
            }
            m_SoundList.Add(audioSrc);
            return audioSrc;
        }
        return null;

    }

    /// <summary>
    /// Returns true when another instance of resName may play. It returns false when the map
    /// already holds more sources than MaxPlaySoundCount, when resName already has
    /// MaxPlayOneSoundCount unmuted sources, or when target is farther from the listener than the
    /// configured maximum.
    /// </summary>
    public bool IsOverPlaySoundLimit(string resName, GameObject target)
    {
        int iCount = 0;
        foreach (KeyValuePair<string, List<AudioSource>> one in m_AudioMap)
        {
            if(one.Value != null)
            {
                iCount += one.Value.Count;
            }
        }

        // The test is strictly greater than the cap: with a cap of 10, ten tracked sources still
        // allow an eleventh, and eleven block the twelfth. Muted sources count here.
        if (iCount > GameConf.GlobalInstance.MaxPlaySoundCount)
        {
            return false;
        }

        List<AudioSource> value = null;
        bool find = m_AudioMap.TryGetValue(resName, out value); 
        if (find)
        {
            int iCountOne = 0;
            foreach (AudioSource src in value)
            {
                // Muted sources, such as those silenced by a sound volume under 0.01, are left out
                // of the per-resource count.
                if (src != null && !src.mute)
                {
                    iCountOne++;
                }
            }
            // With a cap of 3 and three unmuted sources, 3 + 1 > 3 rejects the fourth.
            if ((iCountOne + 1) > GameConf.GlobalInstance.MaxPlayOneSoundCount)
            {
                return false;
            }
        }

        // Squared distances are compared, so no square root is needed; the test is skipped when
        // there is no target or no listener yet.
        if (null != target && null != Listener && Vector3.SqrMagnitude(target.transform.position - Listener.gameObject.transform.position) > GameConf.GlobalInstance.SqrSoundMaxDis)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Replaces the current music: each listed music source is stopped and destroyed, then one new
    /// source on the music child plays the clip at the current music volume. The clip loads through
    /// LoadMainAsset, not a package. If the music child is unset or the clip fails to load, it
    /// returns null and leaves the current music untouched.
    /// </summary>
    public AudioSource PlayBGMusic(string resName, bool isLoop)
    {
        if (null == m_bg_music)
            return null;

        AudioClip clip = ResManager.Instance.LoadMainAsset(resName) as AudioClip;
        if (clip != null)
        {
            AudioSource src = null;

            foreach (AudioSource srec in m_MusicList)
            {
                srec.Stop();
                GameObject.Destroy(srec);
            }
            m_MusicList.Clear();

            if (src == null)
                src = m_bg_music.AddComponent<AudioSource>() as AudioSource;

            if (src != null)
            {
                src.playOnAwake = false;
                src.clip = clip;
                src.loop = isLoop;
                src.volume = m_fMusicVolume;

                src.Play();
            }
            m_MusicList.Add(src);
            return src;
        }
        return null;
    }

    public void ModifyBgMusicVolume(float volume)
    {
        HLog.Log("---ModifyBgMusicVolume : " + volume);
        // Writes the listed sources directly, without clamping and without changing MusicVolume,
        // so the next PlayBGMusic or MusicVolume write uses the stored level again.
        foreach (AudioSource srec in m_MusicList)
        {
            srec.volume = volume;
        }
    }

    /// <summary>
    /// UI sounds go on their own child, start at volume times the sound level, and enter no list.
    /// They therefore ignore the limits and later volume changes, and are cleaned up only by the
    /// next PlayUISound or StopUISound.
    /// </summary>
    public AudioSource PlayUISound(AudioClip clip, float volume, bool isLoop)
    {
        if (null == m_ui_sound)
            return null;

        if (clip != null)
        {
            AudioSource[] sources = m_ui_sound.GetComponents<AudioSource>();
            foreach (AudioSource src in sources)
            {
                if (!src.isPlaying)
                {
                    src.Stop();
                    GameObject.Destroy(src);
                }
            }

            AudioSource audioSrc = m_ui_sound.AddComponent<AudioSource>();
            if (audioSrc != null)
            {
                audioSrc.playOnAwake = false;
                audioSrc.clip = clip;
                audioSrc.loop = isLoop;
                audioSrc.rolloffMode = AudioRolloffMode.Linear;
                audioSrc.maxDistance = GameConf.GlobalInstance.SoundMaxDis;
                audioSrc.minDistance = GameConf.GlobalInstance.SoundMinDis;
                audioSrc.volume = volume * m_fSoundVolume;
                audioSrc.Play();
            }
            return audioSrc;
        }
        return null;
    }

    public void StopUISound(AudioClip clip)
    {
        // Stops and destroys every UI source holding this exact clip; the UI child must already
        // exist.
        AudioSource[] sources = m_ui_sound.GetComponents<AudioSource>();
        foreach (AudioSource src in sources)
        {
            if (src.clip == clip)
            {
                src.Stop();
                GameObject.Destroy(src);
            }
        }
    }

    public void StopSound(AudioSource arc, bool isFadeOut, float fFadeOutTime)
    {
        if (arc != null)
        {
            // A fade tweens the volume to 0 and a coroutine destroys the source once that time has
            // passed. Without a fade, the source is destroyed after a zero-second wait.
            if (isFadeOut)
            {
                FadeSound(gameObject, arc, false, fFadeOutTime);
                StartCoroutine(FadeOutDelete(fFadeOutTime, arc));
            }
            else
            {
                StartCoroutine(FadeOutDelete(0, arc));
            }
        }
    }

    System.Collections.IEnumerator FadeOutDelete(float fTime, AudioSource arc)
    {
        yield return new WaitForSeconds(fTime);

        // The source may have been destroyed during the wait, hence the check.
        if (arc != null)
        {
            arc.Stop();
            GameObject.Destroy(arc);
        }
    }
}

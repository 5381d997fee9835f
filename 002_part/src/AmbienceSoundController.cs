/*
 * Plays the sound resource named by m_SoundResName on this GameObject once the package named by
 * m_SoundPackageName is available, either straight away in Start or later from a download
 * listener.
 */
using UnityEngine;

public class AmbienceSoundController : MonoBehaviour
{
	public string	m_SoundResName	= string.Empty;
	public string	m_SoundPackageName	= "soundpackage";
	
	
	void Awake()
	{
		
	}
	
	void Start()
	{
		if(ResManager.Instance.AssetHasDownloaded(m_SoundPackageName))
		{
			PlaySound();
		}
		else
		{
			ResManager.Instance.AddDownLoadListener(m_SoundPackageName, this.OnSoundDownloaded);
		}
	}
	
	public void OnSoundDownloaded(LoadingItem item)
	{
		// The listener fires for other loading states too, and only a finished download plays the
		// sound.
		if(item.m_state == eLoadingState.finishedDownload)
		{
			PlaySound();
		}
	}
	
	public void PlaySound()
	{
		// Unity's overloaded null check is false once the component is destroyed, so a late
		// download callback does nothing.
		if(this != null)
		{
			AudioSource audioSource = AudioManager.Instance.PlaySoundWithoutLimit(this.gameObject,m_SoundResName,true);
		}
	}
}

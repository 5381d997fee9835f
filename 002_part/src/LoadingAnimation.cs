/*
 * Plays a short staged intro on the loading screen. Start hides the loading notice, reads the
 * loading type from LoadingScene and deactivates J1_G, J2_G and F1_G (plus Shield_G for PVP
 * loads). It then starts StartLoadAnimation, which activates and plays one group every 0.2 seconds
 * in order. isFading becomes true when F1_G's animation starts, and isAnimationEnd after a final
 * 0.2 seconds, about 0.8 seconds in. Both are public fields other code can read.
 */
using UnityEngine;
using System.Collections;

internal class LoadingAnimation : MonoBehaviour {

    private eLoadingType m_eLoadingType;
    private GameObject m_J1;
    private GameObject m_J2;
    private GameObject m_F1;
    private GameObject m_Halo;

	// Use this for initialization
	void Start ()
    {
        // Both flags are reset at Start, so each run reports from a clean state.
        isAnimationEnd = false;
        isFading = false;
        
        if (LoadingNotify.Instance != null)
        {
            LoadingNotify.Instance.Show(false);
        }

        m_eLoadingType = LoadingScene.Instance.m_curLoadingType;
        m_J1 = transform.FindChild("J1_G").gameObject;
        m_J1.SetActiveRecursively(false);
        m_J2 = transform.FindChild("J2_G").gameObject;
        m_J2.SetActiveRecursively(false);
        m_F1 = transform.FindChild("F1_G").gameObject;
        m_F1.SetActiveRecursively(false);

        switch (m_eLoadingType)
        {
            case eLoadingType.ePveLoading:
                break;
            case eLoadingType.ePvpLoading:
                transform.FindChild("Shield_G").gameObject.SetActiveRecursively(false);
                break;
        }
        StartCoroutine(StartLoadAnimation());
    }
	

    /// <summary>
    /// Each step activates its group when the group exists; a group without an Animation is shown
    /// but not played, and isFading is set only when F1_G has one.
    /// </summary>
    IEnumerator StartLoadAnimation()
    {
        yield return new WaitForSeconds(0.2f);

        if (m_J1 != null)
        {
            Animation ani = (Animation)m_J1.GetComponent<Animation>();
            m_J1.SetActiveRecursively(true);
            if (ani != null)
            {
                ani.Play();
            }
        }

        yield return new WaitForSeconds(0.2f);

        if (m_J2 != null)
        {
            Animation ani = (Animation)m_J2.GetComponent<Animation>();
            m_J2.SetActiveRecursively(true);
            if (ani != null)
            {
                ani.Play();
            }
        }


        yield return new WaitForSeconds(0.2f);

        if (m_F1 != null)
        {
            Animation ani = (Animation)m_F1.GetComponent<Animation>();
            m_F1.SetActiveRecursively(true);
            if (ani != null)
            {
                ani.Play();
                isFading = true;
            }
        }


        yield return new WaitForSeconds(0.2f);

        // animation end
        isAnimationEnd = true;
    }

    public bool isAnimationEnd;
    public bool isFading;
}

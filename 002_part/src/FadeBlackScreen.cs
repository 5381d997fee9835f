/*
 * Shows a full-screen sprite with its camera and fades it in and out on a fixed schedule.
 * FadeBlack fades to opaque white in 0.3 s, back to transparent in 0.3 s, then hides itself and
 * the camera. Show(false) only fades out and, after 0.3 s, Disable hides the object.
 */
using UnityEngine;
using System.Collections;

public class FadeBlackScreen : MonoBehaviour 
{
    public GameObject m_viewCamera;

	private static FadeBlackScreen m_instance = null;
	public static FadeBlackScreen Instance {
        get {
            return m_instance;
        }
    }

    private UISprite m_sprite;

    /// <summary>
    /// Instance stays null until Start has run on an active object; Start then hides the object, so
    /// it must begin active in the scene.
    /// </summary>
    void Start()
    {
        m_instance = this;
        m_sprite = GetComponentInChildren<UISprite>();
        gameObject.SetActiveRecursively(false);
    }

    public void Show()
    {
        gameObject.SetActiveRecursively(true);
        m_viewCamera.SetActiveRecursively(true);

        // The coroutine and the Invoke below are started by name, so renaming FadeBlack or Disable
        // would silently stop them running.
        StartCoroutine("FadeBlack");
    }

    public void Show(bool isShow)
    {
        gameObject.SetActiveRecursively(true);
        if (isShow)
        {
            m_viewCamera.SetActiveRecursively(true);

            StartCoroutine("FadeBlack");
        }
        else
        {
            Color color = Color.white;
            color.a = 0.0f;
            TweenColor.Begin(m_sprite.gameObject, 0.3f, color);
            Invoke("Disable", 0.3f);
        }
    }

    void Disable()
    {
        gameObject.SetActiveRecursively(false);
        // The camera is left on when the current screen is the main UI, so the fade-out does not
        // switch off the view there.
        if (RootScript.Instance.CurrentScreen != RootScript.SCREEN_STATE.MAINUI_SCREEN)
        {
            m_viewCamera.SetActiveRecursively(false);
        }
    }

	IEnumerator FadeBlack() 
    {
        Color color = Color.white;
        TweenColor.Begin(m_sprite.gameObject, 0.3f, color);
        yield return new WaitForSeconds(0.30f);

        color.a = 0.0f;
        TweenColor.Begin(m_sprite.gameObject, 0.3f, color);
        yield return new WaitForSeconds(0.30f);

        gameObject.SetActiveRecursively(false);
        m_viewCamera.SetActiveRecursively(false);
	}
}

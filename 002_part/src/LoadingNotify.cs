/*
 * Shows a rotating loading circle and its camera, with a timeout. Awake registers the instance and
 * hides it. Update spins the circle each frame while it is active. After 10 s without a
 * Show(false), OverTime hides everything and opens the exit popup if one is set.
 */
using UnityEngine;

public class LoadingNotify : MonoBehaviour
{

    private const float OVER_TIME = 10f;
    public GameObject m_circle;
    public GameObject m_viewCamera;

    public GameObject m_popExit;

    private static LoadingNotify m_instance = null;
    public static LoadingNotify Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
        gameObject.SetActiveRecursively(false);
    }

    void Update()
    {
        // The angle is scaled by frame time, so the spin speed does not depend on the frame rate.
        m_circle.transform.RotateAroundLocal(new Vector3(0, 0, 1), -10 * Time.deltaTime);
    }

    public void Show(bool isShow)
    {
        // Each Show(true) restarts the timeout and Show(false) cancels it, so repeated shows keep a
        // single timer.
        if (isShow)
        {
            CancelInvoke("OverTime");
            Invoke("OverTime", OVER_TIME);
        }
        else
            CancelInvoke("OverTime");

        gameObject.SetActiveRecursively(isShow);
        m_viewCamera.SetActive(isShow);
    }

    /// <summary>
    /// The msg argument is ignored; the call only hides the circle.
    /// </summary>
    public void CloseLoadingCirle(string msg)
    {
        HLog.LogError("close loading cirle");
        this.Show(false);
    }

    void OverTime()
    {
        m_viewCamera.SetActive(false);
        gameObject.SetActiveRecursively(false);

        if (m_popExit != null)
        {
            m_popExit.SetActiveRecursively(true);
        }
    }
}

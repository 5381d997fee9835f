using UnityEngine;

/// <summary>
/// Full-screen loading cover shown while a page is swapped or loaded. It stays up until a screen
/// calls Show(false) once it is ready.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public GameObject m_viewCamera;

    private static LoadingScreen m_instance = null;
    public static LoadingScreen Instance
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

    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    public void Show(bool isShow)
    {
        gameObject.SetActiveRecursively(isShow);
        if (m_viewCamera != null)
        {
            m_viewCamera.SetActive(isShow);
        }
    }
}

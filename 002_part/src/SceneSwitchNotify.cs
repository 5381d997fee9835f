using UnityEngine;

/// <summary>
/// Notice shown while the game switches from one scene or screen to another; Hide takes it down.
/// </summary>
public class SceneSwitchNotify : MonoBehaviour
{
    private static SceneSwitchNotify m_instance = null;
    public static SceneSwitchNotify Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

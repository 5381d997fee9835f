/*
 * Shows a preview doll built from m_DollData and m_iSuitID. ViewDoll clears any previous preview
 * through Reset, builds a new one at the origin and, when the data asks for it, moves the main
 * camera to the stored pose.
 */
using UnityEngine;

public class DollDataController : FixedUpdateLimitBehaviour
{
    public DollData m_DollData;

    public GameObject m_ViewObject;

    public int m_iSuitID;

    public DollDataController()
    {

    }

    void Awake()
    {

    }

    void Start()
    {
    }


    public void Reset()
    {
        if (m_ViewObject != null)
        {
            // DestroyImmediate removes the old preview at once, so it never coexists with the new
            // one.
            GameObject.DestroyImmediate(m_ViewObject);
            m_ViewObject = null;
        }

    }

    public void ViewDoll()
    {
        Reset();
        HLog.Log("Hello Reset()");
        m_ViewObject = SoldierDoll.CreateSoldierDollByDollData(m_DollData, m_iSuitID);
        HLog.Log("Hello m_ViewObject: " + m_ViewObject);
        m_ViewObject.transform.position = Vector3.zero;
        if (m_DollData.m_isUsingDefaultCamera)
        {
            HLog.Log("Hello Camera.mainCamera: " + Camera.mainCamera);
            if (Camera.mainCamera != null)
            {
                Camera.mainCamera.transform.position = m_DollData.m_defaultCameraPos;
                // The stored rotation holds Euler angles in degrees, converted here to a
                // quaternion.
                Camera.mainCamera.transform.rotation = Quaternion.Euler(m_DollData.m_defaultCameraRot);
            }
            else
            {
                HLog.LogError("ViewDoll cannot find Camera.mainCamera.");
            }
        }
    }
}

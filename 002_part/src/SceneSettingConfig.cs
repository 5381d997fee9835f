using UnityEngine;

/// <summary>
/// An art level's scene settings asset: fog, the camera's clip planes, and whether the main
/// camera gets a holder at (0, m_y, m_z).
/// </summary>
public class SceneSettingConfig : ScriptableObject
{
    public bool m_hasfathercamera;
    public float m_y;
    public float m_z;
    public bool m_fog;
    public Color m_FogColor = Color.white;
    public int m_FogMode = 1;
    public float m_FogDensity;
    public float m_start;
    public float m_end;
    public float m_nearClipPlane = 0.3f;
    public float m_farClipPlane = 1000f;
}

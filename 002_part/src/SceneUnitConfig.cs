using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A piece of scene art loaded late (DelayLaunchTexGameObject): the package name of its model
/// ("scenelightmap": the light maps instead), where the model is placed, and the ids of the
/// MaterialWithTextureConfig entries whose textures it takes.
/// </summary>
[System.Serializable]
public class SceneUnitConfig
{
    [System.Serializable]
    public class UnitTransform
    {
        public Vector3 m_position = Vector3.zero;
        public Vector3 m_rotation = Vector3.zero;      //欧拉角
        public Vector3 m_scale = Vector3.one;
    }

    public string m_rootObjectName = string.Empty;
    public UnitTransform m_tran = new UnitTransform();
    public List<int> m_MaterialTextureIDList = new List<int>();
}

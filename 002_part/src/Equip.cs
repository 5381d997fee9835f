/*
 * Reapplies render queue 4000 to this transform through TotemTools every frame.
 */
using UnityEngine;

public class Equip : MonoBehaviour
{
    void Update()
    {
        TotemTools.SetMaterialRenderQueue(transform, 4000);
    }
}

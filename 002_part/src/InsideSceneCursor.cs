using UnityEngine;

/// <summary>
/// The in-scene aim marker of a single-target player skill: it sits on the soldier under the
/// finger or on the ground, and shows whether the target can be taken (green) or not (red).
/// </summary>
public class InsideSceneCursor : MonoBehaviour
{
    public bool m_isCanTarget = false;
    public SoldierController m_FixedSoldier = null;

    public static InsideSceneCursor CreateIndiseSceneCusor()
    {
        GameObject obj = new GameObject("InsideSceneCursor");
        return obj.AddComponent<InsideSceneCursor>();
    }

    public void FixToSoldier(SoldierController soldier)
    {
        m_FixedSoldier = soldier;
        if (soldier != null)
        {
            transform.position = soldier.transform.position;
        }
    }

    public void FixToTerrainPos(Vector3 pos)
    {
        m_FixedSoldier = null;
        transform.position = pos;
    }

    public void ChangeState(bool isCanTarget)
    {
        m_isCanTarget = isCanTarget;
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            r.material.color = isCanTarget ? Color.green : Color.red;
        }
    }
}

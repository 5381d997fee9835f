using UnityEngine;

/// <summary>
/// A skill show that plays on its own, not as part of an attack: at a place, on a unit, or as a
/// player skill's icon show. It steps its show on the battle clock and removes itself when the
/// show has stopped.
/// </summary>
public class IndependentJnShow : FixedUpdateLimitBehaviour
{
    public JnShow m_JnShow = null;
    public int m_iSide = -1;       //图标表现: 0 左方, 1 右方, 2 单人

    private static IndependentJnShow Create(int iShowID, GameObject host, SoldierController soldier, Vector3 position, bool isEditorView)
    {
        JnShowConfData data = GameConf.Conf2Instance.GetJinengShowById(iShowID);
        if (data == null)
        {
            HLog.LogWarning("IndependentJnShow, no show " + iShowID);
            return null;
        }
        GameObject obj = new GameObject("IndependentJnShow-" + iShowID);
        obj.transform.position = position;
        IndependentJnShow independent = obj.AddComponent<IndependentJnShow>();
        JnShow show = new JnShow();
        show.IsEditorView = isEditorView;
        show.Initialize(data);
        show.gameobject = host;
        show.soldierController = soldier;
        show.TargetPosition = position;
        if (host != null)
        {
            show.TargetObjectList.Add(host);
        }
        show.Start();
        independent.m_JnShow = show;
        return independent;
    }

    public static IndependentJnShow CreateIndependetJnShow(int iShowID, Vector3 position)
    {
        return Create(iShowID, null, null, position, false);
    }

    public static IndependentJnShow CreateEditorViewIndependetJnShow(int iShowID, Vector3 position)
    {
        return Create(iShowID, null, null, position, true);
    }

    /// <summary>
    /// Plays on the host object (its nodes take the attached effects).
    /// </summary>
    public static IndependentJnShow CreateIndependetJnShow(int iShowID, GameObject host, SoldierController soldier)
    {
        Vector3 position = (host != null) ? host.transform.position : Vector3.zero;
        return Create(iShowID, host, soldier, position, false);
    }

    /// <summary>
    /// A player skill's icon show, for the side that cast it.
    /// </summary>
    public static IndependentJnShow CreateIndependetJnShow(int iShowID, int iSide)
    {
        IndependentJnShow independent = Create(iShowID, null, null, Vector3.zero, false);
        if (independent != null)
        {
            independent.m_iSide = iSide;
            independent.m_JnShow.IsPlayerJiNeng = true;
        }
        return independent;
    }

    public override void TFixedUpdate(float delta)
    {
        if (m_JnShow == null)
        {
            return;
        }
        m_JnShow.FixedUpdate();
        if (m_JnShow.Stopped)
        {
            m_JnShow.Destroy();
            m_JnShow = null;
            Destroy(gameObject);
        }
    }

    public override void OnDestroy()
    {
        if (m_JnShow != null)
        {
            m_JnShow.Destroy();
            m_JnShow = null;
        }
        base.OnDestroy();
    }
}

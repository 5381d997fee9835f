/// <summary>
/// Animation layer of a skill show: the unit plays the animation from the layer's start, stretched
/// to the layer's length when it has an end.
/// </summary>
public class JnShowLayerAnimation : JnShowLayer
{
    public string m_AnimationName = string.Empty;
    public JnshowAnimationType m_AnimationType = JnshowAnimationType.Idle;

    public JnShowLayerAnimation(JnShow show) : base(show)
    {
        // Type code 3 marks the animation layer for the show.
        m_iType = 3;
    }

    /// <summary>
    /// Reads "动画名称:name".
    /// </summary>
    public override int Initialize(string[] str_params)
    {
        // The count includes the start and end lines the base read. Each "动画名称" line adds one, and
        // a later line overwrites an earlier name.
        int FieldCount = base.Initialize(str_params);
        foreach (string line in str_params)
        {
            string[] val = line.Split(':');
            if (val.Length > 1 && val[0].Trim() == "动画名称")
            {
                m_AnimationName = val[1].Trim();
                ++FieldCount;
            }
        }
        return FieldCount;
    }

    public override void Initialize(JnShowDataLayer layerData)
    {
        base.Initialize(layerData);
        m_AnimationType = layerData.m_AnimationType;
        m_AnimationName = layerData.m_AnimationName;
    }

    public string AnimationName
    {
        get
        {
            // An explicit name wins. Without one, the type's index into JnshowAnimationNames picks
            // the name, and an index outside that array leaves the empty name.
            if (string.IsNullOrEmpty(m_AnimationName) && (int)m_AnimationType >= 0 && (int)m_AnimationType < JnShowDataLayer.JnshowAnimationNames.Length)
            {
                return JnShowDataLayer.JnshowAnimationNames[(int)m_AnimationType];
            }
            return m_AnimationName;
        }
    }

    public override void OnEnterShow()
    {
        base.OnEnterShow();
        // A show with no unit or no animation controller plays nothing here.
        if (m_Show.soldierController == null || m_Show.soldierController.myAnimationController == null)
        {
            return;
        }
        AnimationController anim = m_Show.soldierController.myAnimationController;
        string name = AnimationName;
        // A name the controller lacks is skipped instead of played.
        if (!anim.HasAnim(name))
        {
            return;
        }
        // Only a layer whose end lies after its start passes a length: start 0.2 and end 1.0 give
        // 0.8 s. An end of 0 leaves the clip unchanged.
        if (m_fEndTime > m_fStartTime)
        {
            anim.SetAnimPlayOption(name, m_fEndTime - m_fStartTime);
        }
        anim.Play(name);
    }
}

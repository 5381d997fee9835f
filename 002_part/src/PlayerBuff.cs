/// <summary>
/// A buff on a player shown on the HUD: an in-game grow-up (微升级) or a timed scroll skill (卷轴),
/// with its start and end on the battle clock (-1: no time limit).
/// </summary>
public class PlayerBuff
{
    public PlayerBuffType m_Type = PlayerBuffType.PBT_NotValid;
    public PlayerJinengTemplate m_JinengTemplate;
    public InGameGrowUpTemplate m_WeiShengjiTemplate;
    public float m_fStartTime;
    public float m_fEndTime;

    public PlayerBuff(PlayerBuffType type, PlayerJinengTemplate jinengTemplate, InGameGrowUpTemplate weiShengjiTemplate, float fStartTime, float fEndTime)
    {
        m_Type = type;
        m_JinengTemplate = jinengTemplate;
        m_WeiShengjiTemplate = weiShengjiTemplate;
        m_fStartTime = fStartTime;
        m_fEndTime = fEndTime;
    }
}

/// <summary>
/// How a hit or killed soldier reacts (SoldierSkillTemplate.shouJiEffect / dieEffect): thrown
/// against the screen (撞屏, Conf.DieEffectTypeNames[0]) or knocked into the air (击飞).
/// </summary>
public enum JnShouJiEffectType
{
    ZhuangPingDuan = 0,     //撞屏
    jiFeiDuanEx = 1,        //击飞
}

/// <summary>
/// Kind of what a recruit gave (pNetMsgRecruitRespone.obj_type): pNet adds a soldier on 6.
/// </summary>
public enum SUMMON_RESULT
{
    SUMMON_RESULT_SOLDIER = 6,
}

/// <summary>
/// Where an error message is shown.
/// </summary>
public enum eErrorMsgShowPos
{
    eEMS_UnUsed = 0,
    eEMS_FadeInMsgSuccess,
    eEMS_FadeInMsgFailed,
    eEMS_FadeInMsgFS,
    eEMS_TanChuKuang,
    eEMS_XiTongLiaoTian,
    eEMS_GongGaoLanShang,
    eEMS_GongGaoLanXia,
    eEMS_PuTongTiaoTian,
    eEMS_XinXiLan,
    eEMS_ZouMaDeng,
}

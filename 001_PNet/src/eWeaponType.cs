using UnityEngine;

/// <summary>
/// Members are numbered from 0 in declaration order, so inserting one shifts every later value;
/// eWT_NotValid is the only negative.
/// </summary>
public enum eWeaponType : int
{
    eWT_DaDao,//大刀
    eWT_XiaoDao,//小刀
    eWT_Jian,//剑
    eWT_DunQi,//盾棋
    eWT_ShenTi,//身体
    eWT_DunPai,//盾牌
    eWT_ShiKuai,//石块
    eWT_ChangQiang,//长枪
    eWT_YaCHi,
    eWT_DanGong,//弹弓
    eWT_NotValid = -1,
    undefined = eWT_NotValid,
    WeaponType_Invalid = eWT_NotValid,
}

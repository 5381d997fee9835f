/// <summary>
/// What a PvP robot does: save its coins, or spend them on soldiers.
/// </summary>
public enum eRobotStateType
{
    eHoldMoney = 0,     //存钱
    eAttack = 1,        //进攻
}

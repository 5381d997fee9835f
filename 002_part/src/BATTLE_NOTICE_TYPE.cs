/// <summary>
/// Kind of a battle notice mail (HiccupMailInfo.attachType; pNetMsgGetMailRespone sets 1 on a type 9 mail).
/// </summary>
public enum BATTLE_NOTICE_TYPE
{
    NEXT_NEED_NET = 1,
}

/// <summary>
/// One game account of the signed-in user, as the global login reply (12002) lists them. Global:
/// StartScreen names it global::AccountInfo beside its own private AccountInfo.
/// </summary>
public struct AccountInfo
{
    public int user_id;
    public string nick_name;
}

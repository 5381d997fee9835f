/// <summary>
/// A stored login: the account id, its password and the LOGIN_FROM_TYPE it was made with.
/// </summary>
public struct UserLoginInfo
{
    public string login_id;
    public string password;
    public int type;
}

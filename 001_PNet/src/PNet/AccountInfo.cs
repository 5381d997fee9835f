namespace PNet
{
    /// <summary>
    /// One game account of the signed-in user, as the global login reply (12002) lists them.
    /// </summary>
    public struct AccountInfo
    {
        public int user_id;
        public string nick_name;
    }
}

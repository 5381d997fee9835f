namespace Dgn
{
    /// <summary>
    /// Mail message ids as the mail messages name them; the values are those of
    /// PNet.DefaultMessageIDs (ID_SC_GETMAILLIST_REQUEST, ID_SC_NEWMAIL_RESPONSE).
    /// </summary>
    public enum pNetMessageID
    {
        msg_id_get_mail_request = 10185,
        msg_id_new_mail_respone = 10188
    }
}

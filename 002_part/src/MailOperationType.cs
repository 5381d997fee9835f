/// <summary>
/// What a mail request asks the server to do with a mail (doType): pNet deletes the local copy on 0
/// and marks it read on 1.
/// </summary>
public enum MailOperationType
{
    DELETE = 0,
    READ = 1,
}

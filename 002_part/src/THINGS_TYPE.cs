/// <summary>
/// Kind of the thing a mall entry sells (item_type), as the object types of recruit and exchange
/// count them: 4 an item, 6 a soldier.
/// </summary>
public enum THINGS_TYPE
{
    ITEM = 4,
}

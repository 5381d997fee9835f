/// <summary>
/// Item kinds of a reward (item_type): pNet stores item type 3 as a piece of equipment.
/// </summary>
public enum OBJECT_ITEM
{
    EQUIP = 3,
}

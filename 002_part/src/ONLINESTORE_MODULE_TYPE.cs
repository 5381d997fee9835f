/// <summary>
/// Pages of the mall, as tag indexes: summon and equipment.
/// </summary>
public enum ONLINESTORE_MODULE_TYPE
{
    Module_Summon = 0,
    Module_Equipment = 1,
}

namespace PNet
{
    /// <summary>
    /// Result of 13096 (sell equipment).
    /// </summary>
    public enum eSellEquipmentStatus
    {
        eSellEquipment_OK = 0,
        eSellEquipment_Error_Not_Exist = 1,
        eSellEquipment_No_Perm = 2,
        eSellEquipment_Error_DB = 3
    }
}

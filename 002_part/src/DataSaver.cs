using System.Collections.Generic;
using PNet;

/// <summary>
/// Lookups over the local player's soldiers and equipment, keyed by the user's own ids.
/// </summary>
public static class DataSaver
{
    /// <summary>
    /// The computed attributes of one of the player's soldiers, or null when the id is unknown.
    /// </summary>
    public static SoldierAttribute GetSoldierAttribute(int user_soldier_id)
    {
        SoldierAttribute attribute = null;
        GameController.Instance.LocalPlayer.Soldiers.TryGetValue(user_soldier_id, out attribute);
        return attribute;
    }

    public static SoldierBaseInfo GetSoldierBaseInfo(int user_soldier_id)
    {
        return pNet.Instance.GetLocalPlayer().GetSoldierInfoById(user_soldier_id);
    }

    /// <summary>
    /// The soldier type id of a user soldier.
    /// </summary>
    public static int FromUserToSoldierID(int user_soldier_id)
    {
        return GetSoldierBaseInfo(user_soldier_id).soldier_id;
    }

    /// <summary>
    /// The first of the player's soldiers of the given type, or 0 when the player has none.
    /// </summary>
    public static int GetUserSoldierIDBySoldierID(int soldier_id)
    {
        foreach (KeyValuePair<int, SoldierBaseInfo> pair in pNet.Instance.GetLocalPlayer().GetSoldierBaseInfo())
        {
            if (pair.Value.soldier_id == soldier_id)
            {
                return pair.Value.user_soldier_id;
            }
        }
        return 0;
    }

    /// <summary>
    /// Equipment is kept by its unique id, which the player data uses as its position key.
    /// </summary>
    public static UserEquipmentInfo GetEquipInfo(int uId)
    {
        return pNet.Instance.GetLocalPlayer().GetEquipmentInfoByPos(uId);
    }
}

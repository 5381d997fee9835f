/*
 * Describes a room to callers: get/set pairs for id, name, password and host name, an untyped
 * custom-data slot, and IPNetPlayer lookups by seat or id.
 */
namespace PNet
{
    public interface IPNetRoom
    {
        int GetRoomId();
        void SetRoomId(int id);
        string GetRoomName();
        void SetRoomName(string name);
        string GetRoomPassword();
        void SetRoomPassword(string psd);
        string GetRoomHost();
        void SetRoomHost(string host);
        object GetCustomDataValue();
        void SetCustomDataValue(object dataValue);
        bool IsPrivateRoom();
        IPNetPlayer GetPlayerBySeat(int iSeat);
        IPNetPlayer GetPlayerById(int iPlayerId);
        int GetMaxPlayerCount();
        int GetPlayerCount();
        bool IsPlaying();
    };
}

/*
 * Exposes a search result: a completion flag, a count for indexed room or player access, and flags
 * saying which kind of data it carries.
 */
namespace PNet
{
    public interface IPNetSearchingResult
    {
        bool IsCompleted();
        int GetSearchingResultCount();
        IPNetRoom GetRoomByIndex(int index);
        IPNetPlayer GetPlayerByIndex(int index);
        bool IsHeroInfo();
        bool IsRoomList();
        bool IsSoldierInfo();
        bool IsBattleConf();
        bool IsSuccessRate();
        bool IsCooldownTime();
        bool IsItemInfo();
        bool IsGotTopUserInfo();
        bool IsBuffList();
    };
}

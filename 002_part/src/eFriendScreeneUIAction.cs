using PNet;

/// <summary>
/// The replies the friend screen waits for, named after what the screen does with them.
/// </summary>
public static class eFriendScreeneUIAction
{
    public const pNetActionType ON_INVITE_FRIEND_CODE = pNetActionType.PNET_ACTION_INVITE_CODE;
    public const pNetActionType ON_REQ_FOLLOW = pNetActionType.PNET_ACTION_FRIEND_RECOMMEND;
    public const pNetActionType ON_FOLLOW_RESULT = pNetActionType.PNET_ACTION_APPLY_SOCIAL_RELATION;
    public const pNetActionType ON_ADD_FRIEND = pNetActionType.PNET_ACTION_HANDLE_SOCIAL_APPLY;
    public const pNetActionType ON_DEL_FRIEND = pNetActionType.PNET_ACTION_DELETE_SOCIAL_RELATION;
    public const pNetActionType ON_GET_PLAYER_DETAILS = pNetActionType.PNET_ACTION_FRIEND_MESSAGE;
}

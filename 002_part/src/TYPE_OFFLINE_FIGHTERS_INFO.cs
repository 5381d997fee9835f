/// <summary>
/// What an offline opponent's lineup slot shows (icon_mask, as pNet fills it): 0 for an empty slot,
/// 1 for a soldier, 2 for one kept hidden.
/// </summary>
public enum TYPE_OFFLINE_FIGHTERS_INFO
{
    None = 0,
    Soldier = 1,
    Rein = 2,
}

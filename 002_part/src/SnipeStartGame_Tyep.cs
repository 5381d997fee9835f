/// <summary>
/// Why a snipe starts (the snipeType of SendSnipeStartGameRequest): the rank list sends 0, and the
/// settlement screen reads 1 as revenge.
/// </summary>
public enum SnipeStartGame_Tyep
{
    Revenge = 1,
}

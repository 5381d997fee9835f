/// <summary>
/// Per-AI-player data slot of AIPlayerController (holds nothing yet).
/// </summary>
public class AIData
{
}

/// <summary>
/// Game phases: BuildPhase at 0, then WaveInProgress at 1.
/// </summary>
public enum GameState
{
    BuildPhase = 0,
    WaveInProgress
}

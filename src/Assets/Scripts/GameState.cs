/// <summary>
/// Three states of play: in progress, won or lost.
/// </summary>
public enum GameState
{
    Play,
    Win,
    Lose
}

/// <summary>
/// The two horizontal directions of player movement: Left and Right.
/// </summary>
public enum MoveState
{
    Left,
    Right
}

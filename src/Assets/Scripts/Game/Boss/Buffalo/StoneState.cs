/// <summary>
/// The three states of a thrown boss stone: Up, Throw, Grounded.
/// </summary>
public enum StoneState
{
    Up,
    Throw,
    Grounded
}

/// <summary>
/// The Buffalo boss's states, with its dash split into StartDash and Dashing.
/// </summary>
public enum BuffaloState
{
    Idle,
    Move,
    Attack,
    Death,
    StartDash,
    Dashing,
    Throwing
}

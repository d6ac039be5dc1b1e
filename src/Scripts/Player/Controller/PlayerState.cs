/// <summary>
/// States of the player, from Entrance through attacks and hits to Death.
/// </summary>
public enum PlayerState
{
    Entrance,
    Idle,
    Move,
    Attack,
    Dash,
    Skill,
    Behit,
    KnockDown,
    KnockUp,
    Death,
    Binding
}

/// <summary>
/// The states an enemy can be in, from Borning to Death.
/// </summary>
public enum EnemyState
{
    Idle,
    Move,
    MoveBack,
    Attack,
    Behit,
    KnockDown,
    KnockUp,
    Death,
    Borning,
    Throwing,
    Jumping
}

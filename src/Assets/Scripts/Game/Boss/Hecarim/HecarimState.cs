/// <summary>
/// States of the Hecarim boss, including its second skill's start and end.
/// </summary>
public enum HecarimState
{
    Idle,
    Move,
    Attack,
    Death,
    Borning,
    StartSkill2,
    EndSkill2,
    Tired,
    Stun
}

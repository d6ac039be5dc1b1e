/// <summary>
/// Rage states in the Hecarim boss folder: None, Skill and Born.
/// </summary>
public enum RageState
{
    None,
    Skill,
    Born
}

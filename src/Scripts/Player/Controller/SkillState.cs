/// <summary>
/// Names the player's three skills: Skill1, Skill2 and Skill3.
/// </summary>
public enum SkillState
{
    Skill1,
    Skill2,
    Skill3
}

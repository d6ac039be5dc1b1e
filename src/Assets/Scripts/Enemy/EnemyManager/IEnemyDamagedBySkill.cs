/// <summary>
/// An enemy that receives a PlayerDamage from a skill, with an isSkill2 flag.
/// </summary>
public interface IEnemyDamagedBySkill
{
    void DamagedBySkill(PlayerDamage damage, bool isSkill2);
}

/// <summary>
/// An enemy that receives a PlayerDamage from the player's attack.
/// </summary>
public interface IEnemyDamagedByAttack
{
    void DamagedByAttack(PlayerDamage damage);
}

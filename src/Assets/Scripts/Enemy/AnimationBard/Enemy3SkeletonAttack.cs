/// <summary>
/// Hitbox for the skeleton that counts its attacks. Damage is fixed at Start as data damage times
/// Entity scaleDamage, and it is doubled when the controller's curAttack is 4 or more.
/// </summary>
public class Enemy3SkeletonAttack : EnemySkeletonAttack
{
    private Enemy3SkeletonController control;

    private void Start()
    {
        control = transform.parent.GetComponent<Enemy3SkeletonController>();
        damage = control.data.damage * transform.parent.GetComponent<Entity>().scaleDamage;
    }

    protected override void AttackPlayer(PlayerManager player)
    {
        // curAttack cycles 1, 2, 3, 4, so every fourth swing, the Attack2 one, deals double
        // damage.
        if(control.curAttack < 4)
        {
            player.DamagedByAttack(damage);
        }
        else
        {
            player.DamagedByAttack(2*damage);
        }
    }
}

/*
 * Computes damage once in Start as the parent's data.damage times the parent Entity's scaleDamage,
 * so later scale changes are not picked up. Damage is applied via DamagedByAttack.
 */
using UnityEngine;

public class SpiderMAttack : EnemySkeletonAttack
{
    void Start()
    {
        EnemySkeletonController controller = transform.parent.GetComponent<EnemySkeletonController>();
        damage = controller.data.damage * transform.parent.GetComponent<Entity>().scaleDamage;
    }

    protected override void AttackPlayer(PlayerManager player)
    {
       
        player.DamagedByAttack(damage);
    }
}

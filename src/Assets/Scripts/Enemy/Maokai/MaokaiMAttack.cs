/*
 * Hitbox that deals, on each player hit, a damage fixed once at Start as data damage times Entity
 * scaleDamage.
 */
using UnityEngine;

public class MaokaiMAttack : EnemySkeletonAttack
{
    private void Start()
    {
        var parentController = transform.parent.GetComponent<MaokaiMController>();
        damage = parentController.data.damage * transform.parent.GetComponent<Entity>().scaleDamage;
    }

    protected override void AttackPlayer(PlayerManager player)
    {
        player.DamagedByAttack(damage);
    }
}

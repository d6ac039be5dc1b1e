/*
 * Explosion hitbox. Damage is recomputed in OnEnable from the parent's data and scaleDamage, so
 * each reuse picks up the current scaling.
 */
using UnityEngine;

public class MaokaiCExplosive : EnemySkeletonAttack
{
    private void OnEnable()
    {
        var parentController = transform.parent.GetComponent<MaokaiCController>();
        damage = parentController.data.damage * transform.parent.GetComponent<Entity>().scaleDamage;
    }

    protected override void AttackPlayer(PlayerManager player)
    {
        player.DamagedByAttack(damage);
    }
}

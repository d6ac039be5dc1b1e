/*
 * Recomputes damage on every enable as the parent controller's data.damage times the parent
 * Entity's scaleDamage. AttackPlayer applies it through DamagedByAttack.
 */
using UnityEngine;

public class SpiderCAttack : EnemySkeletonAttack
{
   void OnEnable()
   {
       EnemySkeletonController controller = transform.parent.GetComponent<EnemySkeletonController>();
       damage = controller.data.damage * transform.parent.GetComponent<Entity>().scaleDamage;
   }

   protected override void AttackPlayer(PlayerManager player)
   {
       player.DamagedByAttack(damage);
   }
}

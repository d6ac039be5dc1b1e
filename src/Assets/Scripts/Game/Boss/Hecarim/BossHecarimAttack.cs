/*
 * Hitbox for the Hecarim boss's normal attack: on each enable it recomputes damage as the parent's
 * dmgBase times its Entity scaleDamage, then hits any Player-tagged collider that enters.
 */
using UnityEngine;

public class BossHecarimAttack : MonoBehaviour
{
    //VARIABLES
    [SerializeField] private float damage;

    //METHODS
    private void OnEnable()
    {
        BossHecarimController boss = transform.parent.GetComponent<BossHecarimController>();
        damage = boss.data.dmgBase * transform.parent.GetComponent<Entity>().scaleDamage;
    }

    private void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Player")
        {
            PlayerManager player = col.GetComponent<PlayerManager>();
            player.DamagedByAttackBoss(damage);
        }
    }
}

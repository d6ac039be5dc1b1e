/*
 * A skill-2 trigger hitbox: it caches PlayerManager in Start, then gives skill-2 damage, with the
 * flag true, to colliders tagged Enemy.
 */
using UnityEngine;

public class PlayerSkill2 : MonoBehaviour
{
    private PlayerManager manager;

    private void Start()
    {
        manager = PlayerManager.instance;
    }
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            var enemy = col.gameObject.GetComponent<IEnemyDamagedBySkill>();
            enemy.DamagedBySkill(manager.CaculateDamageSKill(2), true);
        }
    }
}

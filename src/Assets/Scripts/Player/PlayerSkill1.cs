/*
 * A skill-1 trigger hitbox: any collider tagged Enemy takes skill-1 damage computed by
 * PlayerManager, with the flag false.
 */
using UnityEngine;

public class PlayerSkill1 : MonoBehaviour
{
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            var enemy = col.gameObject.GetComponent<IEnemyDamagedBySkill>();
            enemy.DamagedBySkill(PlayerManager.instance.CaculateDamageSKill(1), false);
        }
    }
}

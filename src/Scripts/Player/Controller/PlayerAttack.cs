/*
 * Forwards melee hits: when this trigger touches an object tagged Enemy, it gets damage from
 * PlayerManager and passes it to that object's IEnemyDamagedByAttack component.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour {
    private PlayerManager manager;
    private void Start() {
        manager = PlayerManager.instance;
    }
    void OnTriggerEnter(Collider col) {
        if (col.gameObject.tag == "Enemy") {
            IEnemyDamagedByAttack enemy = col.gameObject.GetComponent<IEnemyDamagedByAttack>();
            enemy.DamagedByAttack(manager.CaculateDamageAttack()); 
        }
    }
}

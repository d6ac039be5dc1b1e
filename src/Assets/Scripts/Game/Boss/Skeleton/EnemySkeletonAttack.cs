/*
 * Base class for skeleton attack hitboxes: when a Player-tagged collider enters the trigger, the
 * subclass's AttackPlayer decides what happens, with the serialized damage available to it.
 */
using UnityEngine;

public abstract class EnemySkeletonAttack : MonoBehaviour
{
    //DATA
    [SerializeField] protected float damage;
    
    //GETTER
    protected abstract void AttackPlayer(PlayerManager player);

    //METHODS
    private void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Player")
        {
            PlayerManager player = col.GetComponent<PlayerManager>();
            AttackPlayer(player);
        }
    }

}

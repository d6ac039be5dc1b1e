/*
 * Applies the Buffalo boss's skill damage to any Player-tagged collider entering this trigger; the
 * value is the parent's data.dmgSkill times its Entity scaleDamage, computed once in Start.
 */
using UnityEngine;

public class BossBuffaloSkill : MonoBehaviour
{
    //COMPONENTS
    [SerializeField] private Transform parent;
    
    //DATA
    private float dmgSkill;

    //METHODS
    private void Start()
    {
        dmgSkill = parent.GetComponent<BossBuffaloController>().data.dmgSkill * parent.GetComponent<Entity>().scaleDamage;
    }

    private void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Player")
        {
            PlayerManager player = col.GetComponent<PlayerManager>();
            player.DamagedBySkillBoss(dmgSkill);
        }
    }
}

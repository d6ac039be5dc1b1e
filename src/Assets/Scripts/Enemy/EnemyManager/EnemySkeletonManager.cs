/*
 * Holds health for enemies driven by an EnemySkeletonController and turns player damage into
 * controller reactions. OnEnable resets health and armor from the controller's data, scaled by
 * Entity, so the controller must already have been found in Awake. A hit either kills at once,
 * when damage is -1, or lowers health by damage minus an armor percentage, flashes and reports
 * life steal, then calls Death or the controller's hit reaction.
 */
using UnityEngine;

public abstract class EnemySkeletonManager : MonoBehaviour, IEnemyDamagedByAttack, IEnemyDamagedBySkill
{
    EnemySkeletonController controller;
    public float health;
    float armor;

    private void Awake()
    {
        controller = GetComponent<EnemySkeletonController>();
    }

    private void OnEnable()
    {
        Entity entity = GetComponent<Entity>();
        health = controller.data.health * entity.scaleHP;
        armor = controller.data.armor * entity.scaleArmor;
    }

    public void DamagedByAttack(PlayerDamage damage)
    {
        // Normal attacks skip an enemy in KnockUp or Death; skills below skip only Death.
        if (!controller.enemyState.In(EnemyState.KnockUp, EnemyState.Death))
        {
            if(damage.damage == -1f)
            {
                controller.Death();
                UIGamePlayManager.instance.FloatingPopPlayerBlock(transform.position, "ONE HIT!");
                return;
            }

            // Armor is a percentage cut: 50 damage at armor 20 gives 40, and armor 100 gives 0.
            float playerDamage = damage.damage - ((damage.damage * armor) / 100);
            health -= playerDamage;
            controller.ChangeColor();
            // The last argument is true for attacks and false for skills.
            PlayerManager.instance.LifeSteal(playerDamage, transform.position, damage.isCrit, true);
            if (health <= 0)
            {
                controller.Death();
            }
            else
            {
                controller.DamagedByAttack();
            }
        }
    }

    public void DamagedBySkill(PlayerDamage damage, bool isSkill2)
    {
        if (!controller.enemyState.In(EnemyState.Death))
        {
            if (damage.damage == -1f)
            {
                controller.Death();
                UIGamePlayManager.instance.FloatingPopPlayerBlock(transform.position, "ONE HIT!");
                return;
            }
            float playerDamage = damage.damage - ((damage.damage * armor) / 100);
            health -= playerDamage;
            controller.ChangeColor();
            PlayerManager.instance.LifeSteal(playerDamage, transform.position, damage.isCrit, false);
            if (health <= 0)
            {
                controller.Death();
            }
            else
            {
                controller.DamagedBySkill(isSkill2);
            }
        }
    }
}

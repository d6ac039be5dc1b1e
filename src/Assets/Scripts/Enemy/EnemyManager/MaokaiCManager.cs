/*
 * Tracks health for the thrown exploding enemy, set on each enable from data health and armor
 * scaled by Entity. Each hit lowers health by damage minus an armor percentage, flashes and
 * reports life steal. There is no knockback, and zero health or a damage of -1 calls
 * SetStateExplosion.
 */
using UnityEngine;

public class MaokaiCManager : MonoBehaviour, IEnemyDamagedByAttack, IEnemyDamagedBySkill
{
    MaokaiCController controller;
    public float health;
    float armor;

    private void Awake()
    {
        controller = GetComponent<MaokaiCController>();
    }

    private void OnEnable()
    {
        Entity entity = GetComponent<Entity>();
        health = controller.data.health * entity.scaleHP;
        armor = controller.data.armor * entity.scaleArmor;
    }

    public void  DamagedByAttack(PlayerDamage damage)
    {
        // Only Death blocks damage, so hits land even in mid-jump.
        if (!controller.enemyState.In(EnemyState.Death))
        {
            if (damage.damage == -1f)
            {
                controller.SetStateExplosion();
                // A damage of -1 explodes the enemy at once and shows its remaining health as the
                // damage number.
                UIGamePlayManager.instance.FloatingPopEnemy(transform.position, "-" + health.ToString());
                return;
            }
            // Armor is a percentage: damage 50 with armor 20 gives 50 - 10 = 40.
            float playerDamage = damage.damage - ((damage.damage * armor) / 100);
            health -= playerDamage;
            controller.ChangeColor();
            PlayerManager.instance.LifeSteal(playerDamage, transform.position, damage.isCrit, true);
            if (health <= 0)
            {
                controller.SetStateExplosion();
            }
        }
    }

    public void DamagedBySkill(PlayerDamage damage, bool isSkill2)
    {
        if (!controller.enemyState.In(EnemyState.Death))
        {
            if (damage.damage == -1f)
            {
                controller.SetStateExplosion();
                return;
            }
            float playerDamage = damage.damage - ((damage.damage * armor) / 100);
            health -= playerDamage;
            controller.ChangeColor();
            PlayerManager.instance.LifeSteal(playerDamage, transform.position, damage.isCrit, false);
            if (health <= 0)
            {
                controller.SetStateExplosion();
            }
        }
    }
}

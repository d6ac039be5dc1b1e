/*
 * Health handling for the shield skeleton. It works like EnemySkeletonManager, but attacks and
 * skills share one block counter. OnEnable resets health, armor and curDefend to 3. While blocks
 * remain, a hit deals only 10% of its damage, with armor ignored, and plays Defend instead of a
 * hit reaction. After that, the normal armor formula and reactions apply.
 */
using UnityEngine;

public class Enemy4SkeletonManager : MonoBehaviour, IEnemyDamagedByAttack, IEnemyDamagedBySkill
{
    Enemy4SkeletonController controller;
    public float health;
    float armor;
    int curDefend = 3;

    private void Awake()
    {
        controller = GetComponent<Enemy4SkeletonController>();
    }

    private void OnEnable()
    {
        health = controller.data.health * GetComponent<Entity>().scaleHP;
        armor = controller.data.armor * GetComponent<Entity>().scaleArmor;
        curDefend = 3;
    }

    public void DamagedByAttack(PlayerDamage damage)
    {
        // Attacks skip KnockUp and Death; skills below skip only Death.
        if (!controller.enemyState.In(EnemyState.KnockUp, EnemyState.Death))
        {
            if (damage.damage == -1f)
            {
                controller.Death();
                UIGamePlayManager.instance.FloatingPopPlayerBlock(transform.position, "ONE HIT!");
                return;
            }

            // The decrement comes first: starting from 3, the first three hits see 2, 1 and 0 and
            // are blocked, and the fourth sees -1.
            curDefend--;
            float playerDamage;
            if (curDefend >= 0)
            {
                // For example, 50 damage becomes 5.
                playerDamage = damage.damage * 0.1f;
            }
            else
            {
                playerDamage = damage.damage - ((damage.damage * armor) / 100);
            }
            health -= playerDamage;
            controller.ChangeColor();
            PlayerManager.instance.LifeSteal(playerDamage, transform.position, damage.isCrit, true);
            if (health <= 0)
            {
                controller.Death();
            }
            else if (curDefend >= 0)
            {
                // A blocked hit plays Defend instead of Behit or KnockDown.
                controller.SetStateDefend();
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

            // Skills draw on the same counter, so attacks and skills together still allow only
            // three blocks.
            curDefend--;
            float playerDamage;
            if (curDefend >= 0)
            {
                playerDamage = damage.damage * 0.1f;
            }
            else
            {
                playerDamage = damage.damage - ((damage.damage * armor) / 100);
            }
            health -= playerDamage;
            controller.ChangeColor();
            PlayerManager.instance.LifeSteal(playerDamage, transform.position, damage.isCrit, false);
            if (health <= 0)
            {
                controller.Death();
            }
            else if (curDefend >= 0)
            {
                controller.SetStateDefend();
            }
            else
            {
                controller.DamagedBySkill(isSkill2);
            }
        }
    }
}

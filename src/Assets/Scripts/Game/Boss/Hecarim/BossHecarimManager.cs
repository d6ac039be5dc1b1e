/*
 * Tracks the Hecarim boss's health and armor, rebuilt on each enable from controller data and
 * Entity scales. Attack and skill hits share one path: armor reduction, a health bar update, life
 * steal, a hit flash through the controller, a rage check and Death at zero health.
 */
using UnityEngine;

public class BossHecarimManager : MonoBehaviour, IEnemyDamagedByAttack, IEnemyDamagedBySkill
{
    //COMPONENTS
    private BossHecarimController controller;
    [SerializeField] private GameObject rageEffect;
    private float maxHealth;
    public float curHealth;
    public bool haveRage;
    public float armor;

    //METHODS
    private void Awake()
    {
        controller = GetComponent<BossHecarimController>();
    }

    private void OnEnable()
    {
        Entity info = GetComponent<Entity>(); 
        maxHealth = controller.data.health * info.scaleHP;
        curHealth = maxHealth;
        armor = controller.data.armor * info.scaleArmor;
    }

    public void DamagedByAttack(PlayerDamage damage)
    {
        // Only the StartSkill2 phase blocks damage here.
        if(controller.bossState.In(HecarimState.StartSkill2) == false)
        {
            // For example, 100 damage against 25 armor leaves 75.
            float dmgReal = damage.damage - ((damage.damage * armor) / 100);
            curHealth -= dmgReal;
            UpdateHealthBar();
            PlayerManager.instance.LifeSteal(dmgReal, transform.position, damage.isCrit, true);
            PoolManager.instance.ReuseHitSlash(transform.position);

            controller.ChangeColor();
            CheckRage();

            if (curHealth <= 0)
            {
                controller.Death();
            }
        }
    }
    public void DamagedBySkill(PlayerDamage damage, bool isSkill2)
    {
        if (controller.bossState.In(HecarimState.StartSkill2) == false)
        {
            float dmgReal = damage.damage - ((damage.damage * armor) / 100);
            curHealth -= dmgReal;
            UpdateHealthBar();
            
            PlayerManager.instance.LifeSteal(dmgReal, transform.position, damage.isCrit, false);

            PoolManager.instance.ReuseHitSlash(transform.position);

            controller.ChangeColor();
            CheckRage();

            if (curHealth <= 0)
            {
                controller.Death();
            }
        }
    }

    private void CheckRage()
    {
        // SetStateRage only sets isRage, which makes the next CheckCanBorn choose between the rage
        // burst and a rage spawn; this check repeats on every hit below half health.
        if(haveRage && curHealth <= maxHealth / 2)
        {
            controller.SetStateRage();
            rageEffect.SetActive(true);
        }
    }    

    private void UpdateHealthBar()
    {
        // The bar gets a fraction: 750 of 1000 health shows 0.75.
        UIGamePlayManager.instance.UpdateBossHealth(curHealth / maxHealth);
    }
}

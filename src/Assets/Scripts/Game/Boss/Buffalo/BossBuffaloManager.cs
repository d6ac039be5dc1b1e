/*
 * Keeps the Buffalo boss's health and armor, rebuilt on each enable from the controller's data
 * times the Entity scale factors. Attacks and skills take the same path: armor reduction, a health
 * bar update, life steal, a hit flash, a rage check, and the controller's Death once health
 * reaches zero.
 */
using UnityEngine;

public class BossBuffaloManager : MonoBehaviour, IEnemyDamagedByAttack, IEnemyDamagedBySkill
{
    //COMPONENTS
    private BossBuffaloController controller;
    [SerializeField] private GameObject rageEffect;
    private float maxHealth;
    public float curHealth;
    public bool haveRage;
    private float armor;

    //METHODS
    private void Awake()
    {
        controller = GetComponent<BossBuffaloController>();
    }

    private void OnEnable()
    {
        Entity info = GetComponent<Entity>(); 
        // The controller is cached in Awake, which runs before OnEnable, so it is ready here; an
        // Entity must be on the same object.
        maxHealth = controller.data.health * info.scaleHP;
        curHealth = maxHealth;
        armor = controller.data.armor * info.scaleArmor;
    }

    public void DamagedByAttack(PlayerDamage damage)
    {
        // While the boss is dead, dashing or starting a dash, a hit is dropped entirely, with no
        // damage, life steal or flash.
        if(controller.bossState.In(BuffaloState.Death, BuffaloState.Dashing, BuffaloState.StartDash) == false)
        {
            // Armor is a percentage: 50 damage against 20 armor gives 50 - 50*20/100 = 40.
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
        if (controller.bossState.In(BuffaloState.Death, BuffaloState.Dashing, BuffaloState.StartDash) == false)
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
        // This fires on every hit at or below half health, not only the first, so the rage call
        // and the effect activation repeat.
        if(haveRage && curHealth <= maxHealth / 2)
        {
            controller.SetStateRage();
            rageEffect.SetActive(true);
        }
    }    

    private void UpdateHealthBar()
    {
        UIGamePlayManager.instance.UpdateBossHealth(curHealth / maxHealth);
    }
}

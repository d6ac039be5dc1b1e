/*
 * Collects the player's combat numbers from the four equipped items, the passive skills and the
 * base values in playerData, and stores them in public fields for other scripts to read.
 * UpdatePlayerStats does all the work; it runs in Start and can be called again after equipment
 * changes. Each item's options array is read by index, and the same index means a different stat
 * on each item type. For example, option 0 is total damage on a sword but armour per level on
 * armour.
 */
using UnityEngine;

public class PlayerStats : MonoBehaviour
{
    public static PlayerStats instance;

    public static PlayerData playerData;

    public float damage;

    public float perDecDmgRecived;

    public float perIncSkillDmg;

    public float incDmgLevel;

    public float perLifeSteal;

    public float perOneHitKill;

    public float perTotalDmg;

    public float perDecCoolDown;

    public float perCritDmg;

    public float perRateCrit;

    public float armor;

    public float incArmorLevel;

    public float incArmorPercent;

    public float health;

    public float incHPHealth;

    public float incHPHealthLevel;

    public float perDefenseSuccessRate;

    public float perAutoRecoverHealth;

    public float perIncGoldKillEnemy;

    public float perExpGain;

    public float perTotalCoinReward;

    public float timeCoolDownDash;
    
    public float timeCoolDownSkill1;
    
    public float timeCoolDownSkill2;
    
    public float timeCoolDownSkill3;
    
    
    private void Awake() {
        // Only the first instance is stored in the static field. Later instances still compute
        // their own values but cannot be reached through instance.
        if(instance == null)
        {
            instance = this;
        }
    }

    private void Start() {
        UpdatePlayerStats();
    }

    public void UpdatePlayerStats() {
        var sword = ItemsManager.instance.curSword;
        var armor = ItemsManager.instance.curArmor;
        var ring = ItemsManager.instance.curRing;
        var pendant = ItemsManager.instance.curPendant;

        perTotalDmg = sword.options[0].value;
        // Crit rate adds up the sword option, the first passive and the ring's own perRateCrit
        // field.
        perRateCrit = sword.options[1].value + PlayerProfile.listPassives.listPassives[0].perRate + ring.perRateCrit;
        perCritDmg = sword.options[2].value;
        perExpGain = sword.options[3].value + armor.options[3].value + ring.options[3].value + pendant.options[3].value;
        perTotalCoinReward = sword.options[4].value + armor.options[4].value + ring.options[4].value + pendant.options[4].value;
        perLifeSteal = sword.options[5].value;
        perOneHitKill = sword.options[6].value;

        incArmorLevel = armor.options[0].value;
        incArmorPercent = armor.options[1].value;
        incHPHealth = armor.options[2].value;
        perDefenseSuccessRate = armor.options[5].value + PlayerProfile.listPassives.listPassives[1].perRate;
        perDecDmgRecived = armor.options[6].value;

        perIncSkillDmg = ring.options[0].value;
        incDmgLevel = ring.options[5].value;
        perDecCoolDown = ring.options[2].value + pendant.options[2].value;
        
        incHPHealthLevel = pendant.options[0].value;
        perAutoRecoverHealth = pendant.options[5].value;
        perIncGoldKillEnemy = pendant.options[6].value + ring.options[6].value;


        // Base value plus a per-level bonus, scaled by a percentage. With base 10, sword 5,
        // incDmgLevel 1 and level 5, the sum is 20, and perTotalDmg 50 gives 20 × 150 / 100 = 30.
        damage = (playerData.damage + sword.damage + incDmgLevel * playerData.level) * (100f + perTotalDmg) / 100f;
        
        this.armor = (playerData.armor + armor.armor + incArmorLevel * playerData.level) * (100f + incArmorPercent) / 100f;
        
        // The health percentage comes from the pendant's perIncHealth field, not from an options
        // entry.
        health = (playerData.health + incHPHealth + incHPHealthLevel*playerData.level) * (100f + pendant.perIncHealth) / 100f;
        
        // Cooldown reduction is a percentage taken off 100: a 10 s base with perDecCoolDown 20
        // becomes 8 s. listSkills index 0 is the dash and indexes 1–3 are the three skills.
        timeCoolDownDash = PlayerProfile.listSkills.listSkills[0].timeCoolDown * (100f - perDecCoolDown) / 100f;
        timeCoolDownSkill1 = PlayerProfile.listSkills.listSkills[1].timeCoolDown * (100f - perDecCoolDown) / 100f;
        timeCoolDownSkill2 = PlayerProfile.listSkills.listSkills[2].timeCoolDown * (100f - perDecCoolDown) / 100f;
        timeCoolDownSkill3 = PlayerProfile.listSkills.listSkills[3].timeCoolDown * (100f - perDecCoolDown) / 100f;
    }
}

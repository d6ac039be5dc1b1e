/*
 * Holds the player's health, damage and armor and turns hits in both directions into numbers. Each
 * incoming-damage method ignores hits in protected controller states, rolls a block, subtracts
 * health and then picks the controller's reaction or calls Death. Outgoing damage comes from
 * CaculateDamageAttack and CaculateDamageSKill, using the controller's combo and skill steps, and
 * LifeSteal heals and shows popups for a dealt hit. It also regenerates health once a second and
 * turns experience into levels through PlayerProfile.
 */
using System.Collections;
using UnityEngine;

public class PlayerManager : MonoBehaviour {

    public static PlayerManager instance;
    public Player data;
    public PlayerData playerData;
    PlayerController control;
    UIPlayerController uiControl;
    UIGamePlayManager uiManager;
    public float curHealth;
    /// <summary>
    /// Maximum health copied from PlayerStats in Start; healing caps curHealth at it.
    /// </summary>
    float health;
    public float damage;
    public float armor;
    /// <summary>
    /// Counts normal hits landing within data.timeResetKnockDown of each other; the fourth becomes
    /// a knockdown.
    /// </summary>
    int countBehit;    
    float timePending;
    /// <summary>
    /// Set the first time health drops to 40% or below, so the damage bonus applies at most once.
    /// </summary>
    bool isPassive3;
    public bool isLevelUp;

    private void Awake () {
        // Only the first instance to wake is kept.
        if (instance == null) {
            instance = this;
        }
    }

    void Start () {        
        CaculateParam();
    }

    /// <summary>
    /// Runs in Start, after Awake calls; regeneration starts only when PlayerStats gives a positive
    /// rate.
    /// </summary>
    void CaculateParam () {
        control = PlayerController.instance;
        uiControl = UIPlayerController.instance;
        uiManager = UIGamePlayManager.instance;
        playerData = PlayerStats.playerData;        
        health = PlayerStats.instance.health;
        curHealth = health;
        damage = PlayerStats.instance.damage;
        armor = PlayerStats.instance.armor;
        if (PlayerStats.instance.perAutoRecoverHealth > 0) {
            StartCoroutine(RecoverHP());
        }             
    } 

    IEnumerator RecoverHP () {
        // Loops once a second for the object's lifetime, healing only while alive and below
        // maximum. Example: health 100, curHealth 98 and rate 5 give 103, capped to 100.
        while (true) {
            if (control.playerState != PlayerState.Death && 
            curHealth < health) {
                curHealth += PlayerStats.instance.perAutoRecoverHealth;
                if (curHealth > health) {
                    curHealth = health;
                }
                uiControl.UpdateHealthBar(curHealth / health);
                uiManager.FloatingPopHealth(control.position, "+" + PlayerStats.instance.perAutoRecoverHealth);
            }
            yield return new WaitForSeconds(1);
        }
    }

    public void DamagedByAttack (float damage) {
        // Hits are ignored while dashing, knocked, dead or in a skill; a block returns 0 and skips
        // the rest.
        if (!control.playerState.In(PlayerState.Dash, PlayerState.KnockUp, 
        PlayerState.KnockDown, PlayerState.Death, PlayerState.Skill)) {
            float dmg = CaculateDamageRecived(damage);
            if (dmg > 0) {
                UpdateHealth(dmg);
                if (curHealth <= 0) {
                    control.Death();
                } else {
                    // Example: with timeResetKnockDown 2, four hits less than 2 s apart count 1,
                    // 2, 3 as Behit and the fourth as a knockdown, then the count restarts; a gap
                    // over 2 s restarts the count at 1.
                    if (countBehit > 3 || ((Time.time - timePending) > data.timeResetKnockDown)) {
                        countBehit = 0;
                    }
                    countBehit += 1;
                    if (countBehit < 4) {
                        control.DamagedByAttack();
                    } else {
                        control.DamagedBySkill();
                        countBehit = 0;
                    }
                    // The next hit compares against this time to decide whether the count
                    // restarts.
                    timePending = Time.time;
                }
            }                   
        }
    }

    public void DamagedBySkill (float damage) {
        if (!control.playerState.In(PlayerState.Dash, PlayerState.KnockUp, 
        PlayerState.KnockDown, PlayerState.Death, PlayerState.Skill)) {
            float dmg = CaculateDamageRecived(damage);
            if (dmg > 0) {
                UpdateHealth(dmg);
                if (curHealth <= 0) {
                    control.Death();
                } else {
                    control.DamagedBySkill();
                }
            }           
        }
        
    }

    public void DamagedBySilk (float damage, float timeBinding) {
        if (!control.playerState.In(PlayerState.Dash, PlayerState.KnockUp, 
        PlayerState.KnockDown, PlayerState.Death, PlayerState.Skill)) {
            float dmg = CaculateDamageRecived(damage);
            if (dmg > 0) {
                UpdateHealth(dmg);
                if (curHealth <= 0) {
                    control.Death();
                } else {
                    control.DamagedBySilk(timeBinding);
                }
            }
        }        
    }

    public void DamagedByDashBoss (float damage) {
        if (!control.playerState.In(PlayerState.Dash, PlayerState.KnockUp, 
        PlayerState.KnockDown, PlayerState.Death, PlayerState.Skill)) {
            float dmg = CaculateDamageRecived(damage);
            if (dmg > 0) {
                UpdateHealth(dmg);
                if (curHealth <= 0) {
                    control.Death();
                } else if (control.playerState == PlayerState.Attack) {
                    control.SetStateBehit();
                } else {
                    control.SetStateKnockDown();
                }
            }
        }
    }

    public void DamagedByAttackBoss (float damage) {
        if (!control.playerState.In(PlayerState.Dash, PlayerState.KnockUp, 
        PlayerState.KnockDown, PlayerState.Death, PlayerState.Skill)) {
            float dmg = CaculateDamageRecived(damage);
            if (dmg > 0) {
                UpdateHealth(dmg);
                if (curHealth <= 0) {
                    control.Death();
                } else {
                    control.SetStateBehit();
                }
            }
        }
    }

    public void DamagedBySkillBoss (float damage) {
        if (!control.playerState.In(PlayerState.Dash, PlayerState.KnockUp, 
        PlayerState.KnockDown, PlayerState.Death, PlayerState.Skill)) {
            float dmg = CaculateDamageRecived(damage);
            if (dmg > 0) {
                UpdateHealth(dmg);
                if (curHealth <= 0) {
                    control.Death();
                } else {
                    control.SetStateKnockDown();
                }
            }
        }        
    }

    void UpdateHealth (float dmgRecived) {
        curHealth -= dmgRecived;        
        if (!isPassive3) {
            // Example: health 200 and curHealth 80 give 40, which triggers the bonus; with damage
            // 100 and perRate 20, damage becomes 120.
            float per = (curHealth / health) * 100;
            if (per <= 40) {
                isPassive3 = true;
                damage += (damage * PlayerProfile.listPassives.listPassives[2].perRate / 100);
            }
        }
        uiControl.UpdateHealthBar(curHealth / health);
    }
    float CaculateDamageRecived (float dmg) {
        float dmgRecived;
        // With int arguments Random.Range excludes the upper bound, so rate is a whole number from
        // 1 to 99 and a defense rate of 99 or more always blocks.
        float rate = Random.Range(1, 100);
        if (rate <= PlayerStats.instance.perDefenseSuccessRate) {
            dmgRecived = 0;
            uiManager.FloatingPopPlayerBlock(control.position, "BLOCK!");
        } else {            
            // Percent reduction is applied before flat armor, and an unblocked hit always costs at
            // least 1. Example: 50 damage, 20% reduction and armor 10 give 50 * 80 / 100 - 10 =
            // 30.
            dmgRecived = (dmg * (100 - PlayerStats.instance.perDecDmgRecived) / 100) - armor;
            if (dmgRecived <= 0) {
                dmgRecived = 1;
            }
            uiManager.FloatingPopPlayer(control.position, "-" + Mathf.Ceil(dmgRecived));
        }        
        return dmgRecived;
    }

    public PlayerDamage CaculateDamageAttack () {
        PlayerDamage damage = new PlayerDamage();
        float rateOHK = Random.Range(1, 100);
        // The one-hit-kill roll yields damage -1 and no crit roll.
        if (rateOHK <= PlayerStats.instance.perOneHitKill) {
            damage.damage = -1;            
        } else {            
            // The data.dmgAttack entry for the current combo step acts as a percent of damage.
            // Example: damage 200 and an entry of 100 give 200; a crit with perCritDmg 20
            // multiplies by 170 / 100, giving 340.
            damage.damage = this.damage / 100 * data.dmgAttack[control.curAttack - 1];            
            float rateCrit = Random.Range(1, 100);
            if (rateCrit <= PlayerStats.instance.perRateCrit) {
                damage.damage = (damage.damage * (150 + PlayerStats.instance.perCritDmg) / 100);
                damage.isCrit = true;
            }
        }        
        return damage;
    }

    public PlayerDamage CaculateDamageSKill (int skill) { // 1 2 3
        PlayerDamage damage = new PlayerDamage();
        float rateOHK = Random.Range(1, 100);
        if (rateOHK <= PlayerStats.instance.perOneHitKill) {
            damage.damage = -1;
        } else {
            // Skill 1 adds the data.dmgSkill1 value for the current curSkill1; skill 3 uses
            // listSkills[3], and any other number, not just 2, uses listSkills[2].
            if (skill == 1) {
                damage.damage = this.damage / 100 * (PlayerProfile.listSkills.listSkills[1].perDmg + data.dmgSkill1[control.curSkill1-1] + PlayerStats.instance.perIncSkillDmg);
            } else if (skill == 3) {
                damage.damage = this.damage / 100 * (PlayerProfile.listSkills.listSkills[3].perDmg + PlayerStats.instance.perIncSkillDmg);
            } else {
                damage.damage = this.damage / 100 * (PlayerProfile.listSkills.listSkills[2].perDmg + PlayerStats.instance.perIncSkillDmg);
            }
            
            float rateCrit = Random.Range(1, 100);
            if (rateCrit <= PlayerStats.instance.perRateCrit) {
                damage.damage = (damage.damage * (150 + PlayerStats.instance.perCritDmg) / 100);
                damage.isCrit = true;
            }
        }        
        return damage;
    }

    public void LifeSteal (float damage, Vector3 pos, bool isCrit, bool isAttack) {
        // Healing needs a positive steal rate, isAttack set and health below maximum; the damage
        // popup, combo increment and hit sound follow on every call.
        if (PlayerStats.instance.perLifeSteal > 0 && isAttack) {
            if (curHealth < health) {
                // Example: perLifeSteal 10 and 120 damage heal 12, then curHealth is capped at
                // maximum.
                float lifeSteal = (PlayerStats.instance.perLifeSteal * damage / 100);
                curHealth += lifeSteal;
                uiManager.FloatingPopHealth(control.position, "+" + Mathf.Ceil(lifeSteal));
                if (curHealth > health) {
                    curHealth = health;
                }
                uiControl.UpdateHealthBar(curHealth / health);
            }
        }
        if (isCrit) {
            uiManager.FloatingPopEnemyCrit(pos, "-" + Mathf.Ceil(damage));            
        } else {
            uiManager.FloatingPopEnemy(pos, "-" + Mathf.Ceil(damage));            
        }
        GamePlayManager.instance.IncCombo();
        SoundManager.instance.EnemyPlayHit();
    }

    public void UpdateExp (int amount) {
        int allExp = PlayerProfile.GetEXP();
        allExp += amount;
        // Threshold for the next level is baseExp + (baseExp + level) * level. Example: baseExp
        // 100 at level 2 needs 100 + 102 * 2 = 304.
        int maxExp = data.baseExp + ((data.baseExp + playerData.level) * playerData.level);
        if (allExp >= maxExp) {
            // Here reaching the threshold gives one level and stores 0 experience, dropping any
            // excess; CheckUpgradeLevel carries the excess instead.
            PlayerProfile.SetEXP(0);
            UpgradeLevel();            
            uiControl.UpdateExpBar(0);
            isLevelUp = true;
        } else {
            PlayerProfile.SetEXP(allExp);
            uiControl.UpdateExpBar((float) allExp / maxExp);
        }        
    }

    public void UpgradeLevel () {        
        playerData.Upgrade();
        // Each level grants 3 skill points and 15 gems, and the upgraded data is saved.
        PlayerProfile.AddSkillPoint(3);
        PlayerProfile.AddGem(15);
        PlayerProfile.SavePlayer(playerData);
        PlayerProfile.UpdateFBCharacterLevel(playerData.level);
    }

    public void CheckUpgradeLevel (int amount) {        
        bool isUpgrade = false;

        int allExp = PlayerProfile.GetEXP();
        allExp += amount;        
        int maxExp = data.baseExp + ((data.baseExp + playerData.level) * playerData.level);
        // One amount can grant several levels, with the threshold recomputed from the new level
        // each time. Example: baseExp 100 at level 1 needs 201, so 500 experience grants a level
        // and carries 299 into the next check.
        while (allExp >= maxExp) {
            UpgradeLevel();
            isUpgrade = true;
            allExp -= maxExp;
            maxExp = data.baseExp + ((data.baseExp + playerData.level) * playerData.level);
        }
        if (isUpgrade) {
            PlayerProfile.SetEXP(allExp);
            uiManager.ShowLevelUp(true);
            uiManager.SetValueLevelUp(playerData);
        } else {
            PlayerProfile.SetEXP(allExp);
        }
        uiManager.UpdateLevelEXP(playerData.level, amount, maxExp, allExp);
    }

    public bool CheckHPMoreThan (float percent) {        
        // The comparison is inclusive: health at exactly percent of maximum returns true.
        float per = (curHealth / health) * 100;       
        if (per >= percent) {
            return true;
        }
        return false;
    }
}

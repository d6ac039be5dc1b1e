/*
 * ScriptableObject asset of the player's base stats, move and dash speeds, combo, knock-down and
 * cooldown timings, and attack and skill damage values; TapToStart hands it to PlayerProfile when
 * setting up or checking saved player data.
 */
using UnityEngine;

public class Player : ScriptableObject
{
    [Header("------------------BASE-------------------")]
    public float dmgBase;
    public float health;
    public float armor;

    public int baseExp;
    public float speedMove;
    public float speedDash;

    public float timeResetCombo;
    public float timeMissionCombo;

    public float timeResetKnockDown;
    public float timeCoolDownDash;
    public float timeCoolDownSkill1;
    public float timeCoolDownSkill2;
    public float timeCoolDownSkill3;

    public float distanceFowardAttack;
    [Header("-----------------DAMAGE------------------")]
    [Header("ATTACK")] public float[] dmgAttack;

    [Header("SKILL1")] public float[] dmgSkill1;
    [Header("SKILL2")] public float dmgSkill2;
    [Header("SKILL3")] public float dmgSkill3;
}

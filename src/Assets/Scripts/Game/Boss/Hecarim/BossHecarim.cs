/*
 * Tuning values for the Hecarim boss, created as an asset from the Boss/Hecarim menu; the
 * controller and manager copy them and scale some by the Entity factors.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Boss", menuName = "Boss/Hecarim")]
public class BossHecarim : ScriptableObject
{
    //ALL STATE
    public float health;
    public float armor;
    public float dmgBase;
    public float moveSpeed;
    public float attackRange;
    public float minTimeAttackPending;
    public float maxTimeAttackPending;
    public float timeTired;
    public float scaleDistanceSkill2;
    public float timeSkill2;
    public float minTimeBorn;
    public float maxTimeBorn;  
    /// <summary>
    /// The controller adds 1 to the max before the integer Random.Range, so both ends can occur: 2
    /// and 4 yield 2, 3 or 4 children.
    /// </summary>
    public int minHecarimChild;
    public int maxHecarimChild;   
    public int minHecarimChildRage;
    public int maxHecarimChildRage;   
    public float timeBorn2Child; 
    public float timeBorn2ChildRage;   
    public float rageMoveSpeed;
    public float rageMoveSpeedAnim;
    public float rageAttackSpeedAnim;
    public float soulReward;
    public float coinReward;
}

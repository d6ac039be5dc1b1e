using UnityEngine;

[CreateAssetMenu(fileName = "New Boss", menuName = "Boss/Buffalo")]
public class BossBuffalo : ScriptableObject
{
    //ALL STATE
    public float health;
    public float armor;
    public float moveSpeed;
    public float rageMoveSpeed;
    public float attackRange;
    public float minTimeAttackPending;
    public float maxTimeAttackPending;
    public float timeSkill;             //time between two skills (dash, stones)
    public float soulReward;
    public float coinReward;

    //DASH
    [Header("DASH")]
    public float dmgSkill;
    public float timeStartDash;
    public float timeDash;
    public float dashSpeed;

    //STONE
    [Header("STONE")]
    public float dmgStone;
    public float distance2Stone;        //distance between the stones thrown in rage
    public float timeThrow;             //time from the start of the throw to the first stone
    public float timeBetweenStones;
    public float heightStone;           //height the stone rises to before it is thrown
}

using UnityEngine;

/// <summary>
/// Tuning data for regular enemies. ALL ENEMY fields apply to every type; each other header applies
/// only to the enemy named in it.
/// </summary>
public class EnemySkeleton : ScriptableObject
{
    //ALL ENEMY
    [Header("ALL ENEMY")]
    public float health;
    public float damage;
    public float attackRange;
    public float detectRange;
    public float armor;
    public float moveSpeed;
    public float minTimeAttackPending;
    public float maxTimeAttackPending;
    public Vector3 forceBehit;
    public Vector3 forceAirborne;
    public Vector3 forceAirborne2;
    public Vector3 forceAirborneSkill2;
    public float coinReward;
    public float soulReward;

    //ENEMY 5 - 6
    [Header("ENEMY 5 + 6")]
    public float distanceMoveBack;        // khoảng lùi về
    public float distanceStopMoveBack;  //ngừng lùi về khi tới khoảng cách

    //ENEMY 5
    [Header("ENEMY 5")]
    public float speedMagic;
    public float forceSkill;    // lực đẩy lên mỗi skill

    //ENEMY 6
    [Header("ENEMY 6")]
    public Vector3 forceArrow; // lực đẩy lên khi bị mũi tên trúng

    //SPIDER MOTHER
    [Header("SPIDER MOTHER")]
    public float silkDmg;
    public float silkSpeed;
    public float silkRange;
    public float timeBindingPlayer;
    public float timeBorn;
    public int minSpiderChild;
    public int maxSpiderChild;
    public Vector3 forceBorn;

    //MAOKAI MOTHER
    [Header("MAOKAI MOTHER")]
    public float timeThrow; // thời gian tính từ  lúc animation bắt đàu tới lúc phóng tảng đá
    public Vector3 forceThrow; // lực đẩy của mẹ

    //MAOKAI CHILD
    [Header("MAOKAI CHILD")]
    public float forceJump; // lực đẩy của con

    //BAT
    [Header("BAT")]
    public float lifeSteal;     // hút máu
}

/*
 * Skeleton variant that adds a pooled child enemy, thrown every timeThrow seconds, to the base
 * walk-and-attack loop. UpdateEnemy checks the timer while Idle or Move and switches to Throwing,
 * which the base update ignores. StartThrowingMaokaiChild spawns and launches the child, and
 * OutThrow returns to Move and restarts the timer. Plain attacks cause no reaction, and skills
 * send it straight into KnockUp, which ground contact does not end here.
 */
using UnityEngine;

public class MaokaiMController : EnemySkeletonController
{
    [SerializeField] GameObject maokaiChild;
    [SerializeField] Transform throwPos;

    float timeThrow;
    Vector3 forceThrow;
    float timePendingThrow;
    float scaleDamage;
    float scaleArmor;
    float scaleHP;
    float scaleSpeed;
    float scaleCoin;
    float scaleSoul;
    Vector3 forceThrowTemp;

    protected override void SetDirection()
    {
        // Recomputes direction and uses the reversed facing rule: with the player on the left, it
        // turns 180 degrees.
        direction = GetDistanceToPlayer().normalized.x;
        if (direction > 0)
        {
            m_Transform.eulerAngles = new Vector3(0, 180f, 0);
        }
        else if (direction < 0)
        {
            m_Transform.eulerAngles = Vector3.zero;
        }
    }

    protected override void UpdateEnemy()
    {
        // Tested before the base update, so a throw started this frame makes the base skip
        // movement, facing and attack checks.
        if (enemyState.In(EnemyState.Idle, EnemyState.Move)) CheckCanThrow();
        base.UpdateEnemy();
    }

    /// <summary>
    /// Health still drops in the manager, but plain attacks never interrupt this enemy.
    /// </summary>
    public override void DamagedByAttack()
    {
    }

    public override void DamagedBySkill(bool isSkill2)
    {
        // Ignored while already in KnockUp or in the middle of a throw.
        if (!enemyState.In(EnemyState.KnockUp, EnemyState.Throwing))
        {
            SetStateKnockDown(isSkill2);
        }
    }

    protected override void SetStateKnockDown(bool isSkill2 = false)
    {
        base.SetStateKnockDown(isSkill2);
        // Overwrites the KnockDown state the base just set, so a further skill hit is ignored
        // until the state changes.
        enemyState = EnemyState.KnockUp;
    }

    void SetStateThrowing()
    {
        enemyState = EnemyState.Throwing;
        direction = GetDistanceToPlayer().normalized.x;
        // With the player on the right, forceThrow is used as given; on the left its x is
        // mirrored; at exactly 0 the previous throw vector is kept.
        if (direction < 0)
        {
            forceThrowTemp = forceThrow;
        }
        else if (direction > 0)
        {
            forceThrowTemp = new Vector2(-forceThrow.x, forceThrow.y);
        }
        PlayAnimation("Throw");
    }

    public void StartThrowingMaokaiChild()
    {
        // The child is taken inactive so the copied scales are in place before SetActive runs its
        // OnEnable setup.
        GameObject child = PoolManager.instance.ReuseNotActive(maokaiChild, throwPos.position, Quaternion.identity);
        var childEntity = child.GetComponent<Entity>();
        childEntity.scaleSpeed = scaleSpeed;
        childEntity.scaleHP = scaleHP;
        childEntity.scaleArmor = scaleArmor;
        childEntity.scaleDamage = scaleDamage;
        childEntity.scaleSpeed = scaleSpeed;
        childEntity.scaleCoin = scaleCoin;
        childEntity.scaleSoul = scaleSoul;
        // isBorn is passed on to the wave kill count when the child dies.
        childEntity.isBorn = true;
        child.SetActive(true);
        child.GetComponent<Rigidbody>().AddForce(forceThrowTemp, ForceMode.Impulse);
        GamePlayManager.instance.listCurEnemies.Add(child);
    }

    public void OutThrow()
    {
        SetStateMoving();
        timePendingThrow = Time.time;
    }

    void CheckCanThrow()
    {
        // For example, timeThrow 5 with the last reset at time 10 allows the next throw just after
        // 15.
        if (Time.time - timePendingThrow > timeThrow)
        {
            SetDirection();
            SetStateThrowing();
        }
    }

    /// <summary>
    /// Left empty, so landing never changes this enemy's state.
    /// </summary>
    protected override void OnCollisionEnter(Collision col)
    {
    }

    protected override void Init()
    {
        base.Init();
        timeThrow = data.timeThrow;
        forceThrow = data.forceThrow;
        forceThrowTemp = forceThrow;
        // The timer starts at enable, so the first throw waits a full timeThrow.
        timePendingThrow = Time.time;

        Entity entity = GetComponent<Entity>();
        // Entity scales are cached so each thrown child inherits this enemy's multipliers.
        scaleDamage = entity.scaleDamage;
        scaleArmor = entity.scaleArmor;
        scaleHP = entity.scaleHP;
        scaleSpeed = entity.scaleSpeed;
        scaleSoul = entity.scaleSoul;
        scaleCoin = entity.scaleCoin;

        m_Mat = GetComponent<Renderer>();
        block = new MaterialPropertyBlock();
        orgColor = fillPhaseColor;
        fillPhase = Shader.PropertyToID("_Black");
        StartCoroutine(ChangeColorIE());
    }
}

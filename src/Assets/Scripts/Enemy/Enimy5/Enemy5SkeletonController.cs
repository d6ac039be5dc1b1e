/*
 * Drives a ranged skeleton that keeps its distance. In UpdateEnemy's state machine, Idle waits
 * until the player is no longer near, Move approaches, and MoveBack retreats until far enough.
 * From Idle or Move, a player within distanceMoveBack starts a retreat, and the inherited attack
 * check follows. Each attack plays Attack1 or Attack2 at random. StartAttack, fired from the
 * animation, launches a magic bolt for attacks one to three, and on the fourth places a fire skill
 * at the player's x and resets the count.
 */
using UnityEngine;

public class Enemy5SkeletonController : EnemySkeletonController
{
    [SerializeField]
    private GameObject magicAttack;
    [SerializeField]
    private GameObject fireSkill;
    [SerializeField]
    private Transform attackPos;
    [SerializeField]
    private Transform skillPos;

    private float scaleDamage;
    private float distanceMoveBack;
    private float distanceStopMoveBack;

    private int curAttack;

    protected override void UpdateEnemy()
    {
        // Only the x of the normalized vector from GetDistanceToPlayer is kept; its sign chooses
        // the facing and the retreat side in CheckMoveBack.
        direction = GetDistanceToPlayer().normalized.x;

        switch(enemyState)
        {
            case EnemyState.Idle :
                if(isNearPlayer == false) SetStateMoving();
            break;
            case EnemyState.Move :
                Moving();
                break;
            case EnemyState.MoveBack:
                MoveBack();
                CheckAttackWhenMoveBack();
                break;
        }

        // The retreat is checked before the attack, so a close player switches the state to
        // MoveBack before the inherited attack check runs this frame.
        if(enemyState.In(EnemyState.Move, EnemyState.Idle))
        {
            CheckMoveBack();
            CheckAttackPlayer();
        }

        // The state is read again here, so a switch to MoveBack above skips SetDirection and keeps
        // the facing that CheckMoveBack chose.
        if(enemyState.In(EnemyState.Move, EnemyState.Idle)) SetDirection();
    }

    void CheckMoveBack()
    {
        if(GetDistanceToPlayer().magnitude <= distanceMoveBack)
        {
            enemyState = EnemyState.MoveBack;
            // When direction is exactly 0, neither branch runs: moveState and facing stay as they
            // were, though the state still becomes MoveBack.
            if(direction < 0)
            {
                m_Transform.eulerAngles = Vector3.zero;
                moveState = MoveState.Left;
            }
            else if(direction > 0)
            {
                m_Transform.eulerAngles = new Vector3(0, 180, 0);
                moveState = MoveState.Right;
            }
            PlayAnimation("Move");
        }
    }

    void MoveBack()
    {
        switch(moveState)
        {
            case MoveState.Right:
                m_Rigidbody.velocity = velocityRight;
            break;
            case MoveState.Left:
                m_Rigidbody.velocity = velocityLeft;
                break;
        }
    }

    // Check when far enough from the player -> SetStateIdle
    void CheckAttackWhenMoveBack()
    {
        float dis =  GetDistanceToPlayer().magnitude;
        // The retreat ends past distanceMoveBack when the player's moveState differs from this
        // enemy's, and always at distanceStopMoveBack. Example: with 4 and 8, a distance of 5 ends
        // it only in the first case, and 8 ends it regardless.
        if((player.moveState != moveState && dis >= distanceMoveBack) || dis >= distanceStopMoveBack)
        {
            SetStateIdle();
        }
    }

    protected override void SetStateAttack()
    {
        curAttack++;
        enemyState = EnemyState.Attack;
        SetDirection();

        // Random.Range with ints excludes the upper bound, so this gives 1 or 2.
        int ranAni = Random.Range(1,3);
        PlayAnimation("Attack" + ranAni) ;  
    }

    public void StartAttack()
    {
        if(curAttack < 4)
        {
            GameObject go = PoolManager.instance.ReuseNotActive(magicAttack, attackPos.position, attackPos.rotation);
            go.GetComponent<Enemy5SkeletonAttack>().scaleDamage = scaleDamage;
            go.SetActive(true);
        }
        else if(curAttack >= 4)
        {
            // The spawn x is the player's current x and the y is skillPos height, so the skill
            // appears at the player's position along the ground line.
            GameObject go = PoolManager.instance.ReuseNotActive(fireSkill,
                                            new Vector2(PlayerController.instance.position.x,skillPos.transform.position.y),
                                            attackPos.rotation);
            go.GetComponent<Enemy5SkeletonSkill>().scaleDamage = scaleDamage;
            go.SetActive(true);
            curAttack = 0;
        }
    }

    protected override void Init()
    {
        base.Init();
        curAttack = 0;
        distanceMoveBack = data.distanceMoveBack;
        distanceStopMoveBack = data.distanceStopMoveBack;
        // Read once per Init and passed to each projectile before SetActive, since the projectiles
        // compute their damage in OnEnable.
        scaleDamage = GetComponent<Entity>().scaleDamage;
    }
}

/*
 * Drives an archer skeleton that keeps its distance. Idle waits until the player is not near, Move
 * approaches, and MoveBack retreats until CheckAttackWhenMoveBack returns it to Idle. From Idle or
 * Move, a player within distanceMoveBack starts a retreat, and the inherited attack check follows,
 * which can start the single Attack animation. StartAttack spawns a pooled arrow pitched 20
 * degrees and mirrored by facing, carrying this entity's scaleDamage. AudioArrow plays the shot
 * sound on this enemy's AudioSource.
 */
using UnityEngine;

public class Enemy6SkeletonController : EnemySkeletonController
{
    [SerializeField]
    private GameObject arrowPrefab;
    [SerializeField]
    private Transform arrowPos;
    [SerializeField]
    private AudioSource m_AudioSource;

    private float distanceMoveBack;
    private float distanceStopMoveBack;

    private int curAttack;

    private float scaleDamage;

    protected override void UpdateEnemy()
    {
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

        // Set direction for model
        if(enemyState.In(EnemyState.Move, EnemyState.Idle)) SetDirection();

         // Only allowed to check move when the situation is moving
        if(enemyState.In(EnemyState.Move, EnemyState.Idle))
        {
            // SetDirection ran just above, so the facing that CheckMoveBack sets overrides it when
            // a retreat starts this frame.
            CheckMoveBack();
            CheckAttackPlayer();
        }
    }
    
    // Check when there is a player -> SetStateMoveBack
    void CheckMoveBack()
    {
        if(GetDistanceToPlayer().magnitude <= distanceMoveBack)
        {
            enemyState = EnemyState.MoveBack;
            if(direction < 0)
            {
                // When direction is below 0, the enemy takes yaw 0 and retreats Left; above 0, it
                // takes yaw 180 and retreats Right. At exactly 0, facing and moveState are left
                // unchanged while the state still becomes MoveBack.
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

    /// <summary>
    /// Sets velocity every frame from the inherited velocityRight or velocityLeft; any other
    /// moveState leaves velocity untouched.
    /// </summary>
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
        // Example: with distanceMoveBack 4 and distanceStopMoveBack 8, at distance 5 the retreat
        // stops only if the player's moveState differs; at 8 or more it stops anyway.
        if((player.moveState != moveState && dis >= distanceMoveBack) || dis >= distanceStopMoveBack)
        {
            SetStateIdle();
        }
    }

    protected override void SetStateAttack()
    {
        enemyState = EnemyState.Attack;
       PlayAnimation("Attack") ;  
    }

    // This Method call by AnimEvent in animation prefab
    public void StartAttack()
    {
        // A right axis toward -x spawns the arrow at yaw 0, and any other facing at yaw 180, both
        // pitched 20 degrees. The arrow reads its own right axis in OnEnable to choose its impulse
        // side.
        float dir = m_Transform.right.normalized.x;
        if(dir < 0)
        {
            GameObject go = PoolManager.instance.ReuseNotActive(arrowPrefab, arrowPos.position, Quaternion.Euler(0,0,20));
            // Must be set before SetActive because the arrow computes its damage in OnEnable.
            go.GetComponent<Enemy6SkeletonAttack>().scaleDamage = scaleDamage;
            go.SetActive(true);
        }
        else
        {
            GameObject go = PoolManager.instance.ReuseNotActive(arrowPrefab, arrowPos.position, Quaternion.Euler(0,180,20));
            go.GetComponent<Enemy6SkeletonAttack>().scaleDamage = scaleDamage;
            go.SetActive(true);
        }
    }

    void AudioArrow()
    {
        SoundManager.instance.EnemyPlayArrow(m_AudioSource);
    }

    protected override void Init()
    {
        base.Init();
        distanceMoveBack = data.distanceMoveBack;
        distanceStopMoveBack = data.distanceStopMoveBack;
        scaleDamage = GetComponent<Entity>().scaleDamage;
    }
}

/*
 * Drives a pooled melee enemy as a state machine over EnemyState, steering a Rigidbody toward the
 * player and choosing Animator clips. Awake caches components once. OnEnable re-reads the
 * EnemySkeleton data, scaled by the Entity multipliers, on every reuse, and Update advances Idle
 * and Move each frame. The Attack, Behit, KnockDown and KnockUp states are left through outside
 * calls such as OutAttack and OutAnimToMoveState, or through ground collisions. A manager
 * component lowers health and then calls DamagedByAttack, DamagedBySkill, ChangeColor or Death,
 * and subclasses override the virtual steps to change facing, attack choice and hit reactions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class EnemySkeletonController : PoolObject
{
    /// <summary>
    /// Shared stat asset. Init copies its values, scaled by Entity, into the fields below, and
    /// managers and attack hitboxes read it directly.
    /// </summary>
    public EnemySkeleton data;    
    protected float moveSpeed;
    protected float attackRange;
    /// <summary>
    /// The range CheckAttackPlayer uses; Init sets it equal to attackRange on each enable.
    /// </summary>
    protected float curAttackRange;
    float minTimeAttackPending;
    float maxTimeAttackPending;
    int coinReward;
    int soulReward;

    Vector3 forceBehit;
    Vector3 forceAirborne;
    Vector3 forceAirborne2;
    Vector3 forceAirborneSkill2;

    public EnemyState enemyState;
    public MoveState moveState;

    protected Vector3 velocityRight;    // velocity of zombie when they moving
    protected Vector3 velocityLeft;
    protected bool isNearPlayer;
    /// <summary>
    /// X of the normalized enemy-minus-player vector, from -1 to 1. Positive means the player is to
    /// the left, negative means to the right.
    /// </summary>
    protected float direction;

    protected Rigidbody m_Rigidbody;
    protected Transform m_Transform;
    protected Animator m_Animator;
    protected MeshRenderer m_Sprite;
    protected PlayerController player;
    protected Renderer m_Mat;

    /// <summary>
    /// Shader property ID of "_Black", set in Init; the flash coroutine writes fillPhaseColor into
    /// it through block.
    /// </summary>
    protected int fillPhase;
    [SerializeField] protected Color fillPhaseColor;
    protected Color orgColor;
    protected MaterialPropertyBlock block;

    /// <summary>
    /// Cleared by CanNextAttack during the pause after an attack; only the Idle branch of
    /// CheckAttackPlayer tests it.
    /// </summary>
    bool canAttack = true;

    private void Awake()
    {
        CacheComponent();
    }

    /// <summary>
    /// Runs on each activation, pool reuse included, so stats and state are reset before facing is
    /// applied.
    /// </summary>
    private void OnEnable()
    {
        Init();
        SetDirection();
    }

    private void Update()
    {
        UpdateEnemy();
    }

    protected virtual void UpdateEnemy()
    {
        // Refreshed before the switch, so Moving and SetDirection use this frame's player
        // position.
        direction = GetDistanceToPlayer().normalized.x;

        switch (enemyState)
        {
            case EnemyState.Idle:
                if (!isNearPlayer) SetStateMoving();              
                break;

            case EnemyState.Move:
                Moving();
                break;
        }

        // Tested after the switch, so an Idle enemy that just became Move still turns and checks
        // range this frame. Every other state skips both calls.
        if (enemyState.In(EnemyState.Move, EnemyState.Idle) ) SetDirection();
        if (enemyState.In(EnemyState.Move, EnemyState.Idle)) CheckAttackPlayer();       
    }

    public void SetStateIdle()
    {
        enemyState = EnemyState.Idle;
        PlayAnimation("Idle");
    }

    protected void SetStateMoving()
    {
        enemyState = EnemyState.Move;
        PlayAnimation("Move");
    }

    protected virtual void Moving()
    {
        // Moves toward the player, because a positive direction means the player is on the left.
        // At exactly 0 the previous velocity is kept.
        if (direction > 0)
        {
            m_Rigidbody.velocity = velocityLeft;
        }
        else if (direction < 0)
        {
            m_Rigidbody.velocity = velocityRight;
        }        
    }

    protected virtual void SetDirection()
    {      
        // With the player to the right, the model turns 180 degrees about Y. A direction of
        // exactly 0 leaves facing unchanged.
        if(direction < 0)
        {
            m_Transform.eulerAngles = new Vector3(0, 180f, 0);
        }
        else if(direction > 0)
        {
            m_Transform.eulerAngles = Vector3.zero;
        }
    }

    protected virtual void SetStateAttack()
    {
        enemyState = EnemyState.Attack;
        // Integer Random.Range excludes the maximum, so this picks Attack1 or Attack2.
        int rand = Random.Range(1, 3);
        PlayAnimation("Attack" + rand);        
    }

    protected void CheckAttackPlayer()
    {
        // Being in range sets isNearPlayer, which keeps an Idle enemy from walking. Leaving range
        // clears it, and the next Idle update switches to Move.
        if (GetDistanceToPlayer().magnitude <= curAttackRange)
        {
            isNearPlayer = true;

            // A moving enemy attacks as soon as it reaches range and ignores the cooldown; an idle
            // one waits for canAttack.
            if(enemyState == EnemyState.Move)          
                SetStateAttack();
            
            else if(enemyState == EnemyState.Idle)
            {
                if (canAttack) SetStateAttack();
            }
        }
        else
        {
            isNearPlayer = false;
        } 
    }

    public virtual void OutAttack()
    {
        // Back to Idle, with a random cooldown before an idle enemy in range may attack again.
        SetStateIdle();
        StartCoroutine(CanNextAttack());
    }

    IEnumerator CanNextAttack()
    {
        canAttack = false;
        // Float Random.Range includes both ends; for example, 0.5 to 1.5 gives a pause anywhere in
        // that interval.
        float randomTime = Random.Range(minTimeAttackPending, maxTimeAttackPending);
        yield return new WaitForSeconds(randomTime);
        canAttack = true;
    }

    public virtual void DamagedByAttack()
    {
        // The player's fifth combo hit knocks the enemy down, and any hit while it is already
        // KnockDown launches it again. Other hits give Behit.
        if (player.curAttack == 5 || enemyState == EnemyState.KnockDown) SetStateKnockDown();
        else
        {
            SetStateBehit();
        }
    }   

    public virtual void DamagedBySkill(bool isSkill2)
    {
        SetStateKnockDown(isSkill2);
    }

    protected void SetStateBehit()
    {
        // Rounding the normalized x gives -1, 0 or 1, so the push points away from the player only
        // when the offset is mostly horizontal. For example, direction 0.3 rounds to 0 and the
        // push is purely vertical.
        m_Rigidbody.AddForce(new Vector2(forceBehit.x * Mathf.Round(direction), forceBehit.y), ForceMode.Impulse);
        enemyState = EnemyState.Behit;
        PlayAnimation("Behit");
    }

    protected virtual void SetStateKnockDown(bool isSkill2 = false)
    {
        // Clearing velocity first means each launch comes from the force alone, not from earlier
        // motion.
        m_Rigidbody.velocity = Vector3.zero;
        if (isSkill2)
        {
            m_Rigidbody.AddForce(new Vector2(forceAirborneSkill2.x * Mathf.Round(direction), forceAirborneSkill2.y), ForceMode.Impulse);
        }
        else if (enemyState == EnemyState.KnockDown)
        {
            // This juggle branch uses only the sign of direction, so the full forceAirborne2.x is
            // applied, and zero goes to the negative side.
            if (direction > 0)
            {
                m_Rigidbody.AddForce(new Vector2(forceAirborne2.x, forceAirborne2.y), ForceMode.Impulse);
            }
            else
            {
                m_Rigidbody.AddForce(new Vector2(-forceAirborne2.x, forceAirborne2.y), ForceMode.Impulse);
            }
        }
        else
        {
            m_Rigidbody.AddForce(new Vector2((forceAirborne.x * Mathf.Round(direction)), forceAirborne.y), ForceMode.Impulse);
        }
        // Set after the branches, because the juggle branch tests the state from before this hit.
        enemyState = EnemyState.KnockDown;
        PlayAnimation("KnockDown");
    }

    public virtual void OutAnimToMoveState()
    {
        SetStateMoving();
    }

    public void ChangeColor()
    {
        // Spawns the pooled hit slash effect, then starts the hit flash.
        PoolManager.instance.ReuseHitSlash(m_Transform.position);
        StartCoroutine(ChangeColorIE());
    } 
    public IEnumerator ChangeColorIE()
    {
        block.SetColor(fillPhase, fillPhaseColor);
        m_Mat.SetPropertyBlock(block);

        while (true)
        {
            // Each 0.02 s step moves every channel 0.06 toward 0; a channel starting at 1 takes 17
            // steps, about 0.34 s.
            fillPhaseColor = new Color(Mathf.MoveTowards(fillPhaseColor.r, 0, 0.06f),
                                       Mathf.MoveTowards(fillPhaseColor.g, 0, 0.06f),
                                       Mathf.MoveTowards(fillPhaseColor.b, 0, 0.06f));
            block.SetColor(fillPhase, fillPhaseColor);
            m_Mat.SetPropertyBlock(block);
            yield return new WaitForSeconds(.02f);

            if (fillPhaseColor.r == 0 && fillPhaseColor.g == 0 && fillPhaseColor.b == 0)
            {
                // Only the field is restored, for the next flash; the property block keeps the
                // final black value.
                fillPhaseColor = orgColor;
                break;
            }
        }
    }

    protected virtual void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Ground")
        {
            // Landing during KnockDown switches to KnockUp; ground contact in any other state is
            // ignored.
            if (enemyState == EnemyState.KnockDown)
            {
                enemyState = EnemyState.KnockUp;
                PlayAnimation("KnockUp");
            }
        }
    }

    public override void Death()
    {
        enemyState = EnemyState.Death;
        PlayAnimation("Death");
        StartCoroutine(AnimLedDeath());

        // Rewards are reported at once, but the kill counts toward the wave only in the Play game
        // state.
        GamePlayManager.instance.EnemyDeath(m_Rigidbody.position, coinReward, soulReward, false);
        if(GamePlayManager.instance.gameState == GameState.Play)
            GamePlayManager.instance.IncToTalKillWave(GetComponent<Entity>().isBorn, false, gameObject);
    }

    IEnumerator AnimLedDeath()
    {
        yield return new WaitForSeconds(1.5f);
        int i = 0;
        int countLed = 5;
        // i runs from 0 to 5, giving six toggles 0.2 s apart, so the renderer ends as it started,
        // about 2.7 s after Death.
        while (i <= countLed)
        {
            m_Sprite.enabled = !m_Sprite.enabled;
            i++;
            yield return new WaitForSeconds(.2f);
        }
        // The parameterless Destroy is the inherited PoolObject method.
        Destroy();
    }

    protected void PlayAnimation(string name)
    {
        m_Animator.Play(name, 0, 0);
    }

    /// <summary>
    /// Despite the name, this returns the vector from the player to this enemy: its magnitude is
    /// the distance, and the sign of its x gives direction.
    /// </summary>
    protected Vector3 GetDistanceToPlayer()
    {
        return (m_Transform.position - player.position);
    }

    protected virtual void Init()
    {
        player = PlayerController.instance;
        enemyState = EnemyState.Idle;
        Entity entity = GetComponent<Entity>();
        moveSpeed = data.moveSpeed * entity.scaleSpeed;
        // The cast truncates: coinReward 7 with scaleCoin 1.5 gives 10.
        coinReward = (int)(data.coinReward * entity.scaleCoin);
        soulReward = (int)(data.soulReward * entity.scaleSoul);
        attackRange = data.attackRange;       
        curAttackRange = attackRange;

        forceBehit = data.forceBehit;
        forceAirborne = data.forceAirborne;
        forceAirborne2 = data.forceAirborne2;
        forceAirborneSkill2 = data.forceAirborneSkill2;
        minTimeAttackPending = data.minTimeAttackPending;
        maxTimeAttackPending = data.maxTimeAttackPending;

        // Velocities are precomputed from the scaled speed, so a speed change takes effect only at
        // the next enable.
        velocityRight = Vector3.right * moveSpeed;
        velocityLeft = Vector3.left * moveSpeed;

        m_Mat = GetComponent<Renderer>();
        block = new MaterialPropertyBlock();
        orgColor = fillPhaseColor;
        fillPhase = Shader.PropertyToID("_Black");
        // Starts a flash on every spawn.
        StartCoroutine(ChangeColorIE());
    }

    void CacheComponent()
    {
        // Called once from Awake; Init runs on every enable and relies on these references.
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Animator = GetComponent<Animator>();
        m_Sprite = GetComponent<MeshRenderer>();
        m_Transform = transform;
    }
}

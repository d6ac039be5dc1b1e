/*
 * Runs the Hecarim boss as a per-frame state machine on bossState: it idles or walks toward the
 * player and attacks in range. After two attacks, if the player is far, it leaps with skill 2, and
 * it spawns pooled child enemies on a random timer. Once BossHecarimManager calls SetStateRage,
 * each spawn tick picks either a faster attack burst that ends in a Tired pause or a larger spawn.
 * Attack, spawn and skill 2 end through OutAttack, OutBorn and OutSkill2, and coroutines time the
 * cooldowns, skill 2, tiredness, stun, flashes and death. Awake caches components, OnEnable resets
 * per-spawn state and Start reads the rest of the data once.
 */
using System.Collections;
using UnityEngine;

public class BossHecarimController : PoolObject
{
    //DATA
    public BossHecarim data;
    [SerializeField] private GameObject hecarimChild;
    [SerializeField] private Transform slashEffect;
    private Vector3 orgScaleSlash;
    private float moveSpeed;
    private float attackRange;
    private float curAttackRange;
    private float minTimeAttackPending;
    private float maxTimeAttackPending;
    private float scaleDistanceSkill2;
    private float timeSkill2;
    private float minTimeBorn;
    private float maxTimeBorn;
    /// <summary>
    /// The current random interval between spawn waves, rerolled on enable and after each spawn
    /// starts.
    /// </summary>
    private float timeBorn;
    private int minHecarimChild;
    private int maxHecarimChild;
    private int minHecarimChildRage;
    private int maxHecarimChildRage;
    private float timeBorn2Child;     //time born ea child
    private float timeBorn2ChildRage;   //time born ea child
    private float rageMoveSpeed;
    private float rageMoveSpeedAnim;
    private float rageAttackSpeed;
    private float curMoveSpeed;
    private float rageAttackSpeedAnim;
    private float timeTired;           //time countdown charactor to tired
    private int coinReward;
    private int soulReward;
    public HecarimState bossState;
    public MoveState moveState;
    public RageState rageState;
    private Vector3 velocityMoveRight;
    private Vector3 velocityMoveLeft;
    public int curAttack;   //count cur attack to skill
    public int curAttackRage;   //count cur attack rage to tired
    /// <summary>
    /// This gates attacks only from Idle; a moving boss attacks regardless of it.
    /// </summary>
    private bool canAttack = true;
    /// <summary>
    /// The attack checks set this every frame; while it is true, an idle boss stays idle instead of
    /// walking.
    /// </summary>
    private bool isNearPlayer;  
    public bool isRage;  
    private float direction;    //-1: bên trái -- 1: bên phải
    /// <summary>
    /// The Time.time when the spawn timer last restarted. It is not reset on enable and starts at
    /// 0.
    /// </summary>
    private float timePendingBorn;
    public float distanceSkill2;
    private float scaleDamage;
    private float scaleArmor;
    private float scaleHP;
    private float scaleSpeed;
    private float scaleCoin;
    private float scaleSoul;

    //COMPONENTS
    private Rigidbody m_Rigidbody;
    private Transform m_Transform;
    private Animator m_Animator;
    private MeshRenderer m_Sprite;
    private AudioSource m_AudioSource;
    private PlayerController player; 
    private Renderer m_Mat;

    //COLOR
    private int fillPhase;
    [SerializeField] private Color fillPhaseColor;
    private Color orgColor;
    private MaterialPropertyBlock block;

    //METHODS  
    private void Awake()
    {
        CacheComponent();
    }

    private void Start()
    {       
        InitStart();
    }

    private void OnEnable()
    {
        InitOnEnable();
        SetDirection();
    }

    private void Update()
    {
        UpdateEnemy();
    }

    void UpdateEnemy()
    {
        // Rounding the unit vector's x gives 1 when the boss is mostly right of the player, -1
        // when left, and 0 when the player is mostly above or below. For example, (0.4, 0.9)
        // rounds to 0, and then Moving and SetDirection leave velocity and facing unchanged.
        direction = Mathf.Round((GetDistanceToPlayer().normalized).x);

        switch (bossState)
        {
            case HecarimState.Idle:    
                if(isNearPlayer == false)
                    SetStateMoving();
                break;

            case HecarimState.Move:
                Moving();
                break;
        }

        // The spawn timer is checked only outside a rage phase, so a running rage skill or rage
        // spawn isn't rerolled.
        if(bossState.In(HecarimState.Move, HecarimState.Idle))
        {
            SetDirection();
            if(rageState == RageState.None)
                CheckCanBorn();
        }    
            
        // The state is tested again because CheckCanBorn may just have switched to Borning, which
        // skips attacking this frame.
        if(bossState.In(HecarimState.Move, HecarimState.Idle))
        {
            if(isRage && rageState == RageState.Skill)
                CheckAttackPlayerWhenRage();
            else
                CheckAttackPlayer();
        }
    }

    void SetStateIdle()
    {
        bossState = HecarimState.Idle;
        PlayAnimation("Idle");
    }

    void SetStateMoving()
    {
        bossState = HecarimState.Move;
        PlayAnimation("Move");
    }

    void Moving()
    {
        // GetDistanceToPlayer points from the player to the boss, so a positive direction means
        // the boss is to the right and must travel left.
        if(direction > 0)   //move to left
            m_Rigidbody.velocity = Vector3.left * curMoveSpeed;
        else if(direction < 0)  //move to right
            m_Rigidbody.velocity = Vector3.right * curMoveSpeed;
    }

    void SetDirection()
    {
        if(direction < 0)
            m_Transform.eulerAngles = new Vector3(0, 180, 0);
        else if(direction > 0)
            m_Transform.eulerAngles = new Vector3(0, 0, 0);
    }

    void SetStateAttack()
    {
        bossState = HecarimState.Attack;
        PlayAnimation("Attack");

        // The flip is built from the original scale captured in InitStart, so repeated attacks
        // never compound it.
        if(direction > 0)       //left
            slashEffect.localScale = orgScaleSlash;
        else                    //right
            slashEffect.localScale = new Vector3(- orgScaleSlash.x, orgScaleSlash.y, orgScaleSlash.z);
    }

    void CheckAttackPlayer()
    {
        float distance = GetDistanceToPlayer().magnitude;
        if(distance <= curAttackRange)
        {
            isNearPlayer = true;
            // A moving boss attacks as soon as it reaches range; an idle one waits for the
            // CanNextAttack cooldown.
            if((bossState == HecarimState.Move) || ((bossState == HecarimState.Idle) && canAttack))
            {
                curAttack++;
                SetStateAttack();
                // Returning here keeps skill 2 from starting on the same frame as a melee attack.
                return;
            }
        }
        else
        {
            isNearPlayer = false;   
        }

        // Skill 2 needs at least two melee attacks since the last skill and the player at least
        // distanceSkill2 away; OutSkill2 clears the count.
        if(distance >= distanceSkill2 && curAttack >= 2)
        {
            SetStateStartSkill2();
        }
    }

    void CheckAttackPlayerWhenRage()
    {
        float distance = GetDistanceToPlayer().magnitude;
        if(distance <= curAttackRange)
        {
            isNearPlayer = true;
            if((bossState == HecarimState.Move) || ((bossState == HecarimState.Idle) && canAttack))
            {
                // This counts toward the three rage attacks after which OutAttack makes the boss
                // tired.
                curAttackRage++;
                SetStateAttack();
            }
        }
        else
        {
            isNearPlayer = false;
        }
    }

    void OutAttack()
    {
        // Outside rage, each attack is followed by a random cooldown. In rage the cooldown is
        // skipped, and the third rage attack leads to Tired.
        if(!isRage)
        {
            SetStateIdle();
            StartCoroutine(CanNextAttack());
        }
        else
        {
            if(curAttackRage >= 3)
            {
                SetStateTired();
            }
            else
            {
                SetStateIdle();
                canAttack = true;
            }
        }
    }
    #region Character Flash
    IEnumerator CanNextAttack()
    {
        canAttack = false;
        float randomTime = Random.Range(minTimeAttackPending, maxTimeAttackPending);
        yield return new WaitForSeconds(randomTime);
        canAttack = true;
    }

    public void ChangeColor()
    {
        PoolManager.instance.ReuseHitSlash(m_Transform.position);
        StartCoroutine(ChangeColorIE());
    }

    public IEnumerator ChangeColorIE()
    {
        // The flash starts at fillPhaseColor on the _Black property and fades each channel by 0.06
        // every 0.02 s, so a channel starting at 1 takes 17 steps, about 0.34 s.
        block.SetColor(fillPhase, fillPhaseColor);
        m_Mat.SetPropertyBlock(block);

        while (true)
        {
            fillPhaseColor = new Color(Mathf.MoveTowards(fillPhaseColor.r, 0f, 0.06f), Mathf.MoveTowards(fillPhaseColor.g, 0f, 0.06f), Mathf.MoveTowards(fillPhaseColor.b, 0f, 0.06f));
            block.SetColor(fillPhase, fillPhaseColor);
            m_Mat.SetPropertyBlock(block);
            yield return new WaitForSeconds(0.02f);

            // Only the field is restored to orgColor for the next flash; the renderer's block is
            // left at black.
            if (fillPhaseColor.r == 0 && fillPhaseColor.g == 0 && fillPhaseColor.b == 0)
            {
                fillPhaseColor = orgColor;
                break;
            }
        }
    }
    #endregion
    void OutAnimToMoveState()
    {
        SetStateMoving();
    }

    public override void Death()
    {
        bossState = HecarimState.Death;
        // This replaces the Enemy tag set in InitOnEnable, which is set again on the next enable.
        gameObject.tag = "Untagged";
        StartCoroutine(AnimLedDeath());

        GamePlayManager.instance.EnemyDeath(m_Rigidbody.position, coinReward, soulReward, true);
        GamePlayManager.instance.IncToTalKillWave(false, true, gameObject);
        PlayAnimation("Death");
    }

    IEnumerator AnimLedDeath()
    {
        yield return new WaitForSeconds(1.5f);
        // i runs from 0 to 5, giving six toggles 0.2 s apart. After the 1.5 s wait and 1.2 s of
        // blinking, the renderer is back in its starting state before Destroy.
        int countLed = 5;
        for (int i = 0; i <= countLed; i++)
        {
            m_Sprite.enabled = !m_Sprite.enabled;
            yield return new WaitForSeconds(0.2f);
        }
        Destroy();
    }

    void SetStateBorn()
    {
        bossState = HecarimState.Borning;
        PlayAnimation("Born");
    }

    void StartBornHecarimChild()
    {
        int quantity;

        if(!isRage)
        {
            // The integer Random.Range excludes its max, hence the + 1.
            quantity = Random.Range(minHecarimChild, maxHecarimChild + 1);
            StartCoroutine(BornEachHecarimChild(quantity, timeBorn2Child));     
        }
        else
        {
            quantity = Random.Range(minHecarimChildRage, maxHecarimChildRage + 1);
            StartCoroutine(BornEachHecarimChild(quantity, timeBorn2ChildRage));  
        }

        // The next interval is rolled now, but the timer only restarts in OutBorn.
        RandomTimeBorn();
    }

    IEnumerator BornEachHecarimChild(int quantity, float timeBornEachChild)
    {
        int cur = 0;
        while(cur < quantity)
        {
            cur++;
            // The child is taken inactive so its Entity scales and isBorn flag are in place before
            // SetActive(true) runs its enable code.
            GameObject child = PoolManager.instance.ReuseNotActive(hecarimChild, m_Transform.position, Quaternion.identity);
            Entity entity = child.GetComponent<Entity>();
            entity.scaleSpeed = scaleSpeed;
            entity.scaleHP = scaleHP;
            entity.scaleArmor = scaleArmor;
            entity.scaleDamage = scaleDamage;
            entity.scaleSpeed = scaleSpeed;
            entity.scaleCoin = scaleCoin;
            entity.scaleSoul = scaleSoul;    
            entity.isBorn = true;
            child.SetActive(true);
            GamePlayManager.instance.listCurEnemies.Add(child);
            // The wait follows each spawn, so the first child appears at once: 3 children 0.5 s
            // apart finish in 1 s.
            yield return new WaitForSeconds(timeBornEachChild);
        }
    }

    public void OutBorn()
    {
        SetStateMoving();
        timePendingBorn = Time.time;
        // Clearing rageState lets CheckCanBorn run again after a rage spawn.
        rageState = RageState.None;
    }

    void CheckCanBorn()
    {
        if(Time.time - timePendingBorn > timeBorn)
        {   
            if(!isRage)
            {
                SetStateBorn();
            }
            else
            {
                // Range(1, 11) yields 1 to 10, and 5 or more covers 6 of those values, so a raging
                // boss picks the speed burst 60% of the time and a spawn 40%.
                if(Random.Range(1,11) >= 5)
                {
                    // bossState stays Idle or Move; only the speeds change, and attacks go through
                    // CheckAttackPlayerWhenRage until Tired clears rageState.
                    rageState = RageState.Skill;
                    IncreasePower();
                }
                else
                {
                    rageState = RageState.Born;
                    SetStateBorn();
                }
            }
        }
    }

    void RandomTimeBorn()
    {
        timeBorn = Random.Range(minTimeBorn, maxTimeBorn);
    }

    void SetStateStartSkill2()
    {
        bossState = HecarimState.StartSkill2;
        PlayAnimation("StartSkill2");
        StartCoroutine(StartSkill2());
    }

    void SetStateEndSkill2()
    {
        bossState = HecarimState.EndSkill2;
        // Skill 2 lands by snapping to the player's x while keeping the boss's height, with z 0.
        m_Rigidbody.position = new Vector3(player.position.x, m_Rigidbody.position.y, 0);
        PlayAnimation("EndSkill2");
    }

    IEnumerator StartSkill2()
    {
        // If the boss dies during the wait, the landing is skipped.
        yield return new WaitForSeconds(timeSkill2);
        if(bossState != HecarimState.Death)
        {
            SetStateEndSkill2();
        }
    }

    void OutSkill2()
    {
        OutAnimToMoveState();
        // The reset means the next skill 2 again needs two melee attacks.
        curAttack = 0;
    }

    public void SetStateRage()
    {
        isRage = true;
    }

    void IncreasePower()
    {
        curMoveSpeed = rageMoveSpeed;
        // These animator parameters speed up the move and attack clips to match the faster rage
        // movement.
        m_Animator.SetFloat("MoveSpeed", rageMoveSpeedAnim);   
        m_Animator.SetFloat("AttackSpeed", rageAttackSpeedAnim);   
    }

    void SetStateTired()
    {
        // Clearing the counter and rageState here lets the spawn timer roll again once
        // CountDownTired ends.
        curAttackRage = 0;
        rageState = RageState.None;
        bossState = HecarimState.Tired;
        PlayAnimation("Tired");
        StartCoroutine(CountDownTired());
    }

    IEnumerator CountDownTired()
    {
        yield return new WaitForSeconds(timeTired);
        if(bossState != HecarimState.Death)
        {
            OutAnimToMoveState();
            ResetPower();
            // Restarting the spawn timer gives a full timeBorn before the next rage roll.
            timePendingBorn = Time.time;
        }
    }

    void ResetPower()
    {
        curMoveSpeed = moveSpeed;
        // This restores the non-rage animation speeds; the 1.3 move value is not read from data.
        m_Animator.SetFloat("MoveSpeed", 1.3f);
        m_Animator.SetFloat("AttackSpeed", 1f);
    }

    public void SetStateStun(float timeStun)
    {
        if(bossState == HecarimState.Death)
            return;
        bossState = HecarimState.Stun;
        PlayAnimation("Stun");
        StartCoroutine(StartStun(timeStun));
    }

    IEnumerator StartStun(float timeStun)
    {
        yield return new WaitForSeconds(timeStun);
        // The boss leaves Stun only if nothing else, such as death, changed the state meanwhile.
        if(bossState == HecarimState.Stun)
            SetStateIdle();
    }

    #region AUDIO
    private void AudioBorn()
    {
        SoundManager.instance.HecPlayBorn(m_AudioSource);
    }

    private void AudioDie()
    {
        SoundManager.instance.HecPlayDie(m_AudioSource);
    }

    private void AudioAttack()
    {
        SoundManager.instance.HecPlayAttack(m_AudioSource);
    }

    private void AudioStartJump()
    {
        SoundManager.instance.HecPlayStartJump(m_AudioSource);
    }

    private void AudioEndJump()
    {
        SoundManager.instance.HecPlayEndJump(m_AudioSource);
    }
    #endregion
    private void Shake()
    {
        StartCoroutine(CameraShake.instance.Shake(0.1f));
    }

    void PlayAnimation(string name)
    {
        m_Animator.Play(name, 0, 0);
    }

    Vector3 GetDistanceToPlayer()
    {
        return m_Transform.position - player.position;
    }

    void InitStart()
    {
        // This runs once, after the first OnEnable; these copies are not refreshed when a pooled
        // boss is enabled again, unlike the Entity-scaled values in InitOnEnable.
        scaleDistanceSkill2 = data.scaleDistanceSkill2;
        // Skill 2 range is the camera width divided by scaleDistanceSkill2: borders 20 apart with
        // scale 2 give 10.
        distanceSkill2 = (GamePlayManager.instance.rightBorderCam.position - GamePlayManager.instance.leftBorderCam.position).magnitude / scaleDistanceSkill2;
        player = PlayerController.instance;   
        attackRange = data.attackRange;
        curAttackRange = attackRange;
        minTimeAttackPending = data.minTimeAttackPending;
        maxTimeAttackPending = data.maxTimeAttackPending;
        minTimeBorn = data.minTimeBorn;
        maxTimeBorn = data.maxTimeBorn;
        timeSkill2 = data.timeSkill2;
        minHecarimChild =data.minHecarimChild;
        maxHecarimChild = data.maxHecarimChild;
        minHecarimChildRage = data.minHecarimChildRage;
        maxHecarimChildRage = data.maxHecarimChildRage;
        timeBorn2Child = data.timeBorn2Child;  
        timeBorn2ChildRage = data.timeBorn2ChildRage;  
        rageMoveSpeed = data.rageMoveSpeed;
        rageMoveSpeedAnim = data.rageMoveSpeedAnim;
        rageAttackSpeedAnim = data.rageAttackSpeedAnim;
        timeTired = data.timeTired;
        orgScaleSlash = slashEffect.localScale;
    }

    void InitOnEnable()
    {
        bossState = HecarimState.Idle;
        rageState = RageState.None;
        isRage = false;
        gameObject.tag = "Enemy";
        Entity entity = GetComponent<Entity>(); 
        scaleSpeed = entity.scaleSpeed;
        // Move speed is scaled on each enable, then copied into curMoveSpeed, which IncreasePower
        // and ResetPower switch.
        moveSpeed = data.moveSpeed * scaleSpeed;
        curMoveSpeed = moveSpeed;
        RandomTimeBorn();   
        coinReward = (int)(data.coinReward * entity.scaleCoin);   
        soulReward = (int)(data.soulReward * entity.scaleSoul);   
        scaleSoul = entity.scaleSoul;
        scaleHP = entity.scaleHP;
        scaleDamage = entity.scaleDamage;
        scaleCoin = entity.scaleCoin;
        scaleArmor = entity.scaleArmor;
        block = new MaterialPropertyBlock();
        // The color captured here is what each flash resets to, and the ChangeColorIE call plays
        // one flash on spawn.
        orgColor = fillPhaseColor;
        StartCoroutine(ChangeColorIE());
    }

    void CacheComponent()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Animator = GetComponent<Animator>();
        m_Sprite = GetComponent<MeshRenderer>();
        m_AudioSource = GetComponent<AudioSource>();
        m_Mat = GetComponent<Renderer>();
        // The flash color is written through this shader property ID via a MaterialPropertyBlock.
        fillPhase = Shader.PropertyToID("_Black");
        m_Transform = transform;
    }
}

/*
 * Runs a boss that walks toward the player, strikes when in range and, every data.timeSkill
 * seconds, alternates a dash with a stone throw. Update steps the Idle and Move states each frame.
 * Attacks, dashes and throws move bossState away from those two, so walking, turning and new
 * skills pause until the OutAttack animation event or a coroutine's EndSkill brings it back. Each
 * coroutine re-checks bossState after its waits and stops if something else, such as Death,
 * changed it. OnEnable scales the BossBuffalo asset's stats by the Entity component each time the
 * object is enabled.
 */
using System.Collections;
using UnityEngine;

public class BossBuffaloController : PoolObject
{
    //DATA
    public BossBuffalo data;
    [SerializeField] private GameObject stone;          //stone prefab, PoolManager's bossStone
    [SerializeField] private GameObject skillHitBox;    //child with BossBuffaloSkill, active while dashing
    public BuffaloState bossState;
    private float scaleSpeed;
    private float scaleDamage;
    private float curMoveSpeed;
    private int coinReward;
    private int soulReward;
    private bool canAttack = true;
    private bool isNearPlayer;
    public bool isRage;
    private bool isDashNext = true;     //the skills take turns: dash, stones
    private float direction;    //-1: player on the right -- 1: player on the left
    private float timePendingSkill;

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
    private MaterialPropertyBlock block;

    //METHODS
    private void Awake()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Animator = GetComponent<Animator>();
        m_Sprite = GetComponent<MeshRenderer>();
        m_AudioSource = GetComponent<AudioSource>();
        m_Mat = GetComponent<Renderer>();
        // The shader property ID is looked up once here and reused by every color fade.
        fillPhase = Shader.PropertyToID("_Black");
        m_Transform = transform;
    }

    private void Start()
    {
        // The player is fetched in Start, after Awake and OnEnable have run, and is needed from
        // the first Update on.
        player = PlayerController.instance;
    }

    private void OnEnable()
    {
        bossState = BuffaloState.Idle;
        isRage = false;
        gameObject.tag = "Enemy";
        Entity entity = GetComponent<Entity>();
        scaleSpeed = entity.scaleSpeed;
        scaleDamage = entity.scaleDamage;
        // Rewards are cut to whole numbers by the int casts, e.g. 15 coins at scale 1.5 gives
        // 22.5, which becomes 22.
        curMoveSpeed = data.moveSpeed * scaleSpeed;
        coinReward = (int)(data.coinReward * entity.scaleCoin);
        soulReward = (int)(data.soulReward * entity.scaleSoul);
        // The skill timer starts at enable, so the first skill comes data.timeSkill seconds later.
        timePendingSkill = Time.time;
        block = new MaterialPropertyBlock();
    }

    private void Update()
    {
        // Rounded x of the unit vector from player to boss: a boss at (3,0,0) with the player at
        // the origin gives 1, so the player is on the left. When |x| is under 0.5 it rounds to 0,
        // and neither Moving nor SetDirection changes anything.
        direction = Mathf.Round((GetDistanceToPlayer().normalized).x);

        switch (bossState)
        {
            case BuffaloState.Idle:
                // isNearPlayer comes from the previous frame's CheckAttackPlayer, so Idle turns
                // into Move only after the player has left attack range.
                if(isNearPlayer == false)
                    SetStateMoving();
                break;

            case BuffaloState.Move:
                Moving();
                break;
        }

        // Skills start only from Move or Idle, so an attack, dash or throw is never cut off by the
        // next skill.
        if(bossState.In(BuffaloState.Move, BuffaloState.Idle))
        {
            SetDirection();
            CheckCanSkill();
        }

        // Checked again because CheckCanSkill may have just started a skill; in that case there is
        // no attack this frame.
        if(bossState.In(BuffaloState.Move, BuffaloState.Idle))
            CheckAttackPlayer();
    }

    void SetState(BuffaloState state, string anim)
    {
        bossState = state;
        // Velocity is zeroed on every state change so that a walk or dash does not carry into the
        // next state, and the clip restarts from time 0.
        m_Rigidbody.velocity = Vector3.zero;
        m_Animator.Play(anim, 0, 0);
    }

    void SetStateMoving()
    {
        SetState(BuffaloState.Move, "Move");
    }

    void Moving()
    {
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

    void CheckAttackPlayer()
    {
        if(GetDistanceToPlayer().magnitude <= data.attackRange)
        {
            isNearPlayer = true;
            // While moving it attacks at once; while idle it waits for the CanNextAttack cooldown.
            if((bossState == BuffaloState.Move) || ((bossState == BuffaloState.Idle) && canAttack))
            {
                SetState(BuffaloState.Attack, "Attack");
                SoundManager.instance.BufPlayAttack(m_AudioSource);
            }
        }
        else
        {
            isNearPlayer = false;
        }
    }

    //animation event: end of the attack clip
    void OutAttack()
    {
        SetState(BuffaloState.Idle, "Idle");
        StartCoroutine(CanNextAttack());
    }

    IEnumerator CanNextAttack()
    {
        canAttack = false;
        yield return new WaitForSeconds(Random.Range(data.minTimeAttackPending, data.maxTimeAttackPending));
        canAttack = true;
    }

    void CheckCanSkill()
    {
        // timePendingSkill is reset by EndSkill, so the interval counts from the end of the last
        // skill: with timeSkill 5 and a skill ending at t=20, the next one can start after t=25.
        if(Time.time - timePendingSkill > data.timeSkill)
        {
            if(isDashNext)
            {
                SetState(BuffaloState.StartDash, "StartDash");
                SoundManager.instance.BufPlayStartSkill2(m_AudioSource);
                StartCoroutine(Dash());
            }
            else
            {
                SetState(BuffaloState.Throwing, "Throw");
                SoundManager.instance.BufPlayStartThrow(m_AudioSource);
                StartCoroutine(ThrowStones());
            }
            // The turn flips when a skill starts, so the next skill is the other one even if this
            // one is cut off.
            isDashNext = !isDashNext;
        }
    }

    IEnumerator Dash()
    {
        yield return new WaitForSeconds(data.timeStartDash);
        // The windup is dropped if the state changed during it, e.g. by Death.
        if(bossState != BuffaloState.StartDash)
            yield break;

        // direction is updated every frame by Update, so the dash aims where the player is after
        // the windup; a direction of 0 dashes right.
        SetDirection();
        SetState(BuffaloState.Dashing, "Dash");
        m_Rigidbody.velocity = (direction > 0 ? Vector3.left : Vector3.right) * data.dashSpeed;
        skillHitBox.SetActive(true);
        SoundManager.instance.BufPlayDash(m_AudioSource);

        yield return new WaitForSeconds(data.timeDash);
        // The hitbox is switched off even if the state changed mid-dash, so it is never left
        // active.
        skillHitBox.SetActive(false);
        if(bossState == BuffaloState.Dashing)
            EndSkill();
    }

    IEnumerator ThrowStones()
    {
        yield return new WaitForSeconds(data.timeThrow);

        //one stone at the player, in rage three stones: left of, at and right of the player
        int first = isRage ? -1 : 2;
        int last = isRage ? 1 : 2;
        for(int cur = first; cur <= last; cur++)
        {
            if(bossState != BuffaloState.Throwing)
                yield break;
            ThrowStone(cur);
            // The wait also follows the last stone, so the skill ends timeBetweenStones after it.
            yield return new WaitForSeconds(data.timeBetweenStones);
        }

        if(bossState == BuffaloState.Throwing)
            EndSkill();
    }

    void ThrowStone(int curStone)
    {
        // The stone comes back inactive, so its fields are set before SetActive runs its OnEnable.
        GameObject go = PoolManager.instance.ReuseNotActive(stone, m_Transform.position, Quaternion.identity);
        BossBuffaloStone bossStone = go.GetComponent<BossBuffaloStone>();
        // The stone rises to heightStone above where the boss stands when throwing.
        bossStone.throwPos = m_Transform.position + Vector3.up * data.heightStone;
        bossStone.scaleDamge = scaleDamage;
        go.SetActive(true);
        bossStone.curStone = curStone;      //after OnEnable, which sets it to 2
        SoundManager.instance.BufPlayThrow(m_AudioSource);
    }

    void EndSkill()
    {
        SetStateMoving();
        timePendingSkill = Time.time;
    }

    public void SetStateRage()
    {
        isRage = true;
        // Rage changes only the walking speed; dash speed is not scaled.
        curMoveSpeed = data.rageMoveSpeed * scaleSpeed;
    }

    public void ChangeColor()
    {
        StartCoroutine(ChangeColorIE());
    }

    IEnumerator ChangeColorIE()
    {
        Color color = fillPhaseColor;
        while (true)
        {
            block.SetColor(fillPhase, color);
            m_Mat.SetPropertyBlock(block);
            // Each step moves every channel 0.06 toward 0 every 0.02 s, so a channel at 1.0
            // reaches black after 17 steps (about 0.34 s) and the loop ends.
            if (color.r == 0 && color.g == 0 && color.b == 0)
                break;
            yield return new WaitForSeconds(0.02f);
            color = new Color(Mathf.MoveTowards(color.r, 0f, 0.06f), Mathf.MoveTowards(color.g, 0f, 0.06f), Mathf.MoveTowards(color.b, 0f, 0.06f));
        }
    }

    public override void Death()
    {
        SetState(BuffaloState.Death, "Death");
        gameObject.tag = "Untagged";
        SoundManager.instance.BufPlayDie(m_AudioSource);
        StartCoroutine(AnimLedDeath());

        GamePlayManager.instance.EnemyDeath(m_Rigidbody.position, coinReward, soulReward, true);
        GamePlayManager.instance.IncToTalKillWave(false, true, gameObject);
    }

    IEnumerator AnimLedDeath()
    {
        yield return new WaitForSeconds(1.5f);
        // Six toggles, 0.2 s apart, leave the renderer as it started; Destroy runs 2.7 s after
        // death.
        for (int i = 0; i <= 5; i++)
        {
            m_Sprite.enabled = !m_Sprite.enabled;
            yield return new WaitForSeconds(0.2f);
        }
        Destroy();
    }

    Vector3 GetDistanceToPlayer()
    {
        // A vector from player to boss, not a distance: its magnitude is checked against attack
        // range and its x sign gives the direction.
        return m_Transform.position - player.position;
    }
}

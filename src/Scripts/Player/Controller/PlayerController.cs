/*
 * Drives the player character as a state machine over playerState. Update reads horizontal input
 * from UIPlayerMovement, plus keys or the public Button methods, and the CheckCan methods enter
 * Attack, Dash or Skill only when both the current state and a per-action flag allow it.
 * FixedUpdate then moves the Rigidbody along x for Move and Dash, clamped between clampXLeft and
 * clampXRight, and keeps position in step for PlayerManager and the ghosts. Every state change
 * plays its clip through PlayAnimation, which records the name copied by the afterimage ghosts.
 * Action flags are cleared when an action starts and restored through the Can methods and Init;
 * hit reactions arrive through the Damaged and SetState methods.
 */
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour {

    /// <summary>
    /// Static reference set in Awake, where a later instance overwrites an earlier one;
    /// PlayerManager and PlayerGhost read it.
    /// </summary>
    public static PlayerController instance;
    /// <summary>
    /// When true, PlayerInput skips the keyboard shortcuts, leaving the public Button methods as
    /// the way to act.
    /// </summary>
    public bool isBuild;
    public Player data;
    public float damage;
    [HideInInspector]
    public int curAttack;
    [HideInInspector]
    public int curSkill1;
    /// <summary>
    /// Time.time of the last attack start, compared with data.timeResetCombo to decide whether the
    /// combo restarts.
    /// </summary>
    private float timePending;
    private float horizontal;
    /// <summary>
    /// +1 or -1, chosen in SetStateDash from moveState and multiplied into the dash speed on each
    /// physics step.
    /// </summary>
    private int dashDirection;
    public MoveState moveState;
    public PlayerState playerState;
    public SkillState skillState;
    #region Ghost
    [SerializeField] GameObject playerGhost;
    /// <summary>
    /// Minimum seconds between ghost spawns while dashing or using a skill.
    /// </summary>
    [SerializeField] float time2Ghost;    
    string curAnimation;
    #endregion
    /// <summary>
    /// These two meshes are hidden and skill3 is shown between PlaySkill3 and StateEndSkill3.
    /// </summary>
    [SerializeField] GameObject mesh1;
    [SerializeField] GameObject mesh2;
    [SerializeField] GameObject skill3;
    #region Condition
    bool canSkill1 = true;
    bool canSkill2 = true;
    bool canSkill3 = true;
    bool canNextAttack = true;
    bool canDash = true;
    bool canGhost = true;
    /// <summary>
    /// Second gate on ghost spawning, toggled by CannotGhostSkill2 and CanGhostSkill2; a ghost
    /// spawns only while both this and canGhost are true.
    /// </summary>
    bool canGhostSkill2 = true;
    /// <summary>
    /// Bounds applied to every Move, Dash and forward-attack step; Init sets the left one to -10
    /// and SetClampMove copies both from the camera.
    /// </summary>
    public float clampXLeft;
    public float clampXRight;
    #endregion
    #region Ref
    UIPlayerMovement uiMovement;
    Animator m_Animator;        
    Transform m_Transform;       
    Rigidbody m_Rigidbody;
    AudioSource m_AudioSource;
    UIPlayerController uiControl;
    GamePlayManager gameManager;
    SoundManager soundManager;
    CameraFollow cam;
    [HideInInspector]
    public Vector3 position;
    #endregion
    /// <summary>
    /// Publishing the instance and caching components in Awake lets Start methods, this one
    /// included, use them.
    /// </summary>
    void Awake () {
        instance = this;
        CacheComponent();
    }

    void Start () {
        Init();
    }

    void Update () {
        // During the entrance, input, facing changes and ghost spawning are all skipped.
        if (playerState != PlayerState.Entrance) {
            PlayerInput();
        }
    }

    void FixedUpdate () {
        // Only Move and Dash get motion from here; attacks move through MoveFowardAttack.
        switch (playerState) {
            case PlayerState.Move:
                PlayerMove();
                break;
            case PlayerState.Dash:
                PlayerDash();
                break;
        }
    }

    void PlayerInput () {
        horizontal = uiMovement.Horizontal();
        if (!isBuild) {
            // GetKey, unlike the GetKeyDown used for the other actions, retries every frame while
            // C is held, so holding it chains attacks as soon as canNextAttack turns true.
            if (Input.GetKey(KeyCode.C)) {
                CheckCanAttack();
            }
            if (Input.GetKeyDown(KeyCode.W)) {
                CheckCanSkill1();
            }
            if (Input.GetKeyDown(KeyCode.E)) {
                CheckCanSkill2();
            }
            if (Input.GetKeyDown(KeyCode.R)) {
                CheckCanSkill3();
            }
            if (Input.GetKeyDown(KeyCode.Q)) {
                CheckCanDash();
            }
        }
        // Order matters: facing updates first, then Idle may switch to Move, then a ghost may
        // spawn if the state is Dash or Skill.
        CheckCanChangeDirection();
        CheckCanMove();
        CheckCanInitGhost();
    }

    public void SetValueMove (float value) {
        horizontal = value;
    }

    public void ButtonAttack () {
        CheckCanAttack();
    }

    public void ButtonDash () {
        CheckCanDash();
    }

    public void ButtonSkill1 () {
        CheckCanSkill1();
    }

    public void ButtonSkill2 () {
        CheckCanSkill2();
    }

    public void ButtonSkill3 () {
        CheckCanSkill3();
    }

    #region Idle
    /// <summary>
    /// Entering Idle also reopens attack input, so every path that ends here (no input while
    /// moving, OutAnimToIdle, binding release, EndSkill3) allows the next attack.
    /// </summary>
    void SetStateIdle () {
        playerState = PlayerState.Idle;
        PlayAnimation("Idle");
        CanNextAttack();
    }

    public void OutAnimToIdle () {
        SetStateIdle();
    }
    #endregion
    #region Move
    void PlayerMove () {
        // Releasing input ends Move at once; CheckCanMove re-enters Move from Idle on the next
        // input.
        if (horizontal == 0) {
            SetStateIdle();
            return;
        }
        // Example: position.x 2, horizontal 1, speedMove 5 and a 0.02 s physics step give x 2.1
        // before clamping; Time.deltaTime inside FixedUpdate returns the fixed step.
        float x = Mathf.Clamp(position.x + horizontal * data.speedMove * Time.deltaTime, clampXLeft, clampXRight);
        // Motion stays on the x axis: y is kept and z is forced to 0.
        m_Rigidbody.MovePosition(new Vector3(x, m_Rigidbody.position.y, 0));
        position = m_Rigidbody.position;
    }

    void SetStateMove (MoveState state) {
        playerState = PlayerState.Move;
        moveState = state;
        PlayAnimation("Move");
    }

    void CheckCanMove () {
        // Only Idle can start moving; in other states input just updates horizontal.
        if (playerState == PlayerState.Idle && Mathf.Abs(horizontal) > 0) {
            if (horizontal > 0) {
                SetStateMove(MoveState.Right);
            } else {
                SetStateMove(MoveState.Left);
            }
        }
    }

    void CheckCanChangeDirection () {
        // Facing follows the input except in the listed states, so the character does not turn
        // during an attack, dash, skill, knock, binding or death.
        if (!playerState.In(PlayerState.Dash, PlayerState.Skill, PlayerState.KnockDown,
                            PlayerState.Death, PlayerState.KnockUp, PlayerState.Binding, PlayerState.Attack)) {
            ChangeDirection();
        }
    }

    /// <summary>
    /// Zero input keeps the current facing and moveState; right faces yaw -90 and left yaw 90.
    /// </summary>
    void ChangeDirection () {
        if (horizontal > 0) {
            moveState = MoveState.Right;
            m_Transform.eulerAngles = new Vector3(0, -90, 0);
        } else if (horizontal < 0) {
            moveState = MoveState.Left;
            m_Transform.eulerAngles = new Vector3(0, 90, 0);
        }
    }
    #endregion
    #region Attack
    void CheckCanAttack () {
        // Blocked by hit, knock, skill, binding and death states; Idle, Move, Attack and Dash
        // allow it when canNextAttack is set.
        if (canNextAttack && !playerState.In(PlayerState.Behit, PlayerState.Skill, PlayerState.KnockDown,
            PlayerState.KnockUp, PlayerState.Death, PlayerState.Binding)) {
            // The combo restarts when the last attack began at least data.timeResetCombo seconds
            // ago, or once curAttack passes 5. Example: after Attack3 with timeResetCombo 1, a
            // press 1.2 s later resets to 0 and plays Attack1, while a press 0.5 s later plays
            // Attack4.
            if ((curAttack > 0 && (Time.time - timePending) >= data.timeResetCombo) || curAttack > 5) {
                curAttack = 0;
            }
            SetStateAttack();
        }
    }
    
    /// <summary>
    /// Besides outside callers, SetStateIdle and SetStateDash call this.
    /// </summary>
    public void CanNextAttack () {
        canNextAttack = true;
    }

    void IncCurAttack () { //AnimationEvent
        curAttack += 1;
    }

    /// <summary>
    /// ChangeDirection is called directly, so the attack turns to the input even in states where
    /// CheckCanChangeDirection would not; canNextAttack stays false until reopened, so one press
    /// starts one step.
    /// </summary>
    void SetStateAttack () {
        canNextAttack = false;
        ChangeDirection();
        curAttack += 1;
        playerState = PlayerState.Attack;
        timePending = Time.time;
        PlayAnimation("Attack" + curAttack);
    }

    /// <summary>
    /// Steps data.distanceFowardAttack units at once in the facing direction, within the bounds;
    /// any moveState other than Right moves left.
    /// </summary>
    public void MoveFowardAttack () {
        if (moveState == MoveState.Right) {
            float x = Mathf.Clamp(position.x + data.distanceFowardAttack, clampXLeft, clampXRight);
            m_Rigidbody.MovePosition(new Vector3(x, m_Rigidbody.position.y, 0));
        } else {
            float x = Mathf.Clamp(position.x - data.distanceFowardAttack, clampXLeft, clampXRight);
            m_Rigidbody.MovePosition(new Vector3(x, m_Rigidbody.position.y, 0));
        }
        position = m_Rigidbody.position;
    }
    #endregion
    #region Dash
    void CheckCanDash () {
        // A dash can cut into Move, Idle or an attack, but needs canDash, which stays false until
        // CanDash is called.
        if (playerState.In(PlayerState.Move, PlayerState.Idle, PlayerState.Attack) && canDash) {
            SetStateDash();
        }
    }

    void SetStateDash () {
        // Facing is refreshed first so dashDirection follows the current input rather than the
        // previous moveState.
        ChangeDirection();
        playerState = PlayerState.Dash;
        if (moveState == MoveState.Right) {
            dashDirection = 1;
        } else {
            dashDirection = -1;
        }
        PlayAnimation("Dash");
        StartCoroutine(CountDownDash());
        // The next attack starts again from Attack1, and attack input is reopened.
        curAttack = 0;
        CanNextAttack();
        canDash = false;
        gameManager.IncDash();
    }

    /// <summary>
    /// Calls uiControl.CoolDownDash 0.5 s after the dash starts; canDash itself comes back only
    /// through CanDash.
    /// </summary>
    IEnumerator CountDownDash () {
        yield return new WaitForSeconds(0.5f);
        uiControl.CoolDownDash();
    }

    /// <summary>
    /// Nothing here ends the dash; it runs on each physics step until something replaces the Dash
    /// state. Example: speedDash 20 and a 0.02 s step move 0.4 units.
    /// </summary>
    void PlayerDash () {
        float x = Mathf.Clamp(position.x + dashDirection * data.speedDash * Time.deltaTime, clampXLeft, clampXRight);
        m_Rigidbody.MovePosition(new Vector3(x, m_Rigidbody.position.y, 0));
        position = m_Rigidbody.position;
    }

    public void CanDash () {
        canDash = true;
    }
    #endregion
    #region Ghost
    void InitGhost () {
        if (canGhost && canGhostSkill2) {
            StartCoroutine(InitGhostCountDown());
        }
    }

    /// <summary>
    /// canGhost blocks further spawns for time2Ghost seconds; if the pool returns no object, the
    /// flag is restored at once and the next frame tries again.
    /// </summary>
    IEnumerator InitGhostCountDown () {
        canGhost = false;
        GameObject ghost = PoolManager.instance.ReuseActive(playerGhost);
        if (ghost != null) {
            // The ghost receives the current position, clip name and layer 0 normalized time, so
            // it starts from the same point of the same clip.
            ghost.GetComponent<PlayerGhost>().Init(position, curAnimation, m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
            yield return new WaitForSeconds(time2Ghost);
        }
        canGhost = true;
    }

    void CheckCanInitGhost () {
        // Checked every Update, so ghosts trail only dashes and skills, spaced by time2Ghost.
        if (playerState.In(PlayerState.Dash, PlayerState.Skill)) {
            InitGhost();
        }
    }

    void CannotGhostSkill2 () {
        canGhostSkill2 = false;
    }

    void CanGhostSkill2 () {
        canGhostSkill2 = true;
    }
    #endregion
    #region Skill1
    void CheckCanSkill1 () {
        if (!playerState.In(PlayerState.Behit, PlayerState.Skill, PlayerState.KnockDown,
            PlayerState.KnockUp, PlayerState.Death, PlayerState.Binding) && canSkill1) {
            SetStateSkill1();
        }
    }

    /// <summary>
    /// canSkill1 stays false until CanSkill1 is called; the coroutine only notifies the UI after 2
    /// s.
    /// </summary>
    void SetStateSkill1 () {
        playerState = PlayerState.Skill;
        skillState = SkillState.Skill1;
        PlayAnimation("Skill1");
        canSkill1 = false;
        StartCoroutine(CountDownSkill1());
        gameManager.IncSkill();
    }

    IEnumerator CountDownSkill1 () {
        yield return new WaitForSeconds(2);
        uiControl.CoolDownSkill1();
    }

    public void CanSkill1 () {
        canSkill1 = true;
    }   

    public void IncCurSkill1 () { //AnimationEvent
        // Cycles 1, 2, 3, 1: at 3 it wraps to 0 and is then incremented to 1, keeping curSkill1 -
        // 1 within 0 to 2.
        if (curSkill1 == 3) {
            curSkill1 = 0;
        }
        curSkill1 += 1;        
    }
    #endregion
    #region Skill2
    void CheckCanSkill2 () {
        if (!playerState.In(PlayerState.Behit, PlayerState.Skill, PlayerState.KnockDown,
            PlayerState.KnockUp, PlayerState.Death, PlayerState.Binding) && canSkill2) {
            SetStateSkill2();
        }
    }

    void SetStateSkill2 () {
        playerState = PlayerState.Skill;
        skillState = SkillState.Skill2;
        PlayAnimation("Skill2");
        canSkill2 = false;
        StartCoroutine(CountDownSkill2());
        gameManager.IncSkill();
    }

    IEnumerator CountDownSkill2 () {
        yield return new WaitForSeconds(1.5f);
        uiControl.CoolDownSkill2();
    }

    public void CanSkill2 () {
        canSkill2 = true;
    }
    #endregion
    #region Skill3
    void CheckCanSkill3 () {
        if (!playerState.In(PlayerState.Behit, PlayerState.Skill, PlayerState.KnockDown,
            PlayerState.KnockUp, PlayerState.Death, PlayerState.Binding) && canSkill3) {
            SetStateSkill3();
        }
    }

    void SetStateSkill3 () {
        playerState = PlayerState.Skill;
        skillState = SkillState.Skill3;
        PlayAnimation("Skill3");
        // Unlike Skill1 and Skill2, no timer starts here; the UI cooldown starts in
        // StartCountDownSkill3, reached from EndSkill3 or an animation event.
        canSkill3 = false;
        gameManager.IncSkill();
    }

    void StartCountDownSkill3 () { //AnimationEvent
        uiControl.CoolDownSkill3();
    }

    /// <summary>
    /// Swaps the two body meshes for the skill3 object; StateEndSkill3 reverses the swap, so the
    /// two are meant to run as a pair.
    /// </summary>
    public void PlaySkill3 () { //AnimationEvent
        mesh1.SetActive(false);
        mesh2.SetActive(false);
        skill3.SetActive(true);        
    }

    public void StateEndSkill3 () { //AnimationEvent
        PlayAnimation("Skill3End");
        mesh1.SetActive(true);
        mesh2.SetActive(true);
        skill3.SetActive(false);
    }

    /// <summary>
    /// Starts the Skill3 UI cooldown and returns to Idle, which also reopens attacks.
    /// </summary>
    void EndSkill3 () {
        StartCountDownSkill3();
        SetStateIdle();
    }

    public void CanSkill3 () {
        canSkill3 = true;
    }
    #endregion
    #region Behit
    /// <summary>
    /// Ignored during a skill or binding; otherwise any state, an attack included, turns into
    /// Behit.
    /// </summary>
    public void DamagedByAttack () {
        if (!playerState.In(PlayerState.Skill, PlayerState.Binding)) {
            SetStateBehit();
        }
    }

    public void DamagedBySkill () {
        if (!playerState.In(PlayerState.Skill, PlayerState.Binding )) {
            SetStateKnockDown();
        }
    }

    /// <summary>
    /// Only skills protect from silk; if the player is already bound, SetStateBinding does not
    /// restart the timer.
    /// </summary>
    public void DamagedBySilk (float timeBinding) {
        if (!playerState.In(PlayerState.Skill)) {
            SetStateBinding(timeBinding);
        }
    }
    #endregion
    #region Death
    /// <summary>
    /// Death is set without any state check, and FailedGame runs as a coroutine on this object.
    /// </summary>
    public void Death () {
        playerState = PlayerState.Death;
        PlayAnimation("Death");
        StartCoroutine(gameManager.FailedGame());
    }
    #endregion
    #region Binding
    void SetStateBinding (float timeBinding) {
        // Repeated silk hits while bound neither stack coroutines nor extend the binding time.
        if (playerState != PlayerState.Binding) {
            StartCoroutine(ReleaseBindingSpider(timeBinding));
        }
    }

    IEnumerator ReleaseBindingSpider (float timeBinding) {
        playerState = PlayerState.Binding;
        // Depends on the hierarchy: the first child of this transform's fifth child is the object
        // shown while bound.
        m_Transform.GetChild(4).GetChild(0).gameObject.SetActive(true);
        PlayAnimation("Idle");
        yield return new WaitForSeconds(timeBinding);
        m_Transform.GetChild(4).GetChild(0).gameObject.SetActive(false);
        // If another state replaced Binding during the wait, such as Death, that state is kept.
        if (playerState == PlayerState.Binding) {
            SetStateIdle();
        }
    }
    #endregion
    public void SetStateBehit () {
        playerState = PlayerState.Behit;
        PlayAnimation("Behit");
    }

    public void SetStateKnockDown () {
        playerState = PlayerState.KnockDown;
        PlayAnimation("KnockDown");
    }

    public void SetStateKnockUp () {
        playerState = PlayerState.KnockUp;
        PlayAnimation("KnockUp");
    }

    /// <summary>
    /// Every clip restarts from time 0 on layer 0, even when it is already playing, and its name is
    /// kept for the ghosts.
    /// </summary>
    void PlayAnimation (string name) {
        curAnimation = name;
        m_Animator.Play(name, 0, 0f);
    }

    void CameraShakeOnce (float duration) { //AnimationEvent
        StartCoroutine(CameraShake.instance.Shake(duration));
    }

    void AudioPlayMove () { //ANimationEvent                
        soundManager.PlayerMove();
    }

    void AudioPlayAttack () { //AnimationEvent 
        soundManager.PlayerAttack();
    }

    void AudioPlayStartSkill1 () { //AnimationEvent
        soundManager.PlayerStartSkill1();
    }

    void AudioPlaySkill1 () { //AnimationEvent
        soundManager.PlayerPlaySkill1();
    }

    void AudioPlaySkill2 () { //AnimationEvent
        soundManager.PlayerSkill2();
    }

    void AudioStartSkill3 () {
        soundManager.PlayerStartSkill3();
    }

    void AudioPlayHit () { //AnimationEvent
        soundManager.PlayerBehit();
    }

    void AudioAttack4 () { //AnimationEvent
        soundManager.PlayerAttack4();
    }

    void AudioDash () { //AnimationEvent
        soundManager.PlayerDash();
    }

    void AudioEntrance () {
        soundManager.PlayerEntrance();
    }

    /// <summary>
    /// Resets every action flag and reads the shared managers; clampXRight keeps its serialized
    /// value until SetClampMove runs.
    /// </summary>
    void Init () {
        position = m_Rigidbody.position;
        uiControl = UIPlayerController.instance;
        cam = CameraFollow.instance;
        gameManager = GamePlayManager.instance;
        uiMovement = UIPlayerMovement.instance;
        soundManager = SoundManager.instance;
        clampXLeft = -10;
        canSkill1 = true;
        canSkill2 = true;
        canSkill3 = true;
        canNextAttack = true;
        canDash = true;
    }

    /// <summary>
    /// Replaces both bounds, including the -10 set in Init, with the camera's x limits.
    /// </summary>
    public void SetClampMove () {
        clampXLeft = cam.xLeft;
        clampXRight = cam.xRight;
    }

    void CacheComponent () {
        m_Animator = GetComponent<Animator>();
        m_Rigidbody = GetComponent<Rigidbody>();
        m_AudioSource = GetComponent<AudioSource>();
        m_Transform = transform;
    }
}

/*
 * Controls a thrown enemy that bounces, chases the player and explodes. Init puts it in Throwing
 * on every enable. Its first ground contact gives an upward jump impulse and switches to Jumping,
 * and the next one turns it toward the player and starts Move. While moving, Update slides the
 * Rigidbody straight at the player, and once in range it enters the Death state with the
 * "Explosive" animation. Death, when invoked, plays sound and particles, hides the mesh, counts
 * the kill and calls Destroy after one second. MaokaiCManager reads enemyState and calls
 * ChangeColor and SetStateExplosion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MaokaiCController : PoolObject
{
    public EnemySkeleton data;
    float moveSpeed;
    float attackRange;
    float forceJump;
    public EnemyState enemyState;

    [SerializeField] ParticleSystem explosion;

    Rigidbody m_Rigidbody;
    Transform m_Transform;
    Animator m_Animator;
    MeshRenderer m_Mesh;
    AudioSource m_AudioSource;
    PlayerController player;
    Renderer m_Mat;

    int fillPhase;
    [SerializeField] Color fillPhaseColor;
    Color orgColor;
    MaterialPropertyBlock block;

    private void Awake()
    {
        CacheComponent();
    }

    private void OnEnable()
    {
        Init();
        SetDirection();
    }

    private void Update()
    {
        // Only Move does work here; Throwing, Jumping and Death rely on collisions and other
        // calls.
        if (enemyState == EnemyState.Move)
        {
            Moving();
            CheckAttackPlayer();
        }
    }

    void SetStateMoving()
    {
        enemyState = EnemyState.Move;
        PlayAnimation("Move");
    }

    void Moving()
    {
        // The conversion to Vector2 drops z, so each step puts the body at z 0 and moves it up to
        // moveSpeed * deltaTime in a straight line, vertical movement included.
        Vector2 destination = Vector2.MoveTowards(m_Rigidbody.position, player.position, moveSpeed * Time.deltaTime);
        m_Rigidbody.MovePosition(destination);
    }

    void SetDirection()
    {
        // Faces the opposite way from the base skeleton rule: with the player on the left, it
        // turns 180 degrees.
        float direction = GetDistanceToPlayer().normalized.x;
        if (direction > 0)
        {
            m_Transform.eulerAngles = new Vector3(0, 180f, 0);
        }
        else if (direction < 0)
        {
            m_Transform.eulerAngles = Vector3.zero;
        }
    }

    void CheckAttackPlayer()
    {
        // Checked only while moving. Reaching range switches to Death, which stops Update and
        // makes the manager ignore further hits.
        if(GetDistanceToPlayer().magnitude <= attackRange)
        {
            SetStateExplosion();
        }
    }

    public void ChangeColor()
    {
        PoolManager.instance.ReuseHitSlash(m_Transform.position);
        StartCoroutine(ChangeColorIE());
    }   

    public IEnumerator ChangeColorIE()
    {
        block.SetColor(fillPhase, fillPhaseColor);
        m_Mat.SetPropertyBlock(block);

        while (true)
        {
            // Same flash as the skeleton controller: channels drop 0.06 every 0.02 s until all are
            // zero, then the field is restored.
            fillPhaseColor = new Color(Mathf.MoveTowards(fillPhaseColor.r, 0, 0.06f),
                                       Mathf.MoveTowards(fillPhaseColor.g, 0, 0.06f),
                                       Mathf.MoveTowards(fillPhaseColor.b, 0, 0.06f));
            block.SetColor(fillPhase, fillPhaseColor);
            m_Mat.SetPropertyBlock(block);
            yield return new WaitForSeconds(.02f);

            if (fillPhaseColor.r == 0 && fillPhaseColor.g == 0 && fillPhaseColor.b == 0)
            {
                fillPhaseColor = orgColor;
                break;
            }
        }
    }

    public void SetStateExplosion()
    {
        // This state only marks the explosion; kill counting happens in Death.
        enemyState = EnemyState.Death;
        PlayAnimation("Explosive");
    }

    public override void Death()
    {
        SoundManager.instance.EnemyPlayExplosion(m_AudioSource);
        explosion.Play();
        m_Mesh.enabled = false;
        // No coin or soul reward is reported; only the wave kill count changes, and only in the
        // Play state.
        if(GamePlayManager.instance.gameState == GameState.Play)
            GamePlayManager.instance.IncToTalKillWave(GetComponent<Entity>().isBorn, false, gameObject);
        StartCoroutine(DestroyExplosion());
    }

    IEnumerator DestroyExplosion()
    {
        yield return new WaitForSeconds(1f);
        Destroy();
    }

    void PlayAnimation(string name)
    {
        m_Animator.Play(name, 0, 0);
    }

    Vector3 GetDistanceToPlayer()
    {
        return (m_Transform.position - player.position);
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Ground")
        {
            if(enemyState == EnemyState.Throwing)
            {
                // First landing after the throw: bounce straight up with forceJump.
                enemyState = EnemyState.Jumping;
                m_Rigidbody.AddForce(new Vector2(0, forceJump), ForceMode.Impulse);
            }
            else if(enemyState == EnemyState.Jumping)
            {
                // Second landing: turn toward the player and start chasing.
                SetDirection();
                SetStateMoving();
            }
        }
    }

    private void Init()
    {
        player = PlayerController.instance;
        moveSpeed = data.moveSpeed * GetComponent<Entity>().scaleSpeed;
        attackRange = data.attackRange;
        forceJump = data.forceJump;
        // Every reuse starts over in Throwing and waits for the ground contacts handled in
        // OnCollisionEnter.
        enemyState = EnemyState.Throwing;
        m_Mesh.enabled = true;
        m_Mat = GetComponent<Renderer>();
        block = new MaterialPropertyBlock();
        orgColor = fillPhaseColor;
        fillPhase = Shader.PropertyToID("_Black");
        StartCoroutine(ChangeColorIE());
    }

    void CacheComponent()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Animator = GetComponent<Animator>();
        m_Mesh = GetComponent<MeshRenderer>();
        m_AudioSource = GetComponent<AudioSource>();
        m_Transform = transform;
    }
}

/*
 * Drives a pooled stone thrown by the Buffalo boss: it rises toward throwPos, flies at a captured
 * player position, then lands and stays until the sword breaks it. OnEnable resets all state, so
 * throwPos and scaleDamge must be set before activation. Rotation runs in Update and movement in
 * FixedUpdate, both only while rising or thrown. A thrown stone that touches the player deals
 * damage, shakes the camera and calls Destroy.
 */
using UnityEngine;

public class BossBuffaloStone : PoolObject
{
    //TYPE
    public StoneState stoneState;

    //DATA
    [SerializeField] private BossBuffalo data;
    [SerializeField] private float speedRotate;
    [SerializeField] private float speedMoveUp;
    [SerializeField] private float speedMoveThrow;
    [SerializeField] private AudioSource m_AudioSource;
    public Vector3 throwPos;
    public int curStone;
    /// <summary>
    /// Static, so every stone shares it, and stones thrown together aim around one sampled player
    /// position.
    /// </summary>
    private static Vector3 playerPos;
    
    //COMPONENTS
    private Transform m_Transform;

    //VARIABLES
    private float health = 3;
    private float speedMove;
    private float dmgStone;
    private float distance2Stone;
    private Vector3 targetPos;
    public float scaleDamge;

    //METHODS
    private void Awake()
    {
        m_Transform = transform;
        m_AudioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        // This resets to 2 on each enable, so any other value only counts if it is assigned after
        // enabling and before the stone reaches throw height.
        curStone = 2;
        health = 3;
        dmgStone = data.dmgStone * scaleDamge;
        speedMove = speedMoveUp;
        targetPos = throwPos;
        distance2Stone = data.distance2Stone;
        stoneState = StoneState.Up;
    }

    private void Update()
    {
        if(stoneState.In(StoneState.Up, StoneState.Throw))
            Rotate();
    }

    private void FixedUpdate()
    {
        if(stoneState.In(StoneState.Up, StoneState.Throw))
            Move();
    }

    private void Rotate()
    {
        m_Transform.Rotate(0, 0, speedRotate * Time.deltaTime);
    }

    private void Move()
    {
        m_Transform.position = Vector3.MoveTowards(m_Transform.position, targetPos, speedMove * Time.deltaTime);

        // MoveTowards returns the target exactly once it is within one step, so this equality
        // holds on arrival.
        if(m_Transform.position.y == targetPos.y)
        {//na mesma altura
            if(stoneState == StoneState.Up)
            {
                stoneState = StoneState.Throw;    
                speedMove = speedMoveThrow;
                
                // Only stones numbered -1 or 2 resample the player. Stone 2 aims straight at that
                // point, and the others are offset sideways: curStone 1 with distance2Stone 3 and
                // player x 5 targets x 8, 0.6 above the player.
                if(curStone == -1 || curStone == 2)
                    playerPos = PlayerController.instance.position;

                if(curStone == 2)
                    targetPos = new Vector3(playerPos.x, playerPos.y + 0.6f, 0);
                else
                    targetPos = new Vector3(playerPos.x + (curStone * distance2Stone), playerPos.y + 0.6f, 0);
            }
            else
            {
                stoneState = StoneState.Grounded;
                SoundManager.instance.BufStoneGrounded(m_AudioSource);
                StartCoroutine(CameraShake.instance.Shake(0.1f));
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Player" && stoneState == StoneState.Throw)
        {
            PlayerManager player = col.GetComponent<PlayerManager>();
            player.DamagedBySkillBoss(dmgStone);
            StartCoroutine(CameraShake.instance.Shake(0.1f));
            Destroy();
        }

        // A grounded stone takes three sword hits before Destroy.
        if(col.gameObject.tag == "Sword" && stoneState == StoneState.Grounded)
        {
            health--;
            if(health <= 0)
                Destroy();
        }
    }
}

/*
 * Moves the skill-3 object toward targetPos each frame, then slows it, starts the next skill once,
 * and destroys it on arrival. Every check compares x only, in the direction given by isRight. For
 * example, moving right to target x 10 with xSpeedSlow 2 and xNextSkill 1: at x ≥ 8 the speed
 * drops to speedSlow, at x ≥ 9 PlaySkill3 is called, and at x ≥ 10 the object is destroyed.
 * Enemies it touches on the way take skill-3 damage.
 */
using UnityEngine;

public class PlayerSkill3_Old : MonoBehaviour
{
    [SerializeField] private Transform shadow;

    [SerializeField] private float speedSkill;

    [SerializeField] private float speedSlow;

    [SerializeField] private float xSpeedSlow;
    
    [SerializeField] private float xNextSkill;

    public Vector3 targetPos;

    public bool isRight;

    public int curSkill3;

    private PlayerManager manager;
    private Transform m_Transform;

    private float curXPos;

    /// <summary>
    /// Ensures PlaySkill3 is triggered at most once per object.
    /// </summary>
    private bool canNextSkill = true;

    private void Awake()
    {
        m_Transform = transform;
    }
    
    private void Start()
    {
        manager = PlayerManager.instance;
        if (!isRight)
        {
            // The shadow is mirrored on x when the skill moves left.
            shadow.localScale = new Vector3(-1, 1, 1);
        }
    }

    private void Update()
    {
        m_Transform.position = Vector3.MoveTowards(m_Transform.position, targetPos, speedSkill*Time.deltaTime);
        curXPos = m_Transform.position.x;
        if (isRight)
        {
            if (curXPos >= targetPos.x - xSpeedSlow)
            {
                // This overwrites speedSkill, so the slower speed stays for the rest of the
                // object's life.
                speedSkill = speedSlow;
            }

            if (curXPos >= targetPos.x - xNextSkill && canNextSkill)
            {
                canNextSkill = false;
                PlayerController.instance.PlaySkill3();
            }

            if (curXPos >= targetPos.x)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            if (curXPos <= targetPos.x + xSpeedSlow)
            {
                speedSkill = speedSlow;
            }
            
            if (curXPos <= targetPos.x + xNextSkill && canNextSkill)
            {
                canNextSkill = false;
                PlayerController.instance.PlaySkill3();
            }
            
            if (curXPos <= targetPos.x)
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            var enemy = col.gameObject.GetComponent<IEnemyDamagedBySkill>();
            enemy.DamagedBySkill(manager.CaculateDamageSKill(3), false);
        }
    }
}

/*
 * A pooled arrow launched by an impulse and turned each frame to point along its velocity. On
 * enable it clears velocity and applies data.forceArrow as given when its right axis points to +x,
 * mirrored in x otherwise, recording yaw 0 or 180. It returns itself when it hits a Player-tagged
 * collider, which takes data.damage times scaleDamage, or when it touches Ground.
 */
using UnityEngine;

public class Enemy6SkeletonAttack : PoolObject
{
    [SerializeField]
    EnemySkeleton data;

    Vector3 forceArrow;

    [SerializeField]
    private float damage;
    public float scaleDamage;

    private Transform m_Transform ;
    private Rigidbody m_Rigidbody;
    float yAngel;

    void Awake()
    {
        forceArrow = data.forceArrow;
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Transform = transform;
    }

    void OnEnable()
    {
        damage = data.damage * scaleDamage;
        float dir = m_Transform.right.normalized.x;

        m_Rigidbody.velocity = Vector3.zero;
    
        if(dir > 0)
        {
            m_Rigidbody.AddForce(forceArrow,ForceMode.Impulse);
            yAngel = 0;
        }
        else
        {
            m_Rigidbody.AddForce(new Vector3(-forceArrow.x, forceArrow.y, 0),ForceMode.Impulse);
            yAngel = 180;
        }
    }

    void Update()
    {
        if(m_Rigidbody.velocity.x != 0)
        {
            // The pitch in degrees is atan(vy / |vx|) divided by PI/180; the absolute value keeps
            // the sign right for both yaws. Example: velocity (-4, 4) gives 45 degrees, nose up.
            // The step is skipped when vx is 0, avoiding division by zero.
            float angle = Mathf.Atan(m_Rigidbody.velocity.y / Mathf.Abs(m_Rigidbody.velocity.x)) / (Mathf.PI / 180);
            m_Transform.localEulerAngles = new Vector3(0, yAngel, angle);
        }
    }
    
    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Player")
        {
            PlayerManager player = col.GetComponent<PlayerManager>();
            player.DamagedByAttack(damage);
            Destroy();
        }
        else if(col.gameObject.tag == "Ground")
        {
            Destroy();
        }
    }
}

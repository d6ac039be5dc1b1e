/*
 * A pooled magic bolt. Each enable recomputes damage as data.damage times scaleDamage, which the
 * spawner sets before activation. The bolt then flies along its negative local right axis at
 * data.speedMagic. It returns itself through Destroy after 2 seconds, or on its first touch of a
 * Player-tagged collider, which takes the damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy5SkeletonAttack : PoolObject
{
    [SerializeField]
    private EnemySkeleton data;

    private float speedMagic;
    public float damage;
    public float scaleDamage;

    private Rigidbody ri;

    void Awake()
    {
        speedMagic = data.speedMagic;
        ri = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        damage = data.damage * scaleDamage;
        ri.velocity = -transform.right * speedMagic;

        // Velocity was already taken from the spawn rotation above. This only sets the yaw to 180
        // when that right axis pointed toward +x, and to 0 otherwise.
        if (transform.right.x > 0) transform.localEulerAngles = new Vector3(0,180,0);
        else transform.localEulerAngles = new Vector3(0,0,0);
        

        StartCoroutine(DestroyAttack());
    }

    IEnumerator DestroyAttack()
    {
        yield return new WaitForSeconds(2f);
        Destroy();
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Player")
        {
            PlayerManager player = col.GetComponent<PlayerManager>();
            player.DamagedByAttack(damage);
            Destroy();
        }
    }
}

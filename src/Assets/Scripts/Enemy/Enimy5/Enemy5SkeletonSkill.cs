/*
 * A pooled, stationary skill effect. On enable it zeroes its Rigidbody velocity, sets damage to
 * data.damage times scaleDamage and schedules its return after 2 seconds. The first Player-tagged
 * collider touching it takes twice that damage through DamagedBySkill, which ends it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy5SkeletonSkill : PoolObject
{
    [SerializeField]
    private EnemySkeleton data;

    public float damage;
    public float scaleDamage;

    private Rigidbody ri;

    void Awake()
    {
        ri = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        ri.velocity = Vector3.zero;
        damage = data.damage * scaleDamage;
        StartCoroutine(DestroySkill());
    }

    IEnumerator DestroySkill()
    {
        yield return new WaitForSeconds(2f);
        Destroy();
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Player")
        {
            PlayerManager player = col.GetComponent<PlayerManager>();
            player.DamagedBySkill(2 * damage);
            Destroy();
        }
    }
}

/*
 * A pooled silk shot that binds the player. Enabling it sets silkDmg to data.damage times
 * scaleDamage and sends it along its right axis at data.silkSpeed. It returns itself after 4
 * seconds, or on touching a Player-tagged collider, which gets the damage and
 * data.timeBindingPlayer through DamagedBySilk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpiderMSilk : PoolObject
{
    [SerializeField]
    private EnemySkeleton data;
    private float silkSpeed;

    [SerializeField]
    private float silkDmg;

    // This time enemy binding player
    private float timeBindingPlayer;

    public float scaleDamage;

    private Rigidbody ri;
    void Awake()
    {
        silkSpeed = data.silkSpeed;
        timeBindingPlayer = data.timeBindingPlayer;
        ri = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        silkDmg = data.damage * scaleDamage;
        ri.velocity = transform.right * silkSpeed;

        // The yaw is 0 only when right.x is exactly 1, otherwise 180. Velocity is already set, so
        // this changes only the look.
        if(transform.right.x == 1)
        transform.localEulerAngles = new Vector3(0,0,0);
        else transform.localEulerAngles = new Vector3(0,180,0);
        
        StartCoroutine(DestroyAttack());
    }

    IEnumerator DestroyAttack()
    {
        yield return new WaitForSeconds(4f);
        Destroy();
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Player")
        {
            PlayerManager player = col.GetComponent<PlayerManager>();
            player.DamagedBySilk(silkDmg, timeBindingPlayer);
            Destroy();
        }
    }
}

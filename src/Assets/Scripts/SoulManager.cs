/*
 * Moves a pooled soul effect along a quadratic Bezier curve from where it was enabled to the
 * player, then removes it after a delay. OnEnable resets the start point, a control point 5 units
 * above it and the progress. FixedUpdate advances progress and, on reaching the end, starts the
 * removal coroutine once, guarded by check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoulManager : PoolObject
{
    [SerializeField] float speedSoul;

    Transform m_Transform;
    Vector3 p0;
    Vector3 p1;
    float time;
    [SerializeField] float timeDestroy;

    Vector3 offset=new Vector3(0,1,0);
    bool check=true;

    void Awake() {
        m_Transform = transform;
        GetComponent<ParticleSystem>().Play();
    }

    private void OnEnable() {
        p0 = m_Transform.position;
        p1 = p0 + new Vector3(0, 5, 0);
        time = 0;

        check = true;
    }

    private void FixedUpdate() {
        // Inside FixedUpdate Time.deltaTime is the fixed step, so with speedSoul 2 and a 0.02 step
        // progress gains 0.04 per step and reaches 1 after 25 steps.
        time += speedSoul * Time.deltaTime;
        
        if (time > 1) {
            time = 1;
        }

        m_Transform.position = CalculateBezierPoint(time, p0, p1, PlayerController.instance.position + offset);

        if(check && time == 1)
        {
            check = false;
            StartCoroutine(DestroySoul());
        }
    }

    IEnumerator DestroySoul() 
    {
        yield return new WaitForSeconds(timeDestroy);

        Destroy();
    }

    private void OnTriggerEnter(Collider col) {
        if(col.gameObject.tag=="Player")
        {
            
        }
    }

    private Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2) {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;

        Vector3 p = uu * p0;
        p += 2 * u * t * p1;
        p += tt * p2;
        return p;
    }
}

/*
 * Two coroutines jitter this object's local x and y around the position it had when the coroutine
 * began, picking uniform offsets within plus or minus a magnitude each frame until duration
 * seconds have elapsed. Shake uses magnitudeAttack and ShakeBuf uses magnitudeBuf_Start. The
 * singleton is set in Awake but the cached transform only in Start, so the coroutines need Start
 * to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public static CameraShake instance;

    [SerializeField]
    private float magnitudeAttack;

    [SerializeField]
    private float durationAttack;

    [SerializeField]
    private float magnitudeBuf_Start;

    Transform m_Transform;
    void Awake()
    {
        instance = this;   
    }
    void Start()
    {
        m_Transform = transform;
    }

    public IEnumerator Shake (float duration)
    {
        Vector3 originalPos = m_Transform.localPosition;
        float elapsed = 0;

        while(elapsed < duration)
        {
            float x  = Random.Range(-magnitudeAttack, magnitudeAttack) + originalPos.x;
            float y = Random.Range(-magnitudeAttack, magnitudeAttack) + originalPos.y;

            m_Transform.localPosition = new Vector3(x, y, originalPos.z);

            elapsed += Time.deltaTime;

            yield return null;
        }

        // Putting back the saved position keeps the last random offset from being left in place.
        m_Transform.localPosition = originalPos;
    }

    public IEnumerator ShakeBuf (float duration)
    {
        Vector3 originalPos = m_Transform.localPosition;
        float elapsed = 0;

        while(elapsed < duration)
        {
            float x  = Random.Range(-magnitudeBuf_Start, magnitudeBuf_Start) + originalPos.x;
            float y = Random.Range(-magnitudeBuf_Start, magnitudeBuf_Start) + originalPos.y;

            m_Transform.localPosition = new Vector3(x, y, originalPos.z);

            elapsed += Time.deltaTime;

            yield return null;
        }

        m_Transform.localPosition = originalPos;
    }

}

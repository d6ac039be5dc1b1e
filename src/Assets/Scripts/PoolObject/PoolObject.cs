/*
 * Base for pooled objects; Destroy only deactivates, freeing it for reuse.
 */
using UnityEngine;

public class PoolObject:MonoBehaviour
{
    virtual public void OnObjectReuse()
    {

    }
    virtual public void Death()
    {

    }
    public void Destroy()
    {
		gameObject.SetActive(false);
    }
}

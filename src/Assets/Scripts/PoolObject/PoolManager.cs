/*
 * Keeps pools of deactivated prefab copies so gameplay can reuse objects instead of creating new
 * ones. Pools share one dictionary keyed by the prefab's instance ID. CreatePool or CreatePoolUI
 * fills each pool once, and ReuseActive or ReuseNotActive then hands out the first inactive copy.
 * A copy counts as free whenever it is inactive, so returning it is just SetActive(false), as
 * DisableGo and PoolObject.Destroy do. The coin, soul, ghost and hit-slash pools exist only after
 * Start has run; the others are built on demand through the CreatePoolX wrappers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so other scripts can reach the manager from their own Start.
    /// </summary>
    public static PoolManager instance;
    [SerializeField]
    GameObject[] coinPref;
    [SerializeField]
    GameObject soulPref;
    [SerializeField]
    GameObject playerGhost;
    [SerializeField]
    GameObject hitSlash;
    [SerializeField]
    GameObject arrow;
    [SerializeField]
    GameObject attackEnemy5;
    [SerializeField]
    GameObject skillEnemy5;
    [SerializeField]
    GameObject maokaiChild;
    [SerializeField]
    GameObject silkPref;
    [SerializeField]
    GameObject spiderChild;
    [SerializeField]
    GameObject bossStone;

    /// <summary>
    /// Maps a prefab's GetInstanceID to every copy made for it; a copy is free while inactive.
    /// </summary>
    Dictionary<int, List<GameObject>> poolDictionary = new Dictionary<int, List<GameObject>>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        CreatePool(coinPref[0], 30);
        CreatePool(coinPref[1], 20);
        CreatePool(coinPref[2], 15);
        CreatePool(soulPref, 10);
        CreatePool(playerGhost, 7);
        CreatePool(hitSlash, 10);
    }

    #region create pool
    /// <summary>
    /// A second call for the same prefab does nothing, so the first size stands and the pool is not
    /// enlarged. Copies go under a new holder parented to this manager.
    /// </summary>
    public void CreatePool(GameObject prefab, int poolSize)
    {
        int poolKey = prefab.GetInstanceID();

        if (!poolDictionary.ContainsKey(poolKey))
        {
            poolDictionary.Add(poolKey, new List<GameObject>());
            GameObject holder = new GameObject(prefab.name + " pool");
            holder.transform.parent = transform;
            for (int i = 0; i < poolSize; i++)
            {
                GameObject go = Instantiate(prefab);
                go.SetActive(false);
                poolDictionary[poolKey].Add(go);
                go.transform.parent = holder.transform;
            }

        }
    }

    /// <summary>
    /// Like CreatePool, but the holder and copies sit under the given canvas. It shares the same
    /// dictionary, so a prefab pooled by either method is skipped by the other.
    /// </summary>
    public void CreatePoolUI(GameObject prefab, int poolSize, Transform canvas)
    {
        int poolKey = prefab.GetInstanceID();

        if (!poolDictionary.ContainsKey(poolKey))
        {
            poolDictionary.Add(poolKey, new List<GameObject>());
            GameObject holder = new GameObject(prefab.name + " pool");
            holder.transform.parent = canvas;
            for (int i = 0; i < poolSize; i++)
            {
                GameObject go = Instantiate(prefab, canvas);
                go.SetActive(false);
                poolDictionary[poolKey].Add(go);
                go.transform.parent = holder.transform;
            }

        }
    }

    public void CreatePoolArrow(int poolSize)
    {
        CreatePool(arrow, poolSize);
    }

    public void CreatePoolAttackEnemy5(int poolSize)
    {
        CreatePool(attackEnemy5, poolSize);
    }

    public void CreatePoolSkillEnemy5(int poolSize)
    {
        CreatePool(skillEnemy5, poolSize);
    }

    public void CreatePoolMaokaiChild(int poolSize)
    {
        CreatePool(maokaiChild, poolSize);
    }
    public void CreatePoolSpiderChild(int poolSize)
    {
        CreatePool(spiderChild, poolSize);
    }

    public void CreatePoolSpiderSilk(int poolSize)
    {
        CreatePool(silkPref, poolSize);
    }

    public void CreatePoolBossStone(int poolSize)
    {
        CreatePool(bossStone, poolSize);
    }
    #endregion

    #region more method
    /// <summary>
    /// Returns the first inactive copy, moved and activated. Returns null when the prefab has no
    /// pool or every copy is in use; the pool never grows here, so callers must check for null.
    /// </summary>
    public GameObject ReuseActive(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        int poolKey = prefab.GetInstanceID();
        if (poolDictionary.ContainsKey(poolKey))
        {
            List<GameObject> gameObjects = poolDictionary[poolKey];
            for (int i = 0; i < gameObjects.Count; i++)
            {
                if (!gameObjects[i].gameObject.activeSelf)
                {
                    gameObjects[i].transform.rotation = rotation;
                    gameObjects[i].transform.position = position;
                    gameObjects[i].SetActive(true);
                    return gameObjects[i];
                }
            }
            return null;
        }
        else
        {
            return null;
        }
    }
    public GameObject ReuseActive(GameObject prefab)
    {
        int poolKey = prefab.GetInstanceID();
        if (poolDictionary.ContainsKey(poolKey))
        {
            
            List<GameObject> gameObjects = poolDictionary[poolKey];
            for (int i = 0; i < gameObjects.Count; i++)
            {
                if (!gameObjects[i].gameObject.activeSelf)
                {
                    gameObjects[i].SetActive(true);
                    return gameObjects[i];
                }
            }
            return null;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns a free copy positioned but still inactive, so the caller can set it up before
    /// enabling it. When every copy is busy it instantiates one more and adds it to the pool, but
    /// not under the holder. Returns null only when the prefab has no pool.
    /// </summary>
    public GameObject ReuseNotActive(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        int poolKey = prefab.GetInstanceID();
        if (poolDictionary.ContainsKey(poolKey))
        {
            List<GameObject> gameObjects = poolDictionary[poolKey];
            for (int i = 0; i < gameObjects.Count; i++)
            {
                if (!gameObjects[i].gameObject.activeSelf)
                {
                    gameObjects[i].transform.rotation = rotation;
                    gameObjects[i].transform.position = position;
                    return gameObjects[i];
                }
            }
            GameObject go = Instantiate(prefab, position, rotation);
            go.SetActive(false);
            poolDictionary[poolKey].Add(go);
            return go;
        }
        else
        {
            return null;
        }
    }
    #endregion

    #region others
    public void ReuseHitSlash(Vector3 pos)
    {
        // Places the slash 1.5 units above the hit point on the z = 0 plane; when the pool is
        // exhausted no effect appears.
        GameObject go = ReuseActive(hitSlash, new Vector3(pos.x, pos.y+1.5f, 0), Quaternion.identity);
        if (go != null)
        {
            StartCoroutine(DisableGo(go));
        }
    }
    /// <summary>
    /// Returns the slash to its pool after half a second; the coroutine runs on this manager, not
    /// on the slash.
    /// </summary>
    IEnumerator DisableGo(GameObject go)
    {
        yield return new WaitForSeconds(.5f);
        go.SetActive(false);
    }
    #endregion
}

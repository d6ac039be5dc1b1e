using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dropped loot that pops out with a random impulse and can be collected after 0.5 s. After
/// timeLife it blinks and is destroyed.
/// </summary>
public class Item : MonoBehaviour
{
    public int id;                  // id của đồ
    public int type;                // Loại đồ
    public int color;

    public Sprite imageInventory;
    public string name;             // tên đồ
    public int star;                // Cấp sao

    public float[] rateUpgradeReal;        // tỉ lệ nâng sao thực
    public float[] rateUpgradeFake;        // tỉ lệ nâng sao ảo
    public float[] priceSellStar;    // giá bán theo sao
   
    public int setItem;            // Id item item nếu thuộc set ; không thuộc set thì -1;

    private Rigidbody m_rb;
    private SpriteRenderer m_sprite;
    private Transform m_Tr;

    // For check collision
    private bool canCollision = false;


    // Time before the item blinks and disappears
    private float timeLife = 8f;

    void Start()
    {
        m_rb = GetComponent<Rigidbody>();
        m_sprite = transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>();
        m_Tr = transform;
        // These are int overloads, so max is excluded: x is -3 to 2 and y is 5 to 7.
        float x = Random.Range(-3,3);
        float y = Random.Range(5,8);

        m_rb.velocity = Vector3.zero;
        m_rb.AddForce(new Vector2(x, y),ForceMode.Impulse );
        
        StartCoroutine(CountDownLed());
        StartCoroutine(CountDownCollision());
    }

    void Update()
    {
        // For movement like step ladder
        if(m_Tr.position.y <=0.5f) 
        {
            // Below y 0.5, gravity and motion are switched off and the item rests there.
            m_rb.useGravity = false;
            m_rb.velocity = Vector3.zero;
        }
    }


    IEnumerator CountDownLed()
    {
        yield return new WaitForSeconds(timeLife);
        
        StartCoroutine(CoinLed());
    }

    IEnumerator CoinLed()
    {
        int i = 0;
        int countLed = 6;
        // Seven toggles 0.15 s apart, about 1.05 s in total, before the object is destroyed.
        while(i <= countLed)
        {
            m_sprite.enabled = !m_sprite.enabled;
            i++;
            yield return new WaitForSeconds(0.15f);
        }
        Destroy(gameObject);
    }

    // Set > delay Collision to true
    IEnumerator CountDownCollision()
    {
        // Pickup is blocked for 0.5 s after Start, so an item spawned on the player is not taken
        // at once.
        yield return new WaitForSeconds(0.5f);
        canCollision = true;
    }
    // Pick up when touched by the player
    void OnTriggerEnter(Collider col)
    {
        if(canCollision && col.gameObject.tag == "Player")
        {
            // With no free slot, the item stays in the world and a later trigger entry can still
            // collect it.
            if(PlayerProfile.CheckAvailableSlot())
            {
                // A type outside these four is still listed as a reward and destroyed, but nothing
                // is added.
                switch (type)
                {
                case ConstManager.KIND_SWORD:
                    ItemsManager.instance.AddSword(this);
                    break;
                case ConstManager.KIND_ARMOR:
                    ItemsManager.instance.AddArmor(this);
                    break;
                case ConstManager.KIND_RING:
                    ItemsManager.instance.AddRing(this);
                    break;
                case ConstManager.KIND_PENDANT:
                    ItemsManager.instance.AddPendant(this);
                    break;
                }

                UIGamePlayManager.instance.listItemReward.Add(new ItemReward(imageInventory, star));
                SoundManager.instance.PlayGetItem();
                Destroy(gameObject);
            }
        }
    }
}

/*
 * A shop entry pairing an item prefab with its rate.
 */
using UnityEngine;

[System.Serializable]
public class ItemShop
{
    public GameObject item;
    public float rate;
}

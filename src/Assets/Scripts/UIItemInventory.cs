/*
 * Holds the item that a grid slot shows, so clicking opens its details.
 */
using UnityEngine;

public class UIItemInventory : MonoBehaviour
{

    public BaseItem item;

}

/*
 * Deactivates its own GameObject whenever Close is called.
 */
using UnityEngine;

public class UIShopClose : MonoBehaviour
{
    public void Close()
    {
        gameObject.SetActive(false);
    }
}

/*
 * Grants in-app purchase rewards. BuyProductID hands the product index to Store.Purchase and, only
 * when that returns true, BuySuccessfully routes the same index to the UI manager that pays it
 * out. Indexes 0–4 go to UIShopManager.BuyGemSuccessfully, 5 to a RewardedBuyAllSlot handler, and
 * 6–14 to the UIShopComboSale handlers.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPControl : MonoBehaviour
{
    public static IAPControl instance;

    // true when the "buy all slots" product was bought from the inventory, false from the craft panel
    public bool isShopOpenAllSlot;

    /// <summary>
    /// The first instance to wake becomes the shared one; a later copy leaves instance unchanged.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void BuyProductID(int index)
    {
        if (Store.Purchase(index))
        {
            BuySuccessfully(index);
        }
    }

    private void BuySuccessfully(int index)
    {
        // Indexes outside 0–14 match no case and grant nothing.
        switch (index)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
                // The index itself is passed on, so the shop can tell the five products apart.
                UIShopManager.instance.BuyGemSuccessfully(index);
                break;
            case 5:
                // The flag is read only when the purchase succeeds, so callers must set it before
                // BuyProductID to send the reward to the inventory or the craft panel.
                if (isShopOpenAllSlot)
                {
                    UIInventoryManager.instance.RewardedBuyAllSlot();
                }
                else
                {
                    UICraftManager.instance.RewardedBuyAllSlot();
                }
                break;
            case 6:
                UIShopComboSale.instance.BuySuccesDevilSet();
                break;
            case 7:
                UIShopComboSale.instance.BuySuccesDevilBlade();
                break;
            case 8:
                UIShopComboSale.instance.BuySuccesDevilArmor();
                break;
            case 9:
                UIShopComboSale.instance.BuySuccesDevilRing();
                break;
            case 10:
                UIShopComboSale.instance.BuySuccesDevilPendant();
                break;
            case 11:
                UIShopComboSale.instance.BuySuccessGemCoinPack1();
                break;
            case 12:
                UIShopComboSale.instance.BuySuccessGemCoinPack2();
                break;
            case 13:
                UIShopComboSale.instance.BuySuccessCoinPack();
                break;
            case 14:
                UIShopComboSale.instance.BuySuccessGemPack();
                break;
        }
    }
}

/*
 * Combo-sale shop panel. ButtonIAP checks the connection and records the click. For product
 * indexes 6–10 it asks PlayerProfile for enough free item slots before calling IAPControl to buy,
 * and shows the full-slot popup otherwise; 11–14 buy with no slot check. The BuySuccess methods
 * grant a purchase's contents, either fixed-grade items built by CreateItem or gem and coin
 * amounts, and show a success popup.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class UIShopComboSale : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to wake sets this; later copies leave it pointing at the first.
    /// </summary>
    public static UIShopComboSale instance;

    [SerializeField]
    private GameObject popUpFullSlot;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ButtonIAP(int index)
    {
        // Indexes outside 6–14 still record the click but start no purchase.
        if (PlayerProfile.GetInternetConnection())
        {
            PlayerProfile.ClickIAP();
            switch (index)
            {
                case 6:
                    // Index 6 needs four free slots and indexes 7–10 need one each. The check runs
                    // before the purchase is started.
                    if (PlayerProfile.CheckAvailableSlot(4))
                    {
                        IAPControl.instance.BuyProductID(index);
                    }
                    else
                    {
                        popUpFullSlot.SetActive(true);
                    }
                    break;
                case 7:
                    if (PlayerProfile.CheckAvailableSlot(1))
                    {
                        IAPControl.instance.BuyProductID(index);
                    }
                    else
                    {
                        popUpFullSlot.SetActive(true);
                    }
                    break;
                case 8:
                    if (PlayerProfile.CheckAvailableSlot(1))
                    {
                        IAPControl.instance.BuyProductID(index);
                    }
                    else
                    {
                        popUpFullSlot.SetActive(true);
                    }
                    break;
                case 9:
                    if (PlayerProfile.CheckAvailableSlot(1))
                    {
                        IAPControl.instance.BuyProductID(index);
                    }
                    else
                    {
                        popUpFullSlot.SetActive(true);
                    }
                    break;
                case 10:
                    if (PlayerProfile.CheckAvailableSlot(1))
                    {
                        IAPControl.instance.BuyProductID(index);
                    }
                    else
                    {
                        popUpFullSlot.SetActive(true);
                    }
                    break;
                case 11:
                    IAPControl.instance.BuyProductID(index);
                    break;
                case 12:
                    IAPControl.instance.BuyProductID(index);
                    break;
                case 13:
                    IAPControl.instance.BuyProductID(index);
                    break;
                case 14:
                    IAPControl.instance.BuyProductID(index);
                    break;
            }
        }
        else
        {
            LoadingScene.instance.PopUp("No Internet Connection!");
        }
    }

    /// <summary>
    /// Grants one piece of each of the four types, all with the same grade arguments, then 2000
    /// gems. A missing prefab throws in CreateItem before the gems are added.
    /// </summary>
    public void BuySuccesDevilSet()
    {
        CreateItem("Sword", 4, 3, 5, 3);
        CreateItem("Armor", 4, 3, 5, 3);
        CreateItem("Ring", 4, 3, 5, 3);
        CreateItem("Pendant", 4, 3, 5, 3);
        MainMenuManager.instance.UpdateGem(2000);
        LoadingScene.instance.PopUp("BUY SUCCESSFULLY!");
    }

    /// <summary>
    /// Each single-piece pack uses the same grade arguments as the full set, plus 2000 gems.
    /// </summary>
    public void BuySuccesDevilBlade()
    {
        CreateItem("Sword", 4, 3, 5, 3);
        MainMenuManager.instance.UpdateGem(2000);
        LoadingScene.instance.PopUp("BUY SUCCESSFULLY!");
    }

    public void BuySuccesDevilArmor()
    {
        CreateItem("Armor", 4, 3, 5, 3);
        MainMenuManager.instance.UpdateGem(2000);
        LoadingScene.instance.PopUp("BUY SUCCESSFULLY!");
    }

    public void BuySuccesDevilRing()
    {
        CreateItem("Ring", 4, 3, 5, 3);
        MainMenuManager.instance.UpdateGem(2000);
        LoadingScene.instance.PopUp("BUY SUCCESSFULLY!");
    }

    public void BuySuccesDevilPendant()
    {
        CreateItem("Pendant", 4, 3, 5, 3);
        MainMenuManager.instance.UpdateGem(2000);
        LoadingScene.instance.PopUp("BUY SUCCESSFULLY!");
    }

    /// <summary>
    /// Pack 2 gives four times the gems and coins of pack 1.
    /// </summary>
    public void BuySuccessGemCoinPack1()
    {
        MainMenuManager.instance.UpdateGem(500);
        MainMenuManager.instance.UpdateCoin(50000);
        LoadingScene.instance.PopUp("BUY SUCCESSFULLY!");
    }

    public void BuySuccessGemCoinPack2()
    {
        MainMenuManager.instance.UpdateGem(2000);
        MainMenuManager.instance.UpdateCoin(200000);
        LoadingScene.instance.PopUp("BUY SUCCESSFULLY!");
    }

    public void BuySuccessCoinPack()
    {
        MainMenuManager.instance.UpdateCoin(500000);
        LoadingScene.instance.PopUp("BUY SUCCESSFULLY!");
    }

    public void BuySuccessGemPack()
    {
        MainMenuManager.instance.UpdateGem(15000);
        LoadingScene.instance.PopUp("BUY SUCCESSFULLY!");
    }


    #region Item

    /// <summary>
    /// Builds the prefab path from type, color and star, e.g. Item/Sword/Sword_4_3. It then passes
    /// level and option to the matching ItemsManager overload; other type names add nothing.
    /// </summary>
    private void CreateItem(string typeName, int color, int star, int level, int option)
    {
        string nameItem = typeName + "_" + color + "_" + star;
        Item item = Resources.Load<GameObject>("Item/" + typeName + "/" + nameItem).GetComponent<Item>();

        switch (typeName)
        {
            case "Sword":
                ItemsManager.instance.AddSword(item, level, option);
                break;

            case "Armor":
                ItemsManager.instance.AddArmor(item, level, option);
                break;

            case "Ring":
                ItemsManager.instance.AddRing(item, level, option);
                break;

            case "Pendant":
                ItemsManager.instance.AddPendant(item, level, option);
                break;
        }
    }
    #endregion
}

/// <summary>
/// A chest pack: price, number of chests, shop items with rates, and chest skin name.
/// </summary>
[System.Serializable]
public class PackItemCoin
{
    public int price;
    public int countChest;
    public ItemShop[] items;
    public string skinNameChest;
}

/// <summary>
/// A chest pack with the same fields: price, chest count, shop items and skin name.
/// </summary>
[System.Serializable]
public class PackItemGem
{
    public int price;
    public int countChest;
    public ItemShop[] items;
    public string skinNameChest;
}

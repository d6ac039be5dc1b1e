/// <summary>
/// A coin pack: the gems it costs and the coins it gives.
/// </summary>
[System.Serializable]
public class PackCoin
{
    public int priceGem;
    public int coinRecive;
}

/// <summary>
/// A stamina pack: the gems it costs and the stamina it gives.
/// </summary>
[System.Serializable]
public class PackStamina
{
    public int priceGem;
    public int staminaRecive;
}

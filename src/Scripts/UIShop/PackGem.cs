/// <summary>
/// A gem pack, holding only the number of gems it gives.
/// </summary>
[System.Serializable]
public class PackGem
{
    public int gemRecive;
}

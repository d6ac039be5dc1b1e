/// <summary>
/// Serializable data holder pairing a selection flag with a rate increase and a cost.
/// </summary>
[System.Serializable]
public class Hammer
{
    public bool isSelect;
    public int rateUp;
    public int cost;
}

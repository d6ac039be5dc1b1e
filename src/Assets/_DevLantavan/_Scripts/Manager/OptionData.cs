/// <summary>
/// One item option: name, unit, min and max value, and valueUpgrade.
/// </summary>
[System.Serializable]
public class OptionData
{
    public string name;
    public string unit;
    public int minValue;
    public int maxValue;
    public int valueUpgrade;
}

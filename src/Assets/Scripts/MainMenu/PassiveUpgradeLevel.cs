/// <summary>
/// Serializable so Unity saves these inside the PassiveUpgrade array.
/// </summary>
[System.Serializable]
public class PassiveUpgradeLevel
{
    public int[] level;     // coins to upgrade from level (index level - 1)
}

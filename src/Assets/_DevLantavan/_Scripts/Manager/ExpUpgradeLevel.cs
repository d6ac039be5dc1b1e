using UnityEngine;

[CreateAssetMenu(fileName = "New Exp Upgrade Level", menuName = "Item/Exp Upgrade Level")]
public class ExpUpgradeLevel : ScriptableObject
{
    public float[] expUpgradeLevel;     // exp needed to pass each level (index level)
    public float[] valueExpLevel;       // exp given by a material item (index level - 1)
    public float[] priceUpgradeLevel;   // coins to pass each level (index level - 1)
    public float[] priceUpgradeStar;    // coins to evolve (index star)
}

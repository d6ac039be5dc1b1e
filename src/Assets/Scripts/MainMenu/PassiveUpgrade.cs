/*
 * Asset, made from the Player create menu, holding the upgrade price tables of the player's
 * passives.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Passive Upgrade", menuName = "Player/Passive Upgrade")]
public class PassiveUpgrade : ScriptableObject
{
    public PassiveUpgradeLevel[] listPassiveUpgrade;   // one per passive
}

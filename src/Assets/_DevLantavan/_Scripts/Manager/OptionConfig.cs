/*
 * Asset, made from the Item create menu, holding the item option definitions.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Option Config", menuName = "Item/Option Config")]
public class OptionConfig : ScriptableObject
{
    public OptionData[] optionConfigs;     // 0-4: common options, 5-6: rare options
}

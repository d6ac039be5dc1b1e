/*
 * Unity component holding six public numeric settings, editable in the Inspector, with no logic.
 */
using UnityEngine;

public class ItemConfig : MonoBehaviour{
    public int minValue;
    public int maxValue;
    public int minOption;
    public int maxOption;
    public float valueUpgrade;
    public float valueLevel;
}

/*
 * Serializable pair of an item id and its drop rate, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class ItemDrop
{
    public int id;
    public float dropRate;
}

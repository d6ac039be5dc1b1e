/*
 * Serializable stat record; Upgrade adds one level plus 5 damage, 20 health and 2 armor.
 */
using UnityEngine;

[System.Serializable]
public class PlayerData 
{
    public float damage;
    public float armor;
    public float health;

    public int level;

    public void Upgrade() 
    {
        level++;
        damage += 5;
        health += 20;
        armor += 2;
    }
}

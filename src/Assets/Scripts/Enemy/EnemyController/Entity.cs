/*
 * Per-instance multipliers applied to the shared EnemySkeleton data, plus flags used when counting
 * kills.
 */
using UnityEngine;

public class Entity : MonoBehaviour
{
    public int id;
    public bool isBorn;
    public Sprite image;
    public float scaleDamage;
    public float scaleHP;
    public float scaleSpeed;
    public float scaleArmor;
    public float scaleCoin;
    public float scaleSoul;
}

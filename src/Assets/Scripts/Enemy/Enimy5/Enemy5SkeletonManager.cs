/*
 * Adds no members; all behaviour comes from EnemySkeletonManager unchanged.
 */
using UnityEngine;

public class Enemy5SkeletonManager : EnemySkeletonManager
{

}

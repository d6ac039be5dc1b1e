/*
 * Adds no members; it relies entirely on EnemySkeletonManager.
 */
using UnityEngine;

public class SpiderCManager : EnemySkeletonManager
{

}

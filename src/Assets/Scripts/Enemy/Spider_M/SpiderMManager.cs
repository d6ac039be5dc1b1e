/*
 * Adds no members; it inherits everything from EnemySkeletonManager.
 */
using UnityEngine;

public class SpiderMManager : EnemySkeletonManager
{

}

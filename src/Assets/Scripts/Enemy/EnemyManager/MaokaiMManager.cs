/*
 * Adds nothing; health, armor and damage handling come from EnemySkeletonManager.
 */
using UnityEngine;

public class MaokaiMManager : EnemySkeletonManager
{
}

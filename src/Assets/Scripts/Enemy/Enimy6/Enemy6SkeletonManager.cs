using UnityEngine;

/// <summary>
/// Inherits all behaviour from EnemySkeletonManager unchanged.
/// </summary>
public class Enemy6SkeletonManager : EnemySkeletonManager
{

}

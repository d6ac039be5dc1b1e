/// <summary>
/// Adds nothing; health, armor and damage handling come from EnemySkeletonManager.
/// </summary>
public class Enemy2SkeletonManager : EnemySkeletonManager
{
}

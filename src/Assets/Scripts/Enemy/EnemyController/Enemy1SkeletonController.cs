/// <summary>
/// Adds no behaviour; everything comes from the EnemySkeletonController base class.
/// </summary>
public class Enemy1SkeletonController : EnemySkeletonController
{ 
}

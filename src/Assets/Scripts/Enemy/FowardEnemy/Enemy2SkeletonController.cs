/*
 * Adds no behaviour; everything comes from the EnemySkeletonController base class.
 */
using UnityEngine;

public class Enemy2SkeletonController : EnemySkeletonController  
{  
}

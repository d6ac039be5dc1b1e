/*
 * Bat version of the skeleton controller, with one Attack animation, reversed facing, and Behit as
 * its only reaction to any hit.
 */
using UnityEngine;

public class BatController : EnemySkeletonController
{  
    protected override void SetStateAttack()
    {
        enemyState = EnemyState.Attack; 
        PlayAnimation("Attack");      
    }

    protected override void SetDirection()
    {
        // Recomputes direction itself, so facing is already correct when OnEnable calls this
        // before the first Update.
        direction = GetDistanceToPlayer().normalized.x;
        if (direction > 0)
        {
            m_Transform.eulerAngles = new Vector3(0, 180f, 0);
        }
        else if (direction < 0)
        {
            m_Transform.eulerAngles = Vector3.zero;
        }
    }

    public override void DamagedBySkill(bool isSkill2)
    {
        SetStateBehit();
    }

    public override void DamagedByAttack()
    {
        SetStateBehit();
    }
}

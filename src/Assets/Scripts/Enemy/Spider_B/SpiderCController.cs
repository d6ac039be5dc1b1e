/*
 * A melee spider that begins each spawn in Borning and becomes Idle on its first Ground contact.
 * It plays a single Attack animation and faces the player with yaw 180 when direction is positive,
 * or 0 when negative. Landing also turns KnockDown into KnockUp; Ground contact in other states
 * changes nothing.
 */
using UnityEngine;

public class SpiderCController : EnemySkeletonController
{
    protected override void SetStateAttack()
    {
        enemyState = EnemyState.Attack;
        PlayAnimation("Attack");
    }

    protected override void SetDirection()
    {
        direction = GetDistanceToPlayer().normalized.x;
        if(direction > 0)
        {
            m_Transform.eulerAngles = new Vector3(0,180,0);
        }
        else if(direction < 0)
        {
            m_Transform.eulerAngles = Vector3.zero;
        }
    }

    protected override void OnCollisionEnter(Collision col)
    {
        // When enemy touch ground
        if(col.gameObject.tag == "Ground")
        {
            if(enemyState == EnemyState.KnockDown)
            {
                enemyState = EnemyState.KnockUp;
                PlayAnimation("KnockUp");
            }
            else if(enemyState == EnemyState.Borning)
            {
                enemyState = EnemyState.Idle;
                PlayAnimation("Idle");
            }
        }
    }

    protected override void Init()
    {
        base.Init();
        enemyState = EnemyState.Borning;
    }
}

/// <summary>
/// Skeleton with a fixed attack pattern; its hitbox reads the counter.
/// </summary>
public class Enemy3SkeletonController : EnemySkeletonController
{
    public int curAttack;

    protected override void SetStateAttack()
    {
        // 1 to 3 play Attack1, 4 plays Attack2, and 5 wraps back to 1, so three light swings come
        // before each heavy one.
        curAttack++;
        enemyState = EnemyState.Attack;
        if(curAttack < 4)
        {
            PlayAnimation("Attack" + 1);
        }
        else if(curAttack == 4)
        {
            PlayAnimation("Attack" + 2);
        }
        else
        {
            curAttack = 1;
            PlayAnimation("Attack" + 1);
        }
    }
}

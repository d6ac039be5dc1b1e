/// <summary>
/// Bat hitbox whose damage is a percentage of the bat's scaled health, not its damage stat.
/// </summary>
public class BatAttack : EnemySkeletonAttack
{
    private void Start()
    {
        var parentController = transform.parent.GetComponent<BatController>();
        var entity = transform.parent.GetComponent<Entity>();

        // For example, health 100, scaleHP 1.5 and lifeSteal 10 give 15 damage per hit.
        damage = (parentController.data.health * entity.scaleHP * parentController.data.lifeSteal) / 100;
    }

    protected override void AttackPlayer(PlayerManager player)
    {
        player.DamagedByAttack(damage);
    }
}

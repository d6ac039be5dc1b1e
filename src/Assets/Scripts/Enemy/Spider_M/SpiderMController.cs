/*
 * Drives a spider boss that spawns child spiders at intervals and cycles melee with a silk shot.
 * While Idle or Moving, once timeBorn seconds have passed since the last birth, it enters Borning
 * and plays Born. Animation events call StartBorningSpiderChild, which releases a random number of
 * scaled children a quarter second apart, and OutBorn, which resumes moving and restarts the
 * timer. Attacks run three Attack1 then one Attack2, and OutAttack widens the range to silkRange
 * before the fourth. Hits stagger it only when player.curAttack exceeds 2, and skills cannot knock
 * it down while it is knocked up or spawning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpiderMController : EnemySkeletonController
{
    [SerializeField]
    private GameObject silkPrefab;

    [SerializeField]
    private GameObject spiderChild;

    [SerializeField]
    private Transform silkPos;

    [SerializeField]
    private Transform bornPos;

    public int curAttack;
    /// <summary>
    /// The attack range used before the fourth attack of each cycle, loaded from data in Init.
    /// </summary>
    private float silkRange;

    // This time spiderM will be born child
    private float timeBorn;

    // Amount of baby spiders will be born eachtime
    private int minSpiderChild;
    private int maxSpiderChild;

    // Force impulse for child spiders
    private Vector3 forceBorn;

    // For count down time
    private float timePendingBorn;

    // Scale of spiderM
    private float scaleDamage;
    private float scaleArmor;
    private float scaleHP;
    private float scaleSpeed;
    private float scaleCoin;
    private float scaleSoul;

    // This is force impulse of the child spider
    private Vector3 forceBornTemp;

    protected override void SetStateAttack()
    {
        // Example: successive attacks give curAttack 1, 2, 3 for Attack1 and 4 for Attack2. The
        // fifth resets the count to 1 and plays Attack1, so the cycle repeats every four attacks.
        curAttack++;
        enemyState = EnemyState.Attack;

        if(curAttack < 4)
        {
            PlayAnimation("Attack"+ 1);
        }
        else if(curAttack == 4)
        {
            PlayAnimation("Attack"+ 2);
        }
        else
        {
            curAttack = 1;
            PlayAnimation("Attack"+ 1);
        }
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

    // Call by event animation
    public void ShotSilk()
    {
       // Turns toward the player before silkPos.rotation is read, since the silk flies along that
       // rotation's right axis. scaleDamage is set before SetActive because the silk reads it in
       // OnEnable.
       SetDirection();
       GameObject go = PoolManager.instance.ReuseNotActive(silkPrefab, silkPos.position, silkPos.rotation);
       go.GetComponent<SpiderMSilk>().scaleDamage = scaleDamage;
       go.SetActive(true);
    }

    protected override void UpdateEnemy()
    {
        // The birth timer is checked only in Idle or Move, so attacks and knockdowns postpone a
        // due birth until they end. base.UpdateEnemy then runs in whatever state results.
        if(enemyState.In(EnemyState.Idle, EnemyState.Move))
        {
            CheckCanBorn();
        }
        base.UpdateEnemy();
    }

    public override void DamagedByAttack()
    {
        // Only get dmg when player attack 3x
        if(player.curAttack > 2 && enemyState != EnemyState.Borning)
        {
            // Enemy will be behit when the player attack 3x
            SetStateBehit();
        }
    }

    public override void DamagedBySkill(bool isSkill2 )
    {
        // Both KnockUp and Borning are excluded, so a skill neither restarts a knockdown nor
        // interrupts spawning.
        if(!enemyState.In(EnemyState.KnockUp, EnemyState.Borning))
        {
            SetStateKnockDown(isSkill2 );
        }
        
    }

    protected override void SetStateKnockDown(bool isSkill2)
    {
        base.SetStateKnockDown(isSkill2);
        // Forces KnockUp right after the base handling. OnCollisionEnter is empty here, so leaving
        // KnockDown never waits for a Ground landing.
        enemyState = EnemyState.KnockUp;

    }

    public override void OutAttack()
    {
        // At last attack, this enemy will attack range = silkRange
        base.OutAttack();
        // curAttack 3 means the next attack is the fourth (Attack2), so it uses silkRange; every
        // other count uses attackRange.
        if(curAttack == 3) curAttackRange = silkRange;
        else curAttackRange = attackRange;
    }

    void SetStateBorning()
    {
        enemyState = EnemyState.Borning;

        direction = GetDistanceToPlayer().normalized.x;
        // The boss faces opposite to SetDirection's choice. A direction below 0 keeps forceBorn as
        // is; above 0 mirrors its x, so (3, 5) becomes (-3, 5) with z 0. A direction of 0 keeps
        // the previous forceBornTemp.
        if(direction < 0)
        {
            m_Transform.eulerAngles = new Vector3(0,180,0);
            forceBornTemp = forceBorn;
        }
        else if(direction > 0)
        {
            m_Transform.eulerAngles = Vector3.zero;
            forceBornTemp = new Vector2(-forceBorn.x, forceBorn.y);
        }

        PlayAnimation("Born");
    }

    // Call by event animation
    public void StartBorningSpiderChild()
    {
        // MinMax Parameters is int = > Random INT is [min,max[
        int quantity = Random.Range(minSpiderChild, maxSpiderChild + 1);
        // Example: min 2 and max 4 give 2, 3 or 4 children.
        StartCoroutine(BornEachSpiderChild(quantity));
    }
    IEnumerator BornEachSpiderChild(int quantity)
    {
        // cur advances for every slot even when spawning is skipped, so a boss that dies mid-birth
        // stops adding children but the coroutine still waits out the remaining delays.
        int cur = 0;
        while(cur < quantity)
        {
            cur++;
            if(enemyState != EnemyState.Death)
            {
                GameObject go = PoolManager.instance.ReuseNotActive(spiderChild, bornPos.position, Quaternion.identity);
                Entity entity = go.GetComponent<Entity>();
                entity.scaleSpeed = scaleSpeed;
                entity.scaleHP = scaleHP;
                entity.scaleArmor = scaleArmor;
                entity.scaleDamage = scaleDamage;
                entity.scaleSpeed = scaleSpeed;
                entity.scaleCoin = scaleCoin;
                entity.scaleSoul = scaleSoul;
                entity.isBorn = true;
                go.SetActive(true);
                go.GetComponent<Rigidbody>().AddForce(forceBornTemp,ForceMode.Impulse);
                // Each child is added to GamePlayManager's listCurEnemies as it spawns.
                GamePlayManager.instance.listCurEnemies.Add(go);
            }
            yield return new WaitForSeconds(0.25f);
        }
    }

    public override void OutAnimToMoveState()
    {
        base.OutAnimToMoveState();
    }

    // Call by event in animation Born
    public void OutBorn()
    {
        SetStateMoving();
        // The timer restarts when Born ends, so the next birth is measured from then. Example:
        // timeBorn 10 and a birth ending at t=30 let CheckCanBorn pass just after t=40.
        timePendingBorn = Time.time;
    }

    void CheckCanBorn()
    {
        if(Time.time - timePendingBorn > timeBorn)
        {
            SetStateBorning();
        }
    }

    protected override void OnCollisionEnter(Collision col)
    {
        // This boss only know falldown when knockdown or born
    }

    protected override void Init()
    {
        base.Init();
        silkRange = data.silkRange;
        timeBorn = data.timeBorn;
        minSpiderChild = data.minSpiderChild;
        maxSpiderChild = data.maxSpiderChild;
        forceBorn = data.forceBorn;
        forceBornTemp = forceBorn;
        // The timer starts at Init, so the first birth can come timeBorn seconds after spawn.
        timePendingBorn = Time.time;
        Entity entity = GetComponent<Entity>();

        // The scales are cached here and copied onto each child at spawn time.
        scaleDamage = entity.scaleDamage;
        scaleArmor = entity.scaleArmor;
        scaleHP = entity.scaleHP;
        scaleSpeed = entity.scaleSpeed;
        scaleSoul = entity.scaleSoul;
        scaleCoin = entity.scaleCoin;
    }
}

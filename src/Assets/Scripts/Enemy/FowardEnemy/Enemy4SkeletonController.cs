/*
 * Shield skeleton with a Defend pose that uses the Attack state, so UpdateEnemy neither moves it
 * nor checks range while it defends.
 */
using UnityEngine;

public class Enemy4SkeletonController : EnemySkeletonController
{
    [SerializeField] AudioSource m_AudioSource;

    public void SetStateDefend()
    {
        enemyState = EnemyState.Attack;
        PlayAnimation("Defend");
    }

    void AudioShield()
    {
        SoundManager.instance.EnemyPlayShield(m_AudioSource);
    }
}

/*
 * A skill-3 trigger hitbox that damages colliders tagged Enemy. It also has one method that tells
 * the player controller the skill has ended and one that plays the skill's sound.
 */
using UnityEngine;

public class PlayerSkill3 : MonoBehaviour
{
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            var enemy = col.gameObject.GetComponent<IEnemyDamagedBySkill>();
            enemy.DamagedBySkill(PlayerManager.instance.CaculateDamageSKill(3), false);
        }
    }

    public void EndSkill3()
    {
        PlayerController.instance.StateEndSkill3();
    }

    private void AudioPlaySkill3()
    {
        SoundManager.instance.PlayerPlaySkill3();
    }
}

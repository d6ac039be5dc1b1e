/*
 * Plays the game's music and sound effects: each public method pairs one AudioClip with an
 * AudioSource and hands them to PlayAudio. Background, player, coin and UI sounds use sources
 * assigned here, while most enemy, boss and button methods take the caller's source, so those
 * sounds come from that object. Because PlayAudio replaces a source's clip, sounds that share one
 * source cut each other off.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource audio_BG;
    [SerializeField] AudioSource audio_PlayerSkill;
    [SerializeField] AudioSource audio_PlayerMain;
    [SerializeField] AudioSource audio_Coin;
    [SerializeField] AudioSource audio_Enemy;
    [SerializeField] AudioSource audio_UI;
    //------------------------Background Music
    [SerializeField] AudioClip bg_Music;
    [SerializeField] AudioClip bg_Win;
    [SerializeField] AudioClip bg_Lose;

    //--------------------------Player
    [SerializeField] AudioClip p_Move;
    [SerializeField] AudioClip p_LevelUp;
    [SerializeField] AudioClip p_Attack;
    [SerializeField] AudioClip p_Attack4;

    [SerializeField] AudioClip p_StartSkill1;
    [SerializeField] AudioClip p_PlaySkill1;

    [SerializeField] AudioClip p_Skill2;

    [SerializeField] AudioClip p_StartSkill3;
    [SerializeField] AudioClip p_PlaySkill3;

    [SerializeField] AudioClip p_Behit;
    [SerializeField] AudioClip p_Dash;
    [SerializeField] AudioClip p_Entrance;

    //==================================Enemies==============================

    [SerializeField] AudioClip e_Arrow;
    [SerializeField] AudioClip e_Hit;
    [SerializeField] AudioClip e_Die;
    [SerializeField] AudioClip e_Shield;
    [SerializeField] AudioClip e_Explosion;

    [SerializeField] AudioClip buf_Dash;
    [SerializeField] AudioClip buf_Die;
    [SerializeField] AudioClip buf_StartMagic;
    [SerializeField] AudioClip buf_ThrowStone;
    [SerializeField] AudioClip buf_Attack;
    [SerializeField] AudioClip buf_StartSkill2;
    [SerializeField] AudioClip buf_PlaySkill2;
    [SerializeField] AudioClip buf_StoneGrounded;

    [SerializeField] AudioClip hec_Born;
    [SerializeField] AudioClip hec_Die;
    [SerializeField] AudioClip hec_StartJump;
    [SerializeField] AudioClip hec_EndJump;
    [SerializeField] AudioClip hec_Attack;

    //--------------------------UI
    [SerializeField] AudioClip coin;
    [SerializeField] AudioClip btn_Press;
    [SerializeField] AudioClip btn_Fight;

    [SerializeField] AudioClip e_dropItem;
    [SerializeField] AudioClip e_getItem;

    private void Awake() 
    {
        // Each Awake points the static reference at this component, so the most recently awakened
        // SoundManager receives calls made through instance.
        instance = this;
        // Background music ignores AudioListener.volume, so changing the global listener volume
        // leaves music loudness to audio_BG alone.
        audio_BG.ignoreListenerVolume = true;
    }
    //======================================
    void PlayAudio(AudioSource source, AudioClip audio) 
    {
        if (audio != null)
        {
            source.clip = audio;
            source.Play();
        }
    }

    //===========================================
    //==============SOUND TRONG GAMEPLAY

    //Background
    public static bool isSoundOn=true;
    public static bool isMusicOn=true;
    public static float loudnessMusic = 1;
    public static float loudnessSound = 1;

    public void PlayBGMusic() 
    {
        // Music, win and lose tracks share audio_BG, so starting a win or lose track replaces the
        // running music.
        PlayAudio(audio_BG, bg_Music);
    }

    public void PlayBGWin() 
    {
        PlayAudio(audio_BG, bg_Win);
    }

    public void PlayBGLose() 
    {
        PlayAudio(audio_BG, bg_Lose);
    }

    //player
    public void PlayerAttack() 
    {
        // Attack, hit, move, dash, level-up and entrance sounds share audio_PlayerMain, so a new
        // one stops whichever of them is playing.
        PlayAudio(audio_PlayerMain, p_Attack);
    }

    public void PlayerAttack4() 
    {
        PlayAudio(audio_PlayerMain, p_Attack4);
    }

    public void PlayerLevelUp() 
    {
        PlayAudio(audio_PlayerMain, p_LevelUp);
    }

    public void PlayerStartSkill1() 
    {
        // Skill sounds use audio_PlayerSkill, so they can overlap main player sounds instead of
        // interrupting them.
        PlayAudio(audio_PlayerSkill, p_StartSkill1);
    }

    public void PlayerPlaySkill1() 
    {
        PlayAudio(audio_PlayerSkill, p_PlaySkill1);
    }

    public void PlayerSkill2() 
    {
        PlayAudio(audio_PlayerSkill, p_Skill2);
    }

    public void PlayerStartSkill3() 
    {
        PlayAudio(audio_PlayerSkill, p_StartSkill3);
    }

    public void PlayerPlaySkill3() 
    {
        PlayAudio(audio_PlayerSkill, p_PlaySkill3);
    }

    public void PlayerBehit() 
    {
        PlayAudio(audio_PlayerMain, p_Behit);
    }

    public void PlayerMove() 
    {
        PlayAudio(audio_PlayerMain, p_Move);
    }

    public void PlayerDash() 
    {
        PlayAudio(audio_PlayerMain, p_Dash);
    }

    public void PlayerEntrance() 
    {
        PlayAudio(audio_PlayerMain, p_Entrance);
    }

    //enemies
    public void EnemyPlayHit()
    {
        // Unlike the other enemy methods, the hit sound plays on the shared audio_Enemy, so
        // simultaneous hits restart one sound instead of stacking.
        PlayAudio(audio_Enemy, e_Hit);
    }

    public void EnemyPlayDie(AudioSource source)
    {
        // The caller passes its own AudioSource, so the sound plays from that enemy and does not
        // stop other enemies' sounds.
        PlayAudio(source, e_Die);
    }

    public void EnemyPlayArrow(AudioSource source)
    {
        PlayAudio(source, e_Arrow);
    }

    public void EnemyPlayShield(AudioSource source)
    {
        PlayAudio(source, e_Shield);
    }
    public void EnemyPlayExplosion(AudioSource source)
    {
        PlayAudio(source, e_Explosion);
    }

    //Boss
    //Hec
    public void HecPlayAttack(AudioSource source) 
    {
        // Boss sounds follow the same pattern and play on the boss's own source.
        PlayAudio(source, hec_Attack);
    }

    public void HecPlayBorn(AudioSource source)
    {
        PlayAudio(source, hec_Born);
    }

    public void HecPlayStartJump(AudioSource source)
    {
        PlayAudio(source, hec_StartJump);
    }

    public void HecPlayEndJump(AudioSource source)
    {
        PlayAudio(source, hec_EndJump);
    }

    public void HecPlayDie(AudioSource source)
    {
        PlayAudio(source, hec_Die);
    }

    //Buf
    public void BufPlayDie(AudioSource source)
    {
        PlayAudio(source, buf_Die);
    }

    public void BufPlayAttack(AudioSource source)
    {
        PlayAudio(source, buf_Attack);
    }

    public void BufPlayThrow(AudioSource source)
    {
        PlayAudio(source, buf_ThrowStone);
    }

    public void BufPlayStartThrow(AudioSource source)
    {
        PlayAudio(source, buf_StartMagic);
    }

    public void BufPlayDash(AudioSource source)
    {
        PlayAudio(source, buf_Dash);
    }

    public void BufPlayStartSkill2(AudioSource source)
    {
        PlayAudio(source, buf_StartSkill2);
    }

    public void BufPlaySkill2(AudioSource source)
    {
        PlayAudio(source, buf_PlaySkill2);
    }
    public void BufStoneGrounded(AudioSource source)
    {
        PlayAudio(source, buf_StoneGrounded);
    }

    //==============SOUND TRONG UI
    public void Button(AudioSource source) 
    {
        PlayAudio(source ,btn_Press);
    }

    public void PlayCoin()
    {
        // Coin, item drop and item pickup sounds all share audio_Coin and interrupt one another.
        PlayAudio(audio_Coin, coin);
    }

    public void PlayLevelUp()
    {
        // Uses the player level-up clip but on audio_UI, so it does not stop sounds on
        // audio_PlayerMain as PlayerLevelUp would.
        PlayAudio(audio_UI, p_LevelUp);
    }

    public void PlayDropItem()
    {
        PlayAudio(audio_Coin, e_dropItem);
    }

    public void PlayGetItem()
    {
        PlayAudio(audio_Coin, e_getItem);
    }
}

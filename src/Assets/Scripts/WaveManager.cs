/*
 * Holds a map's spawn waves: each Wave gives a camera range and a list of mini waves, and each
 * MiniWave an enemy id, count, spawn timing and stat multipliers. Awake and SetInstance both point
 * the static instance at this component.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaveManager : MonoBehaviour
{
    public static WaveManager instance;
    public List<Wave> listWave=new List<Wave>();

    private void Awake() 
    {
        instance = this;   
    }

    public void SetInstance() 
    {
        instance = this;
    }
}

[System.Serializable]
public class Wave 
{
    public bool expand;

    public float minPosCam;
    public float maxPosCam;

    public List<MiniWave> miniWaves = new List<MiniWave>(1);

}

[System.Serializable]
public class MiniWave 
{
    public bool expand;

    public int idEnemy;
    public int countEnemy;
    public float timeDelaySpawn;
    public float timeRateSpawn;

    public float scaleHP;
    public float scaleDamage;
    public float scaleArmor;
    public float scaleCoin;
    public float scaleSoul;
    public float scaleSpeed;

}

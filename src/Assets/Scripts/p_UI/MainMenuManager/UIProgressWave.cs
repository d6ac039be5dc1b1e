/*
 * Wave progress bar. UpdateTotalWave enables the track layout for the wave count. UpdateUITarget
 * takes the x position of that layout's child for the current wave, and Update slides the marker
 * there at speed units per second.
 */
using UnityEngine;

public class UIProgressWave : MonoBehaviour
{
    public static UIProgressWave instance;

    [SerializeField]
    private GameObject[] listUIProgess;

    [SerializeField]
    private Transform progressWave;

    [SerializeField]
    private float speed;

    public int totalWave;

    private bool isUpdateUI;

    private float xTarget;

    void Awake()
    {
        instance = this;
    }
    void Update()
    {
        if (isUpdateUI)
        {
            Vector3 tempPos = progressWave.localPosition;
            tempPos.x = Mathf.MoveTowards(tempPos.x, xTarget, speed * Time.deltaTime);
            progressWave.localPosition = tempPos;
            if (tempPos.x == xTarget)
            {
                isUpdateUI = false;
            }
        }
    }

    public void UpdateTotalWave(int total)
    {
        this.totalWave = total;
        // Layouts are indexed from two waves up: a total of 2 uses entry 0, so the total must be
        // at least 2.
        listUIProgess[totalWave -2].SetActive(true);
    }

    public void UpdateUITarget(int curWave)
    {
        xTarget = listUIProgess[totalWave - 2].transform.GetChild(curWave).localPosition.x;
        isUpdateUI = true;
    }
}

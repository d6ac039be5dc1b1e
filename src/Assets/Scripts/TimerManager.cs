/*
 * Gives a brief slow-motion effect: SlowMotion drops Time.timeScale to slowdownFactor and shrinks
 * the physics step to match, and Update ramps time back to normal.
 */
using UnityEngine;

public class TimerManager : MonoBehaviour
{
    public static TimerManager instance;

    bool isSlowMotion;

    [SerializeField] float slowdownFactor = 0.05f;
    [SerializeField] float slowdownLength = 2f;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (isSlowMotion) {
            // Unscaled delta keeps the ramp in real time; with factor 0.05 and length 2, reaching
            // 1 takes 0.95 × 2 = 1.9 seconds.
            Time.timeScale += (1f / slowdownLength) * Time.unscaledDeltaTime;
            Time.timeScale = Mathf.Clamp(Time.timeScale, 0f, 1f);

            if (Time.timeScale == 1f)
            {
                isSlowMotion = false;
                Time.fixedDeltaTime = 0.02f;
            }
        }
    }

    public void SlowMotion() 
    {
        isSlowMotion = true;
        Time.timeScale = slowdownFactor;
        Time.fixedDeltaTime = Time.timeScale * 0.02f;
    }
}

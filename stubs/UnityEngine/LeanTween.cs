// Stand-in for the LeanTween tweening library: rotateZ really turns the GameObject's z angle through the
// engine loop (a tween component on the GameObject that removes itself at the end).
using UnityEngine;

public enum LeanTweenType
{
    easeInOutQuart
}

public static class LeanTween
{
    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        LTDescr tween = gameObject.AddComponent<LTDescr>();
        tween.from = gameObject.transform.localEulerAngles.z;
        tween.to = to;
        tween.time = time;
        return tween;
    }
}

// one running tween: turns its GameObject's z angle from `from` to `to` over `time` seconds of game time
public class LTDescr : MonoBehaviour
{
    internal float from;
    internal float to;
    internal float time;
    private float elapsed;
    private bool easeInOutQuart;

    public LTDescr setEase(LeanTweenType ease)
    {
        easeInOutQuart = ease == LeanTweenType.easeInOutQuart;
        return this;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        if (easeInOutQuart)
            t = t < 0.5f ? 8f * t * t * t * t : 1f - 8f * (1f - t) * (1f - t) * (1f - t) * (1f - t);
        Vector3 angles = transform.localEulerAngles;
        transform.localEulerAngles = new Vector3(angles.x, angles.y, from + (to - from) * t);
        if (elapsed >= time)
            Destroy(this);
    }
}

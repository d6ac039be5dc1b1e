/*
 * A pooled afterimage of the player: Init places it at z 2 with the player's rotation and current
 * clip, and each frame it fades its tint through a MaterialPropertyBlock until timeLife runs out,
 * then calls Destroy.
 */
using UnityEngine;

public class PlayerGhost : PoolObject
{
    [SerializeField] float timeLife;
    [SerializeField] Animator animator;
    float timeOrg;
    [SerializeField] Renderer m_Mat;
    int fillPhase;
    float alpha = 0.5f;
    [SerializeField] Color fillPhaseColor;
    Color orgColor;
    MaterialPropertyBlock block;
    // Start is called before the first frame update
    void OnEnable()
    {
        // Life and alpha are reset on every activation from the pool; the property block changes
        // the tint on this renderer only, leaving the shared material as it is.
        timeOrg = timeLife;
        block = new MaterialPropertyBlock();
        alpha = 0.5f;
        fillPhaseColor.a = alpha;
        fillPhase = Shader.PropertyToID("_Color");                
        block.SetColor(fillPhase, fillPhaseColor);
        m_Mat.SetPropertyBlock(block);
    }

    public void Init (Vector3 pos, string curAnimation, float curTime) {
        transform.position = new Vector3(pos.x, pos.y, 2);
        transform.rotation = PlayerController.instance.transform.rotation;
        animator.Play(curAnimation, 0, curTime);
    }
    // Update is called once per frame
    void Update()
    {
        timeOrg -= Time.deltaTime;
        // Alpha drops 0.05 per frame whatever the frame time, so from 0.5 it reaches 0 after 10
        // frames, while the lifetime counts seconds.
        alpha -= 0.05f;
        fillPhaseColor = new Color(fillPhaseColor.r, fillPhaseColor.g, fillPhaseColor.b, alpha);
        block.SetColor(fillPhase, fillPhaseColor);
        m_Mat.SetPropertyBlock(block);
        if (timeOrg <= 0) {
            Destroy();
        }
    }
}

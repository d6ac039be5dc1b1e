/*
 * A hold-to-attack button: while the pointer is down, it calls the player's ButtonAttack every
 * frame. It plays a press or release animation from its first frame on each change.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIPlayerAttack : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private Animator m_Animator;
    private PlayerController player;

    private bool isPressing;
    
    private void Start()
    {
        m_Animator = GetComponent<Animator>();
        player = PlayerController.instance;
    }

    private void Update()
    {
        if (isPressing)
        {
            player.ButtonAttack();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPressing = true;
        m_Animator.Play("UIAttackDown", 0, 0);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPressing = false;
        m_Animator.Play("UIAttackUp", 0, 0);
    }
}

/*
 * A base tutorial step with an order and text; subclasses override CheckIfHappening.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public int order;
    [TextArea(1, 3)] public string explanation;
    public virtual void CheckIfHappening()
    {

    }
}

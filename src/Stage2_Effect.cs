using UnityEngine;

/// <summary>
/// One-shot hit effect: plays its clip on enable and hides itself when done.
/// </summary>
public class Stage2_Effect : MonoBehaviour
{
    private Animator effectAnim;
    private void OnEnable()
    {
        effectAnim = GetComponent<Animator>();
        effectAnim.Play("Effect");
    }

    /// <summary>
    /// Has no caller in code; Unity can reach it by name, for example from an animation
    /// event.
    /// </summary>
    private void OffEffect()
    {
        gameObject.SetActive(false);
    }
}

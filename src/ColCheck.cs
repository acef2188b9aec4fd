using UnityEngine;

/// <summary>
/// Starts phase 5 once, on the first player contact.
/// </summary>
public class ColCheck : MonoBehaviour
{
    public Animator flyBossAnim;
    bool alreadyUse;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !alreadyUse)
        {
            alreadyUse = true;
            flyBossAnim.Play("Start_Phase5");
        }
    }
}

/*
 * While the player stays in range of a living, non-raging boss, starts one wing swing and marks
 * the boss busy.
 */
using UnityEngine;

public class WingAttack : MonoBehaviour
{
    public Stage3_Boss stage3_Boss;
    public Animator wingAnim;
    public bool isSwing;

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !isSwing && !stage3_Boss.isDie && !stage3_Boss.onRage)
        {
            isSwing = true;
            stage3_Boss.onDeafultPattern = true;
            wingAnim.Play("WingAttack");
        }
    }
}

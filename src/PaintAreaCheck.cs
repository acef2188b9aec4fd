/*
 * Starts the boss's paint attack when the player enters this trigger while the boss is free of any
 * pattern, rage, death or ink form.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PaintAreaCheck : MonoBehaviour
{
    Stage4_Boss stage4_Boss;
    public float paintMotionTerm = 0.2f;

    private void Start()
    {
        stage4_Boss = GetComponentInParent<Stage4_Boss>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag.Equals("Player"))
        {
            if (stage4_Boss.onPattern || stage4_Boss.onRage || stage4_Boss.isDie ||stage4_Boss.isInkForm) 
            {
                return; 
            }
            // onPattern is set at once, so a second entry during the delay below is rejected.
            stage4_Boss.onPattern = true;
            stage4_Boss.PlayerDirectionCheck();
            StartCoroutine(PaintAttack());
        }
    }

    IEnumerator PaintAttack()
    {
        stage4_Boss.isMove = false;
        yield return new WaitForSeconds(paintMotionTerm);
        // Facing is checked again after paintMotionTerm in case the player moved during the wait.
        stage4_Boss.PlayerDirectionCheck();
        stage4_Boss.boss_Anim.Play("Boss_Paint");
    }
}

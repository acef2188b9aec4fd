/*
 * Leg part of the boss leg attack. Touching "Bottom" marks the parent LegAttackCtrl as on the
 * floor and advances the shared LegAttack count, which replays the pattern or, past 2, resets to 1
 * and ends the pattern after 0.5 s. Touching the player deals damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class TestColCheck : EnemyObject
{
    public int damage = 40;
    public float reduceTime = 0.33f;

	public override void OnEnable()
	{
        base.OnEnable();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // 바닥에 닿을 경우
        if (other.CompareTag("Bottom") == true)
        {
            this.GetComponentInParent<LegAttackCtrl>().isFloor = true;
            LegAttack.Instance.count++;
            // From count 1, the next landing makes 2 and replays; the one after makes 3, resets to
            // 1 and ends.
            if (LegAttack.Instance.count > 2)
            {
                LegAttack.Instance.count = 1;
                StartCoroutine(EndTerm());
                return;
            }
            LegAttack.Instance.PlayPattern();
        }
        // 플레이어에 닿을 경우
        if (other.CompareTag("Player") == true)
        {
            other.GetComponent<PlayerStatus>().Hit(damage, true);
        }
    }
	public override void Take_Damage(int damage)
	{
		// Hits count only while the leg rests on the floor, and each adds reduceTime to the
		// parent's timer.
		if (this.GetComponentInParent<LegAttackCtrl>().isFloor == false)
			return;

        base.Take_Damage(damage);
        this.GetComponentInParent<LegAttackCtrl>().timer += reduceTime;
    }
    IEnumerator EndTerm()
    {
        yield return new WaitForSeconds(0.5f);
        LegAttack.Instance.EndPattern_LegAttack();
    }
}

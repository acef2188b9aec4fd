/*
 * Runs the stage-two boss's leg pattern. After patternTerm seconds a leg is taken from the pool,
 * configured through LegAttackCtrl and placed at the player's x and this object's y. StopPattern
 * cancels a spawn that is still waiting and returns every object tagged LegAttack to the pool.
 * EndPattern_LegAttack plays the boss's end animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LegAttack : MonoBehaviour
{
    public Stage2_Boss stage2_Boss;

    public float patternTerm = 0.2f;
    public float speed;
    public int count;

    GameObject player;
    Coroutine curCor;

    /// <summary>
    /// Set in Awake with no check, so if several LegAttack objects exist, the last one to wake is
    /// the one Instance returns.
    /// </summary>
    static LegAttack instance;

    public static LegAttack Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        curCor = null;
        player = GameObject.FindWithTag("Player");
    }

    public void PlayPattern()
    {
        // curCor is overwritten on each call, so StopPattern can only cancel the most recent
        // pending spawn.
        curCor = StartCoroutine(StartPattern_LegAttack_Term());
    }

    public void StopPattern()
    {
        if (curCor != null)
        {
            StopCoroutine(curCor);
        }
        GameObject[] spawnLegObj = GameObject.FindGameObjectsWithTag("LegAttack");
        for(int i=0;i<spawnLegObj.Length;i++)
        {
            ObjectPool.Instance.PushToPool("LegAttack", spawnLegObj[i]);
        }
    }

    public IEnumerator StartPattern_LegAttack_Term()
    {
        yield return new WaitForSeconds(patternTerm);

        Spawn_LegAttack();
    }

    void Spawn_LegAttack()
    {
        GameObject leg = ObjectPool.Instance.PopFromPool("LegAttack");

        // The x value is taken once, at spawn time; any later tracking is done by LegAttackCtrl
        // itself.
        Vector2 pos = new Vector2(player.transform.position.x, transform.position.y);


        leg.SetActive(true);
        leg.GetComponent<LegAttackCtrl>().playerTr = player.transform;
        leg.GetComponent<LegAttackCtrl>().speed = speed;
        // A count of 1 makes the leg follow the player's x for chaseTime before dropping; other
        // values drop at once.
        leg.GetComponent<LegAttackCtrl>().LegAttackType(count);

        leg.transform.position = pos;
    }

    public void EndPattern_LegAttack()
    {
        // Plays the end clip directly on the boss animator.
        stage2_Boss.boss_Anim.Play("LegAttack_End");
    }
}

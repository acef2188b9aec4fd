/*
 * On each enable, waits 2 s and then pops one "Leg_v4" at each spawnTr position. StopPattern
 * cancels a spawn still waiting and returns every "Leg_v4"-tagged object to the pool.
 */
using UnityEngine;
using System.Collections;

public class Leg_v4_Spawn : MonoBehaviour 
{
    public Transform[] spawnTr;

    private void OnEnable()
    {
        PlayPattern();
    }

    public void PlayPattern()
    {
        StartCoroutine(SpawnLeg());
    }

    private IEnumerator SpawnLeg()
    {
        yield return new WaitForSeconds(2f);

        for (int i = 0; i < spawnTr.Length; ++i)
        {
            GameObject leg = ObjectPool.Instance.PopFromPool("Leg_v4");
            leg.transform.position = spawnTr[i].position;
            leg.SetActive(true);
        }
    }

    public void StopPattern()
    {
        // Stopping the coroutines cancels a pending 2 s wait, so no legs appear after the stop.
        StopAllCoroutines();
        GameObject[] legs = GameObject.FindGameObjectsWithTag("Leg_v4");

        for(int i = 0; i < legs.Length; ++i)
        {
            ObjectPool.Instance.PushToPool("Leg_v4", legs[i]);      
        }
    }
}

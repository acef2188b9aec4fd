/*
 * Child trigger of a big fireball that turns player contact into an explosion. Once the parent
 * BigFireCtrl is full size and alive, touching the Player stops it, spawns a pooled ShockWave here
 * and returns bigFire to the BigFire pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/******************************************************
 * 
 * 
 * 터졌을 때 충격파를 보낸다
 * 
 * *****************************************************/
public class BoomCtrl : MonoBehaviour
{
    BigFireCtrl bigFireCtrl;
    public GameObject bigFire;

    private void Start()
    {
        bigFireCtrl = GetComponentInParent<BigFireCtrl>();
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Contact during growth, or while shrinking after death, is ignored.
        if (!bigFireCtrl.isBig || bigFireCtrl.isDie) return;
        if(other.CompareTag("Player"))
        {
            bigFireCtrl.isMove = false;

            StartCoroutine(SpawnShockWave());
        }
    }
    #region SpawnShockWave
    IEnumerator SpawnShockWave()
    {
        GameObject shockWave = Singleton<ObjectPool>.Instance.PopFromPool("ShockWave");
        shockWave.transform.position = transform.position;
        shockWave.SetActive(true);
        // Pooling happens before the single yield, so the fireball is already gone when the
        // coroutine resumes.
        Singleton<ObjectPool>.Instance.PushToPool("BigFire", bigFire);

        yield return null;
    }
    #endregion
}

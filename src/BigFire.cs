/*
 * Runs the stage-3 big-fire attack. PlayPattern starts a coroutine that pops one pooled BigFire at
 * spawnTr and hands it speed and the player's transform so BigFireCtrl can chase. After five
 * seconds the coroutine returns the flying animator to Idle and reports the end to stage3_Boss.
 * StopPattern cancels that coroutine and sends every object tagged BigFire back to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/******************************************************
 * 
 * 3스테이지 빅 파이어 생성 스크립트
 * 
 * 
 * 
 * *****************************************************/
public class BigFire : MonoBehaviour
{
    public Stage3_Boss stage3_Boss;

    public float speed;
    public Transform spawnTr;
    public Animator flyVerAnim;

    private Transform playerTr;

    private Coroutine curCor;

    public AudioSource audioSource;
    public AudioClip fireBallSound;


    // Start is called before the first frame update
    void Start()
    {
        // Cached once; every fireball spawned later receives this same transform as its chase
        // target.
        playerTr = GameObject.FindWithTag("Player").transform;
    }

   
    #region 상태 관리 함수
    public void PlayPattern()
    {
        curCor = StartCoroutine(SpawnBigFire());
    }

    public void StopPattern()
    {
        if (curCor != null)
        {
            StopCoroutine(curCor);
        }

        // Fireballs are collected by tag, so every active object tagged BigFire is returned, not
        // only the one spawned by the current coroutine.
        GameObject[] bigFires = GameObject.FindGameObjectsWithTag("BigFire");

        for (int i = 0; i < bigFires.Length; i++)
        {
            Singleton<ObjectPool>.Instance.PushToPool("BigFire", bigFires[i]);
        }

    }

    public void RePlayPattern()
    {
        PlayPattern();
    }
    #endregion

    #region 파이어
    IEnumerator SpawnBigFire()
    {
        audioSource.PlayOneShot(fireBallSound);
        GameObject bigFire = Singleton<ObjectPool>.Instance.PopFromPool("BigFire");
        bigFire.transform.position = spawnTr.position;
        // Both values must be set before SetActive, because BigFireCtrl.OnEnable immediately
        // starts the growth that reads speed.
        bigFire.GetComponent<BigFireCtrl>().speed = speed;
        bigFire.GetComponent<BigFireCtrl>().playerTr = playerTr;
        bigFire.SetActive(true);



        // The boss is told the pattern ended after a fixed five seconds, whether or not the
        // fireball is still alive.
        yield return new WaitForSeconds(5.0f);
        flyVerAnim.Play("Idle");
        stage3_Boss.Stage3_AnimEndPoint();
    }
    #endregion
}

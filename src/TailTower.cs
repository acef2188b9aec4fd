/*
 * Raises a pooled Top tower under the player at intervals for the stage-one boss. Update counts
 * time and starts TopAttack. TopAttack gives a 2.5-second warning, places the tower one unit left
 * of the player at this object's height, waits upTime, then moves it up until it is height above
 * this object. Sounds and the boss animation are skipped while the boss is in another pattern or
 * raging.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TailTower : MonoBehaviour
{
    public Stage1_Boss stage1_Boss;

    public float spawnCycleTime;
    public bool stopPlay;

    public float timer;

    public float height;
    public float speed;

    public float upTime;
    public float downTime;

    public Animator anim;

    [Range(0, 10)]
    public float sideDistance;

    public GameObject topSpawnPos;

    Coroutine curCor;
    GameObject player;

    public AudioSource audioSource;
    public AudioClip tailReadySound1;
    public AudioClip tailReadySound2;
    public AudioClip tailSound;
    public AudioClip roarSound;

    private void Start()
    {
        player = GameObject.FindWithTag("Player");
    }


    private void Update()
    {
        if (stopPlay)
        {
            return;
        }

        timer += Time.deltaTime;

        // With spawnCycleTime 10, an attack starts every 7.5 seconds of timer, so towers rise 7.5
        // seconds apart, each 2.5 seconds after its warning starts.
        if (timer >= spawnCycleTime - 2.5f)
        {
            timer = 0;
            PlayPattern();
        }
    }

    public void PlayPattern()
    {
        curCor = StartCoroutine(TopAttack());        
    }

    public void StopPattern()
    {
        // Only pauses the timer; a TopAttack already running goes on to finish.
        stopPlay = true;
    }

    public void ReplayPattern()
    {
        timer = 0;
        stopPlay = false;
    }

    IEnumerator TopAttack()
    {
        // Replaces the inspector value from the first attack onward.
        spawnCycleTime = 10;

        if (!stage1_Boss.onPattern && !stage1_Boss.onRage) { audioSource.PlayOneShot(tailReadySound1); }

        yield return new WaitForSeconds(2.5f);
        // Stopping the source cuts the first warning sound before the next cue.
        audioSource.Stop();
        if (!stage1_Boss.onPattern && !stage1_Boss.onRage) { audioSource.PlayOneShot(tailReadySound2); }
        if (!stage1_Boss.onPattern && !stage1_Boss.onRage) { stage1_Boss.boss_Anim.Play("stage1_boss_TailTower"); audioSource.PlayOneShot(roarSound); }

        GameObject top = ObjectPool.Instance.PopFromPool("Top");

        // The tower is placed before SetActive so TopCtrl.OnEnable records this spawn height.
        top.transform.position = new Vector3(player.transform.position.x - 1, transform.position.y, transform.position.z);

        top.SetActive(true);
        audioSource.Stop();
        yield return new WaitForSeconds(upTime);
        if (!stage1_Boss.onPattern && !stage1_Boss.onRage) { audioSource.PlayOneShot(tailSound); }

        // MoveTowards lands exactly on the target, so exact equality can end the loop; the target
        // follows this object's current y.
        while (top.transform.position.y != transform.position.y + height)
        {
            top.transform.position = Vector3.MoveTowards(top.transform.position, new Vector3(top.transform.position.x, transform.position.y + height, top.transform.position.z), Time.deltaTime * speed);
            yield return null;
        }
    }
}

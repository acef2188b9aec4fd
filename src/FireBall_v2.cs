/*
 * One second after PlayPattern, places four "SkyInkFire" projectiles around the player's current
 * position. Two go above the player and two go level with the player, each pair mirrored in
 * position and angle by the sign i. Three seconds later it plays flyAnim "FireBall_End".
 * StopPattern stops the spawn coroutine and returns every SkyInkFire to the pool. FireBallSync
 * plays the fire sound twice, 0.5 s apart.
 */
using UnityEngine;
using System.Collections;

public class FireBall_v2 : MonoBehaviour
{
    public Stage3_Boss stage3_Boss;
    public float speed = 2f;
    public float dis1 = 5f;
    public float dis2 = 15f;
    public float[] angle;
    private Transform playerTr;
    public Animator flyAnim;
    private Coroutine curCor;
    public AudioSource audioSource;
    public AudioClip fireBallSound;

    void Start()
    {
        playerTr = GameObject.FindWithTag("Player").transform;
    }

    public void PlayPattern()
    {
        curCor = StartCoroutine(SpawnFireBall());
    }

    public void StopPattern()
    {
        if(curCor != null)
            StopCoroutine(curCor);

        GameObject[] fires = GameObject.FindGameObjectsWithTag("SkyInkFire");

        for(int i = 0; i < fires.Length; ++i)
        {
            ObjectPool.Instance.PushToPool("SkyInkFire", fires[i]);
        }
    }

    public void RePlayPattern()
    {
        PlayPattern();
    }

    private IEnumerator SpawnFireBall()
    {
        yield return new WaitForSeconds(1f);

        // i takes only -1 and 1, once for each mirrored side.
        for (int i = -1; i < 2; i += 2)
        {
            GameObject fire = ObjectPool.Instance.PopFromPool("SkyInkFire");
            // height = dis2 · sin 60° ≈ 12.99 for dis2 15, and x is offset by -dis2·i/2 (±7.5).
            // Each upper fire is therefore 15 from the player, 60° above the horizontal.
            float height = dis2 * Mathf.Sin(60 * Mathf.Deg2Rad);
            fire.transform.position = new Vector2((playerTr.position.x + playerTr.position.x - dis2 * i) / 2f, playerTr.position.y + height);
            // angle must hold at least two entries; this pair uses angle[0] and the level pair
            // uses angle[1].
            fire.transform.eulerAngles = new Vector3(0, 0, angle[0] * i);
            fire.GetComponent<SkyInkFireCtrl>().speed = speed;
            fire.GetComponent<SkyInkFireCtrl>().damage = 25;
            fire.GetComponent<SkyInkFireCtrl>().isPhase5 = true;
            fire.SetActive(true);
        }

        for (int i = -1; i < 2; i += 2)
        {
            GameObject fire = ObjectPool.Instance.PopFromPool("SkyInkFire");
            // For i = -1 the fire is placed at the player's x + 15, and for i = 1 at x - 15.
            fire.transform.position = new Vector2(playerTr.position.x - i * dis2, playerTr.position.y);
            fire.transform.eulerAngles = new Vector3(0, 0, angle[1] * i);
            fire.GetComponent<SkyInkFireCtrl>().speed = speed;
            fire.GetComponent<SkyInkFireCtrl>().damage = 25;
            fire.GetComponent<SkyInkFireCtrl>().isPhase5 = true;
            fire.SetActive(true);
        }

        yield return new WaitForSeconds(3f);
        flyAnim.Play("FireBall_End");
    }

    private void FireBallSync()
    {
        StartCoroutine(FireBallSoundSynce());
    }

    private IEnumerator FireBallSoundSynce()
    {
        audioSource.PlayOneShot(fireBallSound);    
        yield return new WaitForSeconds(0.5f);
        audioSource.PlayOneShot(fireBallSound);
    }
}

/*
 * Boss nail pattern fired as two waves on opposite sides: a column of nailCount pooled nails
 * sideDistance to one side, then a second column on the other side, after which the boss end
 * animation plays. The shared count tells the coroutines which wave they are. An outside call made
 * while count is 0 picks a random side, and the chained call made while count is 1 takes the
 * other.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NailAttack : MonoBehaviour
{
    public Stage2_Boss stage2_Boss;

    public float sideDistance;
    public float height;
    public int nailCount;
    public float nailTerm;
    public int count = 0;
    Vector3 nailRot;
    float dir;

    public AudioSource audioSource;
    public AudioClip nailAttackSound;

    public void SoundSync() { if (!audioSource.isPlaying) { audioSource.PlayOneShot(nailAttackSound); } }

    public void PlayPattern()
    {
		if (count == 0)
		{
            // Comparing a 0..1 random value with 0.5 picks each side about half the time.
            dir = Random.Range(0.0f, 1.0f) > 0.5 ? 1.0f : -1.0f;
        }
		else
		{
            dir *= -1.0f;
		}
            StartCoroutine(SpawnNail(sideDistance * dir));
    }
    IEnumerator SpawnNail(float distance)
    {
        // Counted before the 0.5 s delay, so the chain check below sees this wave's number.
        count++;
        yield return new WaitForSeconds(0.5f);

        if (distance < 0)
        {
            // A left column (distance < 0) gets z = 90 and a right column z = -90; NailCtrl reads
            // this sign to set its shake direction.
            nailRot = new Vector3(0, 0, 90);
        }
        else
        {
            nailRot = new Vector3(0, 0, -90);
        }
        for (int i = 0; i < nailCount; i++)
        {
            GameObject nail = Singleton<ObjectPool>.Instance.PopFromPool("NailAttack");
            // Nails stack upward from this object's height in steps of height: with nailCount 3
            // and height 2 they sit at y, y+2 and y+4, shifted by distance in x.
            nail.transform.position = new Vector2(
                transform.position.x + distance,
                transform.position.y + (height * i));
            nail.transform.rotation = Quaternion.Euler(nailRot);
            // Each nail gets this component so it can call SoundSync when its thrust starts.
            nail.GetComponent<NailCtrl>().nailAttack = GetComponent<NailAttack>();
            nail.SetActive(true);
        }
        yield return new WaitForSeconds(nailTerm);
        // Only the first wave chains the second one and ends there. The second wave reaches 2 and
        // stops the chain.
        if (count == 1)
        {
            PlayPattern();
            yield break;
        }
        yield return new WaitForSeconds(5.0f);
        // Only the second wave's coroutine gets here, plays the end and resets the count to 0.
        if (count == 2)
        {
            // 애니메이션 재생
            stage2_Boss.boss_Anim.Play("NailAttack_End");
            count = 0;
        }
    }
}

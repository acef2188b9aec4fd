/*
 * PlayPattern has the boss check the player's direction, fixes the arm at -90 degrees, then runs a
 * coroutine that fires count pooled "Bullet4" shots, shootTerm seconds apart, from spawnTr along
 * the arm's rotation. Every shot is kept in a list so StopPattern can halt the coroutine and
 * return them all. When the coroutine runs to the end it reports the finished shoot to the boss
 * and clears the phase and pattern flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shoot4_Fire : MonoBehaviour
{
    public Stage4_Boss stage4_Boss;
    public Phase1_Shoot phase1_Shoot;
    public Transform spawnTr;
    public Transform armTr;

    private Coroutine curCor;
    public int count = 5;
    public float shootTerm = 0.2f;
    private List<GameObject> bullet = new List<GameObject>();

    public void PlayPattern()
    {
        stage4_Boss.PlayerDirectionCheck();
        SetAngle();
        curCor = StartCoroutine(Shoot4());
    }

    public void StopPattern()
    {
        if (curCor != null)
            StopCoroutine(curCor);

        for (int i = 0; i < bullet.Count; i++)
        {
            Singleton<ObjectPool>.Instance.PushToPool("Bullet4", bullet[i]);
        }
        bullet.Clear();
    }

    private void SetAngle()
    {
        armTr.eulerAngles = new Vector3(0, 0, -90);
    }

    private IEnumerator Shoot4()
    {
        for (int i = 0; i < count; i++)
        {
            GameObject bullet4 = Singleton<ObjectPool>.Instance.PopFromPool("Bullet4");
            bullet4.transform.position = spawnTr.position;
            // Pooled objects keep field values from earlier use, so the flag is reset before
            // activation.
            bullet4.GetComponent<BoomBullet>().isDamage = false;
            bullet4.transform.eulerAngles = armTr.eulerAngles;
            bullet4.SetActive(true);

            bullet.Add(bullet4);

            yield return new WaitForSeconds(shootTerm);
        }

        // With count 5 and shootTerm 0.2, this runs about 1 s after the first shot, after five
        // waits.
        stage4_Boss.Phase1_EndShoot();
        phase1_Shoot.canPlay = false;
        phase1_Shoot.onPlay = false;
        stage4_Boss.onPattern = false;
    }
}

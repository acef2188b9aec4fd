/*
 * Fires a quick horizontal burst of Bullet2 shots toward the player's side. Shoot2 sets the arm
 * once, to 0° or 180° on Z, so the burst doesn't track the player. It then fires count shots
 * shootTerm apart and resets the boss and Phase1_Shoot flags when done. StopPattern stops the
 * coroutine and pools the listed shots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shoot2_Fire : MonoBehaviour
{
    public Stage4_Boss stage4_Boss;
    public Phase1_Shoot phase1_Shoot;
    public Transform spawnTr;
    public Transform armTr;
    Transform playerTr;

    public int count = 5;
    public float shootTerm = 0.2f;

    List<GameObject> bullet = new List<GameObject>();
    Coroutine curCor;

    private void OnEnable()
    {
        playerTr = GameObject.FindWithTag("Player").transform;
    }

    public void PlayPattern()
    {
        curCor = StartCoroutine(Shoot2());
    }

    public void StopPattern()
    {
        if (curCor != null)
        {
            StopCoroutine(curCor);
        }
        for (int i = bullet.Count - 1; i >= 0; i--)
        {
            ObjectPool.Instance.PushToPool("Bullet2", bullet[i]);
            bullet.RemoveAt(i);
        }
    }

    void SetAngle()
    {
        float posX = playerTr.position.x - transform.position.x;
        // This compares against this object's X, not the arm's. A player to the right gives 180°.
        float dir = posX > 0f ? 180f : 0f;
        armTr.eulerAngles = new Vector3(0f, 0f, dir);
    }

    IEnumerator Shoot2()
    {
        stage4_Boss.PlayerDirectionCheck();
        SetAngle();
        for (int i = 0; i < count; i++)
        {
            GameObject bullet2 = ObjectPool.Instance.PopFromPool("Bullet2");
            // Even-numbered shots fire at spawn height and odd ones 0.2 lower, so a count of 5
            // gives heights y, y-0.2, y, y-0.2, y.
            float height = i % 2 == 0 ? spawnTr.position.y : spawnTr.position.y - 0.2f;
            bullet2.transform.position = new Vector3(spawnTr.position.x, height);
            bullet2.transform.eulerAngles = armTr.eulerAngles;
            bullet2.SetActive(true);
            bullet.Add(bullet2);
            yield return new WaitForSeconds(shootTerm);
        }
        stage4_Boss.Phase1_EndShoot();
        phase1_Shoot.onPlay = false;
        phase1_Shoot.canPlay = false;
        stage4_Boss.onPattern = false;
    }
}

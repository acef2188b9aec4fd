/*
 * Fires a short burst of Bullet1 shots from an arm that tracks the player. Shoot1 sets isShoot so
 * Update re-aims the arm every frame, waits 1 s, and then fires count shots shootTerm apart along
 * the arm's angle. It ends by handing control back to the boss and Phase1_Shoot. StopPattern stops
 * the coroutine and pools any shots still listed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shoot1_Fire : MonoBehaviour
{
    public Stage4_Boss stage4_Boss;
    public Phase1_Shoot phase1_Shoot;
    public Transform spawnTr;
    public Transform armTr;
    Transform playerTr;
    public Transform headTr;

    public int count = 3;
    public float shootTerm = 0.5f;
    
    bool isShoot;

    public List<GameObject> bullet = new List<GameObject>();
    Coroutine curCor;

    private void OnEnable()
    {
        playerTr = GameObject.FindWithTag("Player").transform;
        isShoot = false;
    }

    public void PlayPattern()
    {
        curCor = StartCoroutine(Shoot1());
    }

    public void StopPattern()
    {
        isShoot = false;
        if (curCor != null)
        {
            StopCoroutine(curCor);
        }
        // Iterating backwards keeps RemoveAt from skipping entries.
        for (int i = bullet.Count - 1; i >= 0; i--)
        {
            ObjectPool.Instance.PushToPool("Bullet1", bullet[i]);
            bullet.RemoveAt(i);
        }
    }

    private void Update()
    {
        if (!isShoot)
        {
            return;
        }
        stage4_Boss.PlayerDirectionCheck();
        Vector3 vec = armTr.position - playerTr.position;
        vec.Normalize();
        // The Z angle comes from the arm-minus-player vector. For example, a player 1 left and 1
        // below the arm gives (0.71, 0.71) and 45°.
        float angle = Mathf.Atan2(vec.y, vec.x) * Mathf.Rad2Deg;
        // When the player is to the right, the arm is also turned 180° about X.
        float dir = armTr.position.x - playerTr.position.x > 0f ? 0f : 180f;
        armTr.rotation = Quaternion.Euler(0f, 0f, angle);
        armTr.Rotate(dir, 0f, 0f);
    }

    IEnumerator Shoot1()
    {
        isShoot = true;
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < count; i++)
        {
            stage4_Boss.PlayerDirectionCheck();
            GameObject bullet1 = ObjectPool.Instance.PopFromPool("Bullet1");
            bullet1.transform.position = spawnTr.position;
            bullet1.transform.eulerAngles = armTr.eulerAngles;
            bullet1.SetActive(true);
            bullet.Add(bullet1);
            yield return new WaitForSeconds(shootTerm);
        }
        stage4_Boss.Phase1_EndShoot();
        phase1_Shoot.canPlay = false;
        phase1_Shoot.onPlay = false;
        stage4_Boss.onPattern = false;
        isShoot = false;
    }
}

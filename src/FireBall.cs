/*
 * Runs the fireball attack. PlayPattern plays the steam sound and animations, waits
 * startSteamTerm, then Spawn runs spawnCount rounds, each 0.5 s apart. Each round sets a boss
 * animation trigger named after the chosen lane, waits 0.2 s, and fires one ball from the
 * "FireBall" pool at spawnTr raised by that lane's height. After the last round, count goes back
 * to 0 and the boss returns to idle through Stage3_AnimEndPoint and the "Idle" trigger.
 */
using UnityEngine;
using System.Collections;

public class FireBall : MonoBehaviour
{
    public Stage3_Boss stage3_Boss;
    public Transform spawnTr;
    public float originHeight = 2.5f;
    public float height;
    public int spawnCount = 3;
    public float startSteamTerm = 1f;
    public float fireAnimSync = 0.5f;
    public float spawnTerm = 0.5f;
    public int count;

    public Animator smallSteamAnim;
    public Animator bigSteamAnim;

    public AudioSource audioSource;
    public AudioClip steamSound;
    public AudioClip fireBallSound;

    public int beforeNum = -1;

    public void PlayPattern()
    {
        StartCoroutine(PatternSetting());
    }

    private IEnumerator PatternSetting()
    {
        audioSource.PlayOneShot(steamSound);
        smallSteamAnim.Play("Steam");
        bigSteamAnim.Play("Steam");
        yield return new WaitForSeconds(startSteamTerm);
        FirePattern();
    }

    private void FirePattern()
    {
        StartCoroutine(Spawn());
    }

    private IEnumerator Spawn()
    {
        // count is raised before SelectPosName, so the first round sees 1 (odd) and picks an upper
        // lane. With spawnCount 3 the order is upper, Bottom, upper.
        count += 1;

        stage3_Boss.boss_Anim.SetTrigger(SelectPosName());

        yield return new WaitForSeconds(0.2f);
        SpawnFire();

        // This is an equality test, so count must start below spawnCount for the pattern to end.
        if(count == spawnCount)
        {
            count = 0;
            stage3_Boss.Stage3_AnimEndPoint();
            stage3_Boss.boss_Anim.SetTrigger("Idle");
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            FirePattern();
        }
    }

    private string SelectPosName()
    {
        string name = string.Empty;

        if (count % 2 == 0)
        {
            name = "Bottom";
            // Lane heights are Bottom 0, Middle originHeight (2.5) and Top twice that (5).
            height = originHeight * 0;
        }
        else
        {
            // Random.Range with ints excludes the top value, so lane is 1 or 2; the loop never
            // picks the same upper lane twice running.
            int lane = Random.Range(1, 3);

            while (true)
            {
                if (lane != beforeNum)
                    break;
                lane = Random.Range(1, 3);
            }

            // beforeNum is never reset, so the first upper lane of a pattern also differs from the
            // last upper lane of the previous one.
            beforeNum = lane;

            switch (lane)
            {
                case 1:
                    name = "Top";
                    height = originHeight * 2f;
                    break;
                case 2:
                    name = "Middle";
                    height = originHeight * 1f;
                    break;
            }
        }

        return name;
    }

    public void SpawnFire()
    {
        audioSource.PlayOneShot(fireBallSound);
        GameObject fire = ObjectPool.Instance.PopFromPool("FireBall");
        fire.transform.position = spawnTr.position + new Vector3(0f, height);
        fire.SetActive(true);
    }
}

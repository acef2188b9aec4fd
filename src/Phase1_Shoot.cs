/*
 * Chooses and starts one of the boss's gun patterns on a cooldown. Update sets canPlay once
 * shootCoolTime has passed, and PlayPattern shows one gun and starts its fire script. Each fire
 * script clears canPlay and onPlay when it finishes, which restarts the count. StopPattern hides
 * the arm and stops all four fire scripts.
 */
using UnityEngine;

public class Phase1_Shoot : MonoBehaviour
{
    public Stage4_Boss stage4_Boss;
    public bool canPlay;
    public bool onPlay;

    public Shoot1_Fire shoot1_Fire;
    public Shoot2_Fire shoot2_Fire;
    public Shoot3_Fire shoot3_Fire;
    public Shoot4_Fire shoot4_Fire;

    public GameObject[] gunObj;

    public float timer;
    public float shootCoolTime = 2f;

    private void Update()
    {
        if (canPlay)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer >= shootCoolTime)
        {
            canPlay = true;
            timer = 0f;
        }
    }

    public void PlayPattern()
    {
        if (onPlay)
        {
            return;
        }
        onPlay = true;
        SelectGun();
    }

    public void ReplayPattern()
    {
        // Restarts the cooldown from zero without starting a pattern.
        timer = 0f;
        canPlay = false;
    }

    public void StopPattern()
    {
        stage4_Boss.arm.SetActive(false);
        shoot1_Fire.StopPattern();
        shoot2_Fire.StopPattern();
        shoot3_Fire.StopPattern();
        shoot4_Fire.StopPattern();
    }

    void SelectGun()
    {
        // The integer Random.Range excludes its upper bound. Before phaseCount reaches 2, only
        // guns 0 and 1 can be picked, and from then on guns 0 to 3. gunObj needs at least that
        // many entries.
        int count = stage4_Boss.phaseCount >= 2 ? 4 : 2;
        int rnd = Random.Range(0, count);

        for (int i = 0; i < gunObj.Length; i++)
        {
            gunObj[i].SetActive(false);
        }
        gunObj[rnd].SetActive(true);

        switch (rnd)
        {
            case 0:
                shoot1_Fire.PlayPattern();
                break;
            case 1:
                shoot2_Fire.PlayPattern();
                break;
            case 2:
                shoot3_Fire.PlayPattern();
                break;
            case 3:
                shoot4_Fire.PlayPattern();
                break;
        }
    }
}

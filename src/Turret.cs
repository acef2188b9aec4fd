/*
 * Fires bursts of three pooled Cannon shots, 0.5 seconds apart with attackTime between bursts,
 * once startTime has passed. It fires only while the player is to its left, or level within 0.1.
 * CheckFlipX records this in passPlayer at the end of each LateUpdate, and the next frame uses it.
 */
using UnityEngine;

public class Turret : MonoBehaviour
{
    public float findRange;
    public float ballSpeed;
    public float attackTime;
    public float startTime;
    public float attackRange;

    float startCheck;
    bool isFindPlayer;
    Transform player;
    float timeCheck;

    bool isAttack;
    bool passPlayer;

    float reAttackTime = 0.5f;
    float checkRe;
    int count;

    SoundController thisSound;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        // Starting at attackTime makes the first burst begin right after the start delay.
        timeCheck = attackTime;

        thisSound = GetComponent<SoundController>();
    }

    private void LateUpdate()
    {
        if(startCheck <= startTime)
        {
            startCheck += Time.deltaTime;
        }
        else
        {
            if(!passPlayer)
            {
                // While the player is to the right, the timers pause rather than reset, so a
                // partial burst resumes later.
                timeCheck += Time.deltaTime;
                if (timeCheck >= attackTime)
                {
                    checkRe += Time.deltaTime;


                    if (checkRe >= reAttackTime)
                    {
                        GameObject ball = Singleton<ObjectPool>.Instance.PopFromPool("Cannon", null);
                        thisSound.PlaySound("GunFire2");
                        ball.transform.position = transform.position;
                        Cannon ballScript = ball.GetComponent<Cannon>();
                        ballScript.isTurret = true;
                        ballScript.speed = ballSpeed;
                        // Shots get no target; they are marked isTurret and given attackRange as
                        // expTime.
                        ballScript.expTime = attackRange;

                        ball.SetActive(true);
                        checkRe = 0;
                        count++;

                     
                    }
                    if (count >= 3)
                    {
                        timeCheck = 0;
                        count = 0;
                    }
                }
            }
            
        }
        CheckFlipX(player.position);
    }
    void CheckFlipX(Vector3 target)
    {
        // With the turret at x 5, a player at 4.9 gives 5.0 <= 5 and firing continues; a player at
        // 4.95 gives 5.05 and firing stops.
        if(target.x+0.1f <= transform.position.x)
        {
            passPlayer = false;
        }
        else
        {
            passPlayer = true;
        }
    }
}

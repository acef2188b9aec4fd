/*
 * A crumbling platform. A player standing on it breaks it at once if isFast; otherwise it starts a
 * countdown, as does a bullet when isHit is set. After the break, DisappearThis schedules a return
 * after returnTime unless noReturn is set, which restores the collider and the "Idle" animation.
 * Disabling the object resets all of this state.
 */
using UnityEngine;

public class DisaObj : MonoBehaviour
{
    public float brokenTime;
    public bool isFast;
    public bool noReturn;
    private Animator thisAni;
    private BoxCollider2D thisColl;
    private bool goDisa;
    private float checkTime;
    private float returnCheck;
    public float returnTime;

    public bool isHit;
    private bool goReturn;

    private float stayCheck;
    private bool startOn;
    private void Awake()
    {
        thisAni = GetComponent<Animator>();
        thisColl = GetComponent<BoxCollider2D>();
        startOn = true;
    }
    private void Update()
    {
        if (goDisa == true)
        {
            // checkTime keeps counting after the break. For example, with brokenTime 1, "Broken"
            // plays from 1 s and the collider turns off from 1.3 s.
            checkTime += Time.deltaTime;
            if(checkTime >= brokenTime)
            {
                thisAni.Play("Broken");
                if(checkTime >= brokenTime + 0.3f)
                {
                    thisColl.enabled = false;
                }
            }
        }
        // Return is driven by returnCheck, the time since the platform went.
        if (goReturn)
        {
            returnCheck += Time.deltaTime;
            if (returnCheck >= returnTime)
            {
                thisColl.enabled = true;
                goDisa = false;
                thisAni.Play("Idle");
                checkTime = 0;
                returnCheck = 0;
                goReturn = false;
            }
        }
    }

    void DisappearThis()
    {
        if (!noReturn)
        {
            goReturn = true;
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.transform.tag == "Player")
        {
            Vector3 pos1 = collision.transform.position - transform.position;
            float offY = thisColl.offset.y;
            // The player must be more than one unit above the collider offset. For example, offset
            // y 0.5 needs a height difference of at least 1.5.
            if (pos1.y < offY + 1)
            {
                return;
            }
            // Standing time adds up over physics steps and resets when the player leaves. At a
            // 0.02 s step the third step, at 0.06, passes 0.05.
            stayCheck += Time.deltaTime;
            if (stayCheck < 0.05f)
                return;
            
            if (isFast)
            {
                thisAni.Play("Broken");
                // Fast platforms break at once, their animator running 1.5 times as fast.
                thisAni.speed = 1.5f;
                thisColl.enabled = false;
                stayCheck = 0;
            }
            else
            {
                stayCheck = 0;
                goDisa = true;
            }
        }
    }
    
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.transform.tag == "Player")
        {
            stayCheck = 0;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.transform.tag == "Bullet")
        {
            if (isHit)
            {
                goDisa = true;
            }
        }
    }
    private void OnDisable()
    {
        // startOn is set in Awake, so every disable after that restores the intact state.
        if (startOn)
        {
            thisColl.enabled = true;
            goDisa = false;
            thisAni.StopPlayback();
            checkTime = 0;
            goReturn = false;
            returnCheck = 0;
        }
    }
}

/*
 * Paired teleport flower. While this flower is on, each frame it sends its partner an ink hit so
 * the partner whitens as well. A player entering it plays PotalFrom here and OtherWhite on the
 * partner, disables the entering collider, and marks the partner with otherFlower so it does not
 * teleport back. PotalPlayer moves the player to the partner and starts a coroutine that, after
 * half a second, restores the collider, launches the player and clears otherFlower on both
 * flowers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WhiteFlower : WhiteColor
{
    public float potalTime;

    private Animator thisAni;

    public Transform flower;
    private bool isPlay;

    [HideInInspector]
    public bool otherFlower;
    private ColorController thisColor;
    private ColorController otherColor;
    // Start is called before the first frame update
    void Start()
    {
        thisAni = GetComponent<Animator>();
        thisColor = GetComponent<ColorController>();
        if(flower != null)
            otherColor = flower.GetComponent<ColorController>();
    }

    // Update is called once per frame
    void Update()
    {
        // InkHit ignores hits while the partner is already fading, so calling it every frame does
        // not restart the fade.
        if(isOn && flower != null) { otherColor.InkHit(1); }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        { 
            // isPlay blocks a second start while a teleport is running, and otherFlower blocks the
            // receiving flower.
            if(isOn && !isPlay && !otherFlower && flower != null)
            {
                if (thisAni != null)
                {
                    thisAni = GetComponent<Animator>();
                }

                thisAni.Play("PotalFrom");
                Animator ani = flower.GetComponent<Animator>();
                ani.Play("OtherWhite");
                // Turns off the player's collider that entered, so the trigger does not fire again
                // during the animation.
                collision.enabled = false;
                WhiteFlower f = flower.GetComponent<WhiteFlower>();
                f.otherFlower = true;
                
                isPlay = true;
            }
        }
    }

    public void PotalPlayer()
    {
        Transform player = PlayerStatus.instance.GetComponent<Transform>();
        CapsuleCollider2D playerCol = player.GetComponent<CapsuleCollider2D>();

        // The capsule stays off during the move so the player does not collide on arrival; the
        // coroutine turns it back on.
        playerCol.enabled = false;

        isPlay = false;
        if (flower != null)
        {
            
            player.transform.position = flower.position;
        }
        StartCoroutine(PlayerCollTrue(player));
    }

    IEnumerator PlayerCollTrue(Transform player)
    {
        yield return new WaitForSeconds(0.5f);
        thisAni.Play("Idle");
        CapsuleCollider2D collision = player.GetComponent<CapsuleCollider2D>();

        collision.enabled = true;
        isPlay = false;
        PlayerMove playerM = PlayerStatus.instance.GetComponent<PlayerMove>();
        playerM.Jump(15f, true);
        // rotation.y is the quaternion component, which is 0 when the player is not turned about
        // y, so an unturned player is pushed right.
        if (player.rotation.y == 0f)
        {
            playerM.AddForceX(5f);
        }
        else
        {
            playerM.AddForceX(-5f);
        }

        if (flower != null)
        {
            WhiteFlower f = flower.GetComponent<WhiteFlower>();
            f.otherFlower = false;
        }
       otherFlower = false;
    }
}

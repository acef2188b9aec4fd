/*
 * Web that acts while the player stays in its trigger at a height of at least its y scale above
 * its pivot. It launches the player up, or down when isDown is set, by jumpPower, and pushes them
 * right or left by pumpPower. It also clears their double jump and plays Jump.
 */
using UnityEngine;

public class WebJump : MonoBehaviour
{
    public float jumpPower;
    public float pumpPower;
    public bool isRight;
    public bool isDown;

    private Animator thisAni;
    // Start is called before the first frame update
    void Start()
    {
        thisAni = GetComponent<Animator>();
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.transform.tag == "Player")
        {
            // Trigger messages still reach a disabled behaviour, so this check keeps the web
            // inactive while its component is off.
            if (enabled)
            {
                var pos = collision.transform.position - transform.position;
                float y = transform.localScale.y;
                if (pos.y < y)
                    return;
                PlayerMove p = collision.transform.GetComponent<PlayerMove>();
                if (p == null) return;
                if(!isDown)
                    p.Jump(jumpPower, true);
                else
                    p.Jump(-jumpPower, true);
                if (isRight)
                    p.AddForceX(pumpPower);
                else
                    p.AddForceX(-pumpPower);
                p.doubleJump = false;
                thisAni = GetComponent<Animator>();
                thisAni.Play("Jump");
            }
        }
    }
}

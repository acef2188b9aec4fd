/*
 * Evil enemy that bounces the player. When the player hits it from above while this component is
 * on, it launches the player with jumpPower, plays its jump animation and sends itself an attack
 * hit through ColorController.
 */
using UnityEngine;

public class EvilMonster : EvilColor
{
    public int jumpPower;
    private Animator thisAni;
    // Start is called before the first frame update
    void Start()
    {
        thisAni = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Player")
        {
            if (isOn)
            {
                var pos = collision.transform.position - transform.position;
                float y = transform.localScale.y;
                // The player must be at least the object's y scale above its pivot; with a scale
                // of 1, a player 0.8 units higher does not bounce.
                if (pos.y >= y)
                {
                    PlayerMove p = collision.transform.GetComponent<PlayerMove>();
                    if (p == null) return;
                    p.Jump(jumpPower, true);
                    thisAni.SetBool("Evil", true);
                    thisAni.Play("Jump");
                    ColorController c = transform.GetComponent<ColorController>();
                    // EvilColor keeps BlackColor on, so this attack passes InkHit's black-state
                    // check and costs a monster one hit point.
                    c.InkHit(1, true);
                }
            }
        }
    }
}

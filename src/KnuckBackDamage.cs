/*
 * Hurts the player on contact, through either a solid collision or a trigger. With isDieDamage
 * set, the first frame of contact calls Die. Otherwise every physics step of contact calls Hit
 * with the damage value from BlackColor.
 */
using UnityEngine;

public class KnuckBackDamage : BlackColor
{
    public bool isDieDamage;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }


    private void OnCollisionStay2D(Collision2D collision)
    {
        // Unity still sends collision messages to a disabled component, so enabled is checked here
        // and in the other handlers.
        if (collision.transform.tag == "Player"&& this.enabled&&!isDieDamage)
        {
            Damage(collision.transform);
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Player"&& this.enabled&&isDieDamage)
        {
                PlayerStatus.instance.Die();
           
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.tag == "Player"&& this.enabled && isDieDamage)
        {
                PlayerStatus.instance.Die();
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.transform.tag == "Player"&& this.enabled&&!isDieDamage)
        {
            Damage(collision.transform);
        }
    }

    void Damage(Transform collision)
    {
        PlayerStatus player = PlayerStatus.instance.GetComponent<PlayerStatus>();

        player.Hit(damage, true);
    }
}

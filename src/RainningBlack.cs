/*
 * Each physics step the Player stays in the trigger, Buffer applies Poison with 0.2 and damage.
 */
using UnityEngine;

public class RainningBlack : BlackColor
{
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            Buffer.Buff(collision.gameObject, typeof(Poison), 0.2f, damage);
        }
    }
}

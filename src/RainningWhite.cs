/*
 * Inherits WhiteColor's state switching; its trigger-stay handler only tests for the Player tag.
 */
using UnityEngine;

public class RainningWhite : WhiteColor
{
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        { 
        }
    }
}

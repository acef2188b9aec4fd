/*
 * Deals paintDamage to the player whenever the player enters this trigger.
 */
using UnityEngine;

public class PaintAttack : MonoBehaviour
{
    public int paintDamage = 30;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag.Equals("Player"))
        {
            collision.GetComponent<PlayerStatus>().Hit(paintDamage, true);
        }
    }
}

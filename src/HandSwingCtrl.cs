/*
 * Relays calls from the boss arm to its Swing component, which fires the swing projectile or idles
 * the arm, and deals repeated contact damage to the player inside this trigger.
 */
using UnityEngine;

public class HandSwingCtrl : MonoBehaviour
{
    public int damage;
    public Swing swing;

    float timer;

    /// <summary>
    /// Private, takes no arguments and is not called in this code.
    /// </summary>
    private void Swing()
    {
        swing.SwingPlay();
    }

    private void OffSwing()
    {
        swing.OffSwing();
    }

    /// <summary>
    /// While the player stays inside, damage is dealt every 0.1 seconds.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            timer += Time.deltaTime;

            if (timer >= 0.1f)
            {
                timer = 0;
                other.GetComponent<PlayerStatus>().Hit(damage, false);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // Resetting on exit makes a returning player wait a full 0.1 seconds before the next
            // hit.
            timer = 0;
        }
    }

    /// <summary>
    /// Uses the boss reference held by Swing to signal the end of the arm animation.
    /// </summary>
    public void EndAnim()
    {
        swing.stage1_Boss.Stage1_AnimEndPoint();
    }
}

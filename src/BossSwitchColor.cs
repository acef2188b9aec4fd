/*
 * When a bullet enters this trigger while WhiteColor is disabled, each idle child ColorController
 * flips. A black child starts changing, and a non-black child turns black and starts its return
 * timer. Children already changing or returning are skipped.
 */
using UnityEngine;

public class BossSwitchColor : MonoBehaviour
{
    public ColorController[] childColor;

    private void SwichOn()
    {
        foreach (var child in childColor)
        {
            if (child.isBlack && !child.isChange && !child.isReturn)
            {
                child.isBlack = false;
                child.isChange = true;
            }

            else if (!child.isBlack && !child.isChange && !child.isReturn)
            {
                child.isBlack = true;
                child.returnTime = 0.0f;
                child.isReturn = true;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Bullet" && !GetComponent<WhiteColor>().enabled)
        {
            SwichOn();
        }
    }
}

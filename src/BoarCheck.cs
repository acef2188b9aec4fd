/*
 * Flags outPlayer on any entering BoarControll whose isOn is set; other colliders are ignored.
 */
using UnityEngine;

public class BoarCheck : MonoBehaviour
{

    private void OnTriggerEnter2D(Collider2D collision)
    {
        BoarControll c = collision.GetComponent<BoarControll>();
        if (c == null)
            return;

        if(c.isOn)
        {
            c.outPlayer = true;
        }
    }
}

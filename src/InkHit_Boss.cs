/*
 * Each Bullet-tagged trigger entry calls InkHit(1, false) on the ColorController found on this
 * object in Start.
 */
using UnityEngine;

public class InkHit_Boss : MonoBehaviour
{
    ColorController colorController;

    void Start()
    {
        colorController = GetComponent<ColorController>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Bullet"))
        {
            colorController.InkHit(1, false);
        }
    }
}

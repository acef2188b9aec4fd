/*
 * Spins its object about z at rotSpeed degrees per second, scaled by frame time.
 */
using UnityEngine;

public partial class RotSpider : MonoBehaviour
{
    public float rotSpeed;
    private void Update()
    {
        transform.Rotate(0, 0, rotSpeed * Time.deltaTime);
    }
}

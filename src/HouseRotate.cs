using UnityEngine;

/// <summary>
/// Spins around z at rotSpeed degrees per second while enabled.
/// </summary>
public class HouseRotate : MonoBehaviour
{
    public float rotSpeed = 180f;

    private void Update()
    {
        transform.Rotate(0, 0, rotSpeed * Time.deltaTime);
    }
}

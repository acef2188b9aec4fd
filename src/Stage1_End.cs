using UnityEngine;

/// <summary>
/// A point of the first boss's end scene: breathes one ink laser along its own rotation.
/// </summary>
public class Stage1_End : MonoBehaviour
{
    public float showLaserTime = 1f;
    public Vector3 laserScale = Vector3.one;

    public void FireBreath()
    {
        StartCoroutine(InkBreath.ShowLaser(transform, transform.rotation, laserScale, showLaserTime));
    }
}

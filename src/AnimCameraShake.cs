/*
 * Starts a camera shake with the set amount and duration whenever Unity calls Shake by name.
 */
using UnityEngine;

public class AnimCameraShake : MonoBehaviour
{
    public CameraShake cameraShake;
    public Stage3_Boss stage3_Boss;
    public float amount = 0.2f;
    public float timer = 0.6f;

    private void Shake()
    {
        StartCoroutine(cameraShake.Shake(amount,timer));
    }
}

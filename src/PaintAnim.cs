/*
 * Restarts the Paint animation every time the object is enabled, using the Animator cached in
 * Awake.
 */
using UnityEngine;

public class PaintAnim : MonoBehaviour
{
    Animator paintAnim;

    private void Awake()
    {
        paintAnim = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        paintAnim.Play("Paint");
    }
}

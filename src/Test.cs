/*
 * Logs an error-level message whenever this object's renderer becomes visible or invisible.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        Debug.LogError("OnBecameInvisible");
    }

    private void OnBecameVisible()
    {
        Debug.LogError("OnBecameVisible");
    }
}

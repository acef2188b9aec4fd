/*
 * Returns a pooled coal hit effect to the "Coal_Effect" pool deleteTimer seconds after each
 * enable.
 */
using UnityEngine;
using System.Collections;

public class BurnCoalEffetCtrl : MonoBehaviour 
{
    public float deleteTimer = 0.8f;

    public void OnEnable()
    {
        StartCoroutine(Destroy());
    }

    private IEnumerator Destroy()
    {
        yield return new WaitForSeconds(deleteTimer);
        ObjectPool.Instance.PushToPool("Coal_Effect", this.gameObject);
    }
}

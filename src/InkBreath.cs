using System.Collections;
using UnityEngine;

/// <summary>
/// The first boss's ink breath: count lasers at the player, one every shootCycleTime, each shown
/// for showLaserTime before it shrinks back into the "InkBreath" pool.
/// </summary>
public class InkBreath : MonoBehaviour
{
    public float shootCycleTime = 3f;
    public int count = 3;
    public float showLaserTime = 2f;
    public Transform shootPos;                  // 잉크를 뿜는 입 위치
    public Vector3 laserScale = Vector3.one;

    Coroutine curCor;
    GameObject player;

    private void Start()
    {
        player = GameObject.FindWithTag("Player");
    }

    public void PlayPattern()
    {
        curCor = StartCoroutine(Breath());
    }

    /// <summary>
    /// Stops the volley; lasers already out finish on their own.
    /// </summary>
    public void StopPattern()
    {
        if (curCor != null)
        {
            StopCoroutine(curCor);
        }
    }

    IEnumerator Breath()
    {
        for (int i = 0; i < count; i++)
        {
            Vector2 dir = player.transform.position - shootPos.position;
            StartCoroutine(ShowLaser(shootPos, Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg), laserScale, showLaserTime));
            yield return new WaitForSeconds(shootCycleTime);
        }
    }

    /// <summary>
    /// Shows a pooled laser at from for time; then its LaserCtrl2, switched on, shrinks it and
    /// sends it back to the pool.
    /// </summary>
    public static IEnumerator ShowLaser(Transform from, Quaternion rotation, Vector3 scale, float time)
    {
        GameObject laser = ObjectPool.Instance.PopFromPool("InkBreath", from);
        LaserCtrl2 laserCtrl = laser.GetComponent<LaserCtrl2>();
        laserCtrl.enabled = false;
        laser.transform.position = from.position;
        laser.transform.rotation = rotation;
        laser.transform.localScale = scale;
        laser.SetActive(true);
        yield return new WaitForSeconds(time);
        laserCtrl.enabled = true;
    }
}

/*
 * Fires a fireball every generTime seconds. It pops one from the "fireBall" pool, places it at
 * this spawner, copies up, angle and expTime onto it, and calls GetFire.
 */
using UnityEngine;

public class FireBallGener : MonoBehaviour
{
    public float generTime;
    private float CheckTime = 0;

    public float up;
    public float angle;

    public float expTime = 4;

    private void Start()
    {
        
    }
    private void Update()
    {
        CheckTime += Time.deltaTime;
        if(CheckTime >= generTime)
        {
            GenerFireBall();
            // Resetting to zero drops any time past generTime, so the interval stretches slightly
            // with frame length.
            CheckTime = 0;
        }
    }

    private void GenerFireBall()
    {
        GameObject newObj = Singleton<ObjectPool>.Instance.PopFromPool("fireBall");
        newObj.transform.position = transform.position;
        CannonBall fireBall = newObj.GetComponent<CannonBall>();
        if (fireBall != null)
        {
            // The object is activated before GetFire, because a coroutine can only start on an
            // active object.
            fireBall.gameObject.SetActive(true);
            fireBall.up = up;
            fireBall.angle = angle;
            fireBall.expTime = expTime;
            fireBall.GetFire();
        }
    }
}

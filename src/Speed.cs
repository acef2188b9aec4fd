/*
 * The multiplier comes from the speedMagnification field, not from Init's parameter, and is reset
 * to 1 on destroy; item instances change nothing.
 */
using UnityEngine;

/// <summary>
/// Sets speedMagnification for the buff's time.
/// </summary>
public class Speed : Condition
{
    public float speedMagnification = 1.5f;
    public override void Init(float time, float damage = 0)
    {
        if (item) return;
        base.Init(time);
        GetComponent<PlayerMove>().speedMagnification = speedMagnification;
    }
    private void OnDestroy()
    {
        if (item) return;
        GetComponent<PlayerMove>().speedMagnification = 1;
    }
}

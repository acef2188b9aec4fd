using UnityEngine;

/// <summary>
/// Turns on ShootAngle.infinity for the buff's time and turns it off when the component is
/// destroyed; item instances change nothing.
/// </summary>
public class InfinityBullet : Condition
{
    ShootAngle player;
    private void Awake()
    {
        player = GetComponent<ShootAngle>();
    }
    private void OnDestroy()
    {
        if (item) return;
        player.infinity = false;
    }

    public override void Init(float time, float damage = 0)
    {
        if (item) return;
        base.Init(time);
        player.infinity = true;
    }
}

/*
 * Sets ShootAngle.damageMagnification for the buff's time, 1.5 by default, and returns it to 1 on
 * destroy unless item is set.
 */
using UnityEngine;

public class Damage : Condition
{
    ShootAngle player;
    private void Awake()
    {
        player = GetComponent<ShootAngle>();
    }
    private void OnDestroy()
    {
        if (item) return;
        player.damageMagnification = 1;
    }

    public override void Init(float time, float damage = 1.5f)
    {
        if (item) return;
        base.Init(time);
        player.damageMagnification = damage;
    }
}

using UnityEngine;

/// <summary>
/// Raises ShootAngle.shootSpeed for the buff's time and sets it back to 1 when the component is
/// destroyed; item instances change nothing.
/// </summary>
public class AttackSpeed : Condition
{
    ShootAngle player;
    float speed;

    private void Awake()
    {
        player = GetComponent<ShootAngle>();
    }
    private void OnDestroy()
    {
        if (item) return;
        player.shootSpeed = 1;
    }

    public override void Init(float time, float speed = 2)
    {
        if (item) return;

        base.Init(time);
        player.shootSpeed = speed;
    }
}

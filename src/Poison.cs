/*
 * Damages the player every frame for the buff's time, at the rate per second given to Init.
 */
using UnityEngine;

public class Poison : Condition
{
    float damage = 0;

    private void Awake()
    {
        base.Awake();
    }
    private void Update()
    {
        base.Update();
        // For example, DPS 10 at 60 frames per second deals about 0.17 per frame.
        status.Hit(damage * Time.deltaTime , false);
    }
    protected override void Destroy()
    {
        base.Destroy();
    }

    public override void Init(float time, float DPS)
    {
        base.Init(time);
        damage = DPS;
    }
}

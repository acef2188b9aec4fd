using UnityEngine;

/// <summary>
/// Keeps the player invincible for the buff's time while blinking its alpha, then restores alpha 1
/// on destroy.
/// </summary>
public class Invincibility : Condition
{
    float alpha;

    private void Awake()
    {
        base.Awake();
    }

    private void Update()
    {
        base.Update();
        //깜박 거림 효과
        PlayerStatus.instance.colorAlpha = (int)(timer / 0.1) % 2 == 1 ? 0 : 1;
        PlayerStatus.instance.HpUpdate();
    }
    protected override void Destroy()
    {
        base.Destroy();
    }

    private void OnDestroy()
    {
        status.invincibility = false;
        status.colorAlpha = 1;
        status.HpUpdate();
    }

    public override void Init(float time, float al = 0.5f)
    {
        base.Init(time, al);
        alpha = al;
        status.colorAlpha = alpha;
        status.invincibility = true;
    }
}

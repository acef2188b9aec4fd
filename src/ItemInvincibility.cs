using UnityEngine;

/// <summary>
/// Makes the player invincible for the buff's time and shows invinAura. Destroy hides the aura
/// before removal, and OnDestroy clears invincibility and resets alpha. Item instances do nothing.
/// </summary>
public class ItemInvincibility : Condition
{
    float alpha;

    private void Awake()
    {
        base.Awake();
    }
    protected override void Destroy()
    {
        if (item) return;
        status.invinAura.SetActive(false);
        base.Destroy();
    }

    private void OnDestroy()
    {
        if (item) return;
        status.invincibility = false;
        status.colorAlpha = 1;
        status.HpUpdate();
    }

    public override void Init(float time, float al = 0.5f)
    {
        if (item) return;
        base.Init(time, al);
        status.invincibility = true;
        status.invinAura.SetActive(true);
    }
}

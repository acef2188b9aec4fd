using UnityEngine;

/// <summary>
/// Stores the shield amount, 30 by default, in PlayerStatus.shild; the empty Update here replaces
/// the base timer.
/// </summary>
public class Shild : Condition
{
    PlayerStatus player;

    private void Awake()
    {
        player = GetComponent<PlayerStatus>();
    }
    private void Update()
    {
    }
    public override void Init(float time, float damage = 30)
    {
        if (item) return;
        base.Init(time);
        player.shild = damage;
    }
}

using UnityEngine;

/// <summary>
/// Sets PlayerMove.jumpMagnification for the buff's time, 1.2 by default, and returns it to 1 on
/// destroy unless item is set.
/// </summary>
public class HighJump : Condition
{
    PlayerMove player;
    private void Awake()
    {
        player = GetComponent<PlayerMove>();
    }
    private void OnDestroy()
    {
        if (item) return;
        player.jumpMagnification = 1;
    }

    public override void Init(float time, float jump = 1.2f)
    {
        if (item) return;
        base.Init(time);
        player.jumpMagnification = jump;
    }
}

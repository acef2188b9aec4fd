using UnityEngine;


/// <summary>
/// Stacks a slow on the player: each Init raises PlayerMove.slow by one and shows the matching web
/// sprite, and destroying the component clears both.
/// </summary>
public class Slow : Condition
{
    PlayerMove playerMove;
    int slowLevel;
    GameObject playerWeb1;
    GameObject playerWeb2;
    GameObject playerWeb3;

    private void Awake()
    {
        base.Awake();
        playerMove = GetComponent<PlayerMove>();
    }
    private void Update()
    {
        base.Update();
    }

    public override void Init(float time, float damage = 0)
    {
        base.Init(time);
        // Buffer reuses this component, so each hit counts up from the current slow; from slow 2
        // the level reaches 3, web[2] is shown and the player dies without slow being stored.
        slowLevel = playerMove.slow + 1;

        if (slowLevel == 1 && status.playerWebRen != null)
        {
            status.playerWebRen.enabled = true;
            status.playerWebRen.sprite = status.web[0];
        }
        if (slowLevel == 2 && status.playerWebRen != null)
        {
            status.playerWebRen.enabled = true;
            status.playerWebRen.sprite = status.web[1];
        }
        if (slowLevel == 3 && status.playerWebRen != null)
        {
            status.playerWebRen.enabled = true;
            status.playerWebRen.sprite = status.web[2];
        }

        if (slowLevel >= 3)
        {
            status.Die();
            return;
        }
        playerMove.slow = slowLevel;
    }

    private void OnDestroy()
    {
        if (status.playerWebRen != null)
        {
            status.playerWebRen.enabled = false;
            status.playerWebRen.sprite = null;
        }
        // Clears every stack at once, not one level.
        playerMove.slow = 0;
        base.Destroy();
    }
}

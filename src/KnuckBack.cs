using UnityEngine;

/// <summary>
/// Flags PlayerMove.knuckBack from the moment the component is added until it is destroyed; Init
/// only sets the duration.
/// </summary>
public class KnuckBack : Condition
{
    private void Awake()
    {
        base.Awake();
        GetComponent<PlayerMove>().knuckBack = true;
    }
    private void Update()
    {
        base.Update();
    }

    private void OnDestroy()
    {
        GetComponent<PlayerMove>().knuckBack = false;
        base.Destroy();
    }

    public override void Init(float time, float param = 0)
    {
        base.Init(time);
    }
}

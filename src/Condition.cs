using UnityEngine;



/// <summary>
/// Base for timed player effects. Init sets the duration and starts the timer, and Update removes
/// the component once the timer passes dwellTime or the player dies. Item instances skip Init and
/// are never removed here.
/// </summary>
public class Condition : MonoBehaviour
{
    public bool item = false;
    protected PlayerStatus status;
    public float dwellTime = 0;
    protected float timer = 0;
    bool active = false;

    protected void Awake()
    {
        status = PlayerStatus.instance;   
    }
    protected void Update()
    {
        if (!active) return;
        timer += Time.deltaTime;
        if(dwellTime < timer || status.die)
        {
            if (!item)
                Destroy();
        }
    }

    protected virtual void Destroy()
    {
        Destroy(this);

    }

    public virtual void Init(float time, float damage = 0)
    {
        if (item) return;
        status = GetComponent<PlayerStatus>();
        dwellTime = time;
        timer = 0;
        active = true;
    }
}

using UnityEngine;

/// <summary>
/// The new Init hides the base Init rather than overriding it, so Buffer's call to Condition.Init
/// never runs this.
/// </summary>
public class Speed : Condition
{
    public float speedMagnification = 1.5f;
    public virtual void Init(float time, float damage = 0)
    {
        if (item) return;
        GetComponent<PlayerMove>().speedMagnification = speedMagnification;
    }
    /// <summary>
    /// Resets the speed multiplier to 1 when the component goes.
    /// </summary>
    private void OnDestroy()
    {
        if (item) return;
        GetComponent<PlayerMove>().speedMagnification = 1;
    }
}

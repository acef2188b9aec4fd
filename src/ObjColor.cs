using UnityEngine;

/// <summary>
/// Base class of one colour state; isOn tracks the active state next to enabled.
/// </summary>
public class ObjColor : MonoBehaviour
{
    [HideInInspector]
    public bool isOn;

    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Called when this colour becomes active.
    /// </summary>
    public virtual void SettingColor()
    {

    }
}

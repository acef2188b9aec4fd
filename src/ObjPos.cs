using UnityEngine;

/// <summary>
/// Marker for a spawn point holder; ObjManager finds these by this component.
/// </summary>
public class ObjPos : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

using UnityEngine;

/// <summary>
/// Marks an object for ObjManager to hide and show around the camera.
/// </summary>
public class CheckObj : MonoBehaviour
{
    private Transform thisParent;

    public bool noRe;
    // Start is called before the first frame update
    void Start()
    {
        thisParent = transform.parent;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// When hidden, the object snaps back to its parent ObjPos, its spawn point.
    /// </summary>
    private void OnDisable()
    {
        if(thisParent != null)
        {
            thisParent = transform.parent;
            transform.position = thisParent.position;
        }
    }


}

using UnityEngine;

/// <summary>
/// The object takes its colour flags from a child and starts fading when that child does.
/// </summary>
public class WithColor : MonoBehaviour
{
    private ColorController withColor;

    private ColorController thisColor;

    private void Awake()
    {
        // The search returns this object's own ColorController first, so the child's is the next.
        withColor = GetComponentsInChildren<ColorController>()[1];
        // Both run in Awake; the values are only applied if this runs before
        // ColorController.Awake.
        thisColor = GetComponent<ColorController>();
        thisColor.isBlack = withColor.isBlack;
        thisColor.isEvil = withColor.isEvil;
    }

    // Update is called once per frame
    void Update()
    {
        if(withColor.isChange)
        {
            thisColor.isChange = true;
        }
    }
}

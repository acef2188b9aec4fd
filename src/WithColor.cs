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
        // GetComponentInChildren also searches this object first, so a ColorController here is
        // returned before any child's.
        withColor = GetComponentInChildren<ColorController>();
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

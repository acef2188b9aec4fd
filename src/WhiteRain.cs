using UnityEngine;

/// <summary>
/// When white, shows this rain child and hides the BlackRain child once.
/// </summary>
public class WhiteRain : WhiteColor
{

    public Transform child;
    public bool changed;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isOn)
        {
            SetChild();
        }
    }

    private void SetChild()
    {
        // changed keeps the swap from running every frame; BlackRain clears it for the next switch
        // back.
        if (changed)
            return;
        child.gameObject.SetActive(true);
        BlackRain b = GetComponent<BlackRain>();
        b.changed = false;
        b.child.gameObject.SetActive(false);
        changed = true;

    }
}

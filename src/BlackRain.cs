/*
 * When its black state is on, it shows its own child once and turns off the sibling WhiteRain,
 * clearing that one's changed flag so it can switch again.
 */
using UnityEngine;

public class BlackRain : BlackColor
{
    public Transform child;
    public bool changed;
    // Use this for initialization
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
        if (changed)
            return;
        child.gameObject.SetActive(true);
        WhiteRain myWhite = GetComponent<WhiteRain>();
        myWhite.changed = false;
        myWhite.isOn = false;
        myWhite.child.gameObject.SetActive(false);
        changed = true;
    }
}

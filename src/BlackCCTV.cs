/*
 * Once the black state is on, it activates the child CCTV view a single time and marks both itself
 * and WhiteCCTV as viewing.
 */
using UnityEngine;

public class BlackCCTV : BlackColor
{
    GameObject view;
    WhiteCCTV thisWhite;
    [HideInInspector]
    public bool viewOn;

    void Start()
    {
        view = GetComponentInChildren<CCTV>().gameObject;
        thisWhite = GetComponent<WhiteCCTV>();
    }

    void Update()
    {
        if (isOn && viewOn == false)
        {
            view.SetActive(true);
            viewOn = true;
            thisWhite.viewOn = true;
        }
    }
}

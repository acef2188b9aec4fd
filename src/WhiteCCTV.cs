/*
 * White-state camera: while on, it hides every child CCTV and tells BlackCCTV its view is off,
 * doing so once per white period. When this component is disabled it shows them again.
 */
using UnityEngine;

public class WhiteCCTV : WhiteColor
{
    private CCTV[] view;

    private BlackCCTV thisBlack;

    [HideInInspector]
    public bool viewOn;

    /// <summary>
    /// OnDisable can run before Start, when view has not been fetched yet, so startOn guards it.
    /// </summary>
    private bool startOn;
    // Start is called before the first frame update
    void Start()
    {
        view = GetComponentsInChildren<CCTV>();
        thisBlack = GetComponent<BlackCCTV>();
        viewOn = true;
        startOn = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(isOn && viewOn)
        {
            foreach(var v in view)
            {
                v.gameObject.SetActive(false);
            }

            viewOn = false;
            thisBlack.viewOn = false;
        }
    }

    private void OnDisable()
    {
        if(startOn)
        {
            viewOn = true;
            foreach (var v in view)
            {
                v.gameObject.SetActive(true);
            }
        }
    }
}

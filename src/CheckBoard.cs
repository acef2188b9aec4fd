/*
 * Mirror of BoardCheckWhite. When isOn is set it moves the object to layer 10 once and re-arms the
 * BoardCheckWhite partner.
 */
using UnityEngine;

public class CheckBoard : BlackColor
{
    public bool isChange;
    private BoardCheckWhite thisWhite;

    private void Start()
    {
        thisWhite = GetComponent<BoardCheckWhite>();
    }
    

    private void Update()
    {
        if(isOn == true)
        {
            if(isChange == false)
            {
                gameObject.layer = 10;
                thisWhite.isChange = false;
                isChange = true;
            }
        }
    }
}

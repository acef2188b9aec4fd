/*
 * Once the inherited isOn flag is set, moves the object to layer 0 a single time and re-arms the
 * CheckBoard partner's isChange so it can switch back later.
 */
using UnityEngine;

public class BoardCheckWhite : WhiteColor
{
    public bool isChange;
    private CheckBoard thisBlack;

    private void Start()
    {
        thisBlack = GetComponent<CheckBoard>();
    }
    private void Update()
    {
        if(isOn == true)
        {
            if(isChange == false)
            {
                gameObject.layer = 0;
                isChange = true;
                thisBlack.isChange = false;
            }
        }
    }
}

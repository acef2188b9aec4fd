/*
 * White thorn state: plays the White animation and makes the collider solid, both at Start and
 * each time this component is enabled again.
 */
using UnityEngine;

public class WhiteThorn : WhiteColor
{
    private Animator thisAni;
    private Collider2D thisColl;

    // Start is called before the first frame update
    void Start()
    {
        thisAni = GetComponent<Animator>();
        thisColl = GetComponent<Collider2D>();

        if(thisAni != null)
            thisAni.Play("White");
        thisColl.isTrigger = false;
    }

    private void OnEnable()
    {
        if (thisAni != null)
            thisAni.Play("White");
        // The first OnEnable runs before Start has cached the animator and collider, so both are
        // null-checked.
        if(thisColl != null)
            thisColl.isTrigger = false;
    }
}

/*
 * White slime that works as a springboard. Start adds a JumpObj with this jumpPower, plays Idle
 * and makes the collider solid. While this component is on and BlackSlime still reports isBlack,
 * it asks BlackSlime to switch renderers.
 */
using UnityEngine;

public class WhiteSlime : WhiteColor
{

    private JumpObj thisJump;
    public float jumpPower;
    private Animator thisAni;
    private Collider2D thisColl;

    private BlackSlime thisBlack;

    private ColorController thisColor;
    // Start is called before the first frame update
    void Start()
    {
        // JumpObj is a WhiteColor subclass, so the added springboard is switched on and off with
        // this object's other white components.
        JumpObj jump = gameObject.AddComponent<JumpObj>();
        jump.jumpPower = jumpPower;
        thisAni = GetComponent<Animator>();

        thisAni.Play("Idle");
        thisColl = GetComponent<Collider2D>();
        thisBlack = GetComponent<BlackSlime>();
        thisColl.isTrigger = false;

    }

    // Update is called once per frame
    void Update()
    {
        if(isOn && thisBlack.isBlack)
        {
            thisBlack.SwichRender(true);
        }
    }
}

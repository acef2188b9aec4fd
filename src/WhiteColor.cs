/*
 * Base white-state component: Start and SettingColor enable every WhiteColor on this object and
 * disable every BlackColor and EvilColor. GetComponents of a base type includes subclasses, so one
 * call switches all white variants, such as JumpObj or WhiteGear, together.
 */
using UnityEngine;

public class WhiteColor : ObjColor
{
    // Start is called before the first frame update
    void Start()
    {
        SettingColor();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void SettingColor()
    {
        BlackColor[] black = transform.GetComponents<BlackColor>();
        WhiteColor[] white = transform.GetComponents<WhiteColor>();
        EvilColor[] evil = transform.GetComponents<EvilColor>();

        for (int i = 0; i < white.Length; i++)
        {
            white[i].enabled = true;
            white[i].isOn = true;
        }
        for (int i = 0; i < black.Length; i++)
        {
            black[i].enabled = false;
            black[i].isOn = false;
        }
        for (int i = 0; i < evil.Length; i++)
        {
            evil[i].enabled = false;
            evil[i].isOn = false;
        }
    }
}

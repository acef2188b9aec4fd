/*
 * Evil-state component: Start and SettingColor disable every WhiteColor on this object and enable
 * every BlackColor and EvilColor, so black behaviours stay active alongside the evil ones.
 */
using UnityEngine;

public class EvilColor : ObjColor
{
    // Start is called before the first frame update
    void Start()
    {
        SettingColor();
    }

    public override void SettingColor()
    {
        BlackColor[] black = transform.GetComponents<BlackColor>();
        WhiteColor[] white = transform.GetComponents<WhiteColor>();
        // GetComponents of a base type includes subclasses such as EvilMonster.
        EvilColor[] evil = transform.GetComponents<EvilColor>();

        for (int i = 0; i < white.Length; i++)
        {
            white[i].enabled = false;
            white[i].isOn = false;
        }
        for (int i = 0; i < black.Length; i++)
        {
            black[i].enabled = true;
            black[i].isOn = true;
        }
        for (int i = 0; i < evil.Length; i++)
        {
            evil[i].enabled = true;
            evil[i].isOn = true;
        }
    }
}

/*
 * Puts the object on layer 10 while enabled, and back on Default when disabled.
 */
using UnityEngine;

public class ChangeLayer : BlackColor
{
    void OnEnable()
    {
        gameObject.layer = 10;
    }

    void OnDisable()
    {
        gameObject.layer = 0;
    }
}

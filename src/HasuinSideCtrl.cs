/*
 * Defines a component with an empty, private PlayPattern method.
 */
using UnityEngine;

public class HasuinSideCtrl : MonoBehaviour
{
    void PlayPattern() 
    {
        
    }
}

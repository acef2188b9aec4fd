/*
 * Quits the application; the call is ignored when running in the Unity Editor.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour
{
    public void Exit()
    {
        Application.Quit();
    }
}

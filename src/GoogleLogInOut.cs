/*
 * Unity component that forwards Play Games setup, sign-in with leaderboard display, and sign-out
 * to the shared GoogleManager.
 */
using UnityEngine;

public class GoogleLogInOut : MonoBehaviour
{
    private void Start()
    {
        GoogleManager.Instance.Start();
    }
    public void LogIn()
    {
            GoogleManager.Instance.Log();
            GoogleManager.Instance.ShowLeaderboardUI();
    }

    public void LogOut()
    {
        GoogleManager.Instance.LogOut();
    }
}

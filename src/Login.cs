/*
 * Holds the same Play Games setup, sign-in, sign-out, achievement, leaderboard and score methods
 * as GoogleManager, but as a scene component that configures and activates the client itself in
 * Start, with Play Games debug logging turned off. Sign-in and the achievement path report their
 * outcome only through Debug.Log messages.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Login : MonoBehaviour
{
    void Start()
    {       
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration
        .Builder()
       .EnableSavedGames()
        .Build();
        
        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.DebugLogEnabled = false;

        PlayGamesPlatform.Activate();
    }
    public void Log()
    {
        // Authentication is asynchronous; this returns at once and the lambda runs when Play Games
        // answers.
        Social.localUser.Authenticate(success => {
            if (success)
            {
                Debug.Log("good");
            }
            else
            {
                Debug.Log("bad");
            }
        });
    }
    public void LogOut()
    {
        PlayGamesPlatform.Instance.SignOut();
    }
    public void ShowAchievementUI()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    Debug.Log("REgood");
                    Social.ShowAchievementsUI();

                }
                else
                {
                    Debug.Log("REbad");
                }

            });
        }
        else
        {
            Debug.Log("LogGood");

            Social.ShowAchievementsUI();
        }
    }
    public void ReportScore(int score)
    {
        // The score is sent as an int and the success flag is ignored.
        PlayGamesPlatform.Instance.ReportScore(score, "YOUR_LEADERBOARD_ID", (bool success) => {
        });
    }
    public void ShowLeaderboardUI()
    {
        // Without a signed-in user, the leaderboard opens only after authentication succeeds; a
        // failed attempt does nothing.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    Social.ShowLeaderboardUI();
                }

            });
        }
        else
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
    }

}

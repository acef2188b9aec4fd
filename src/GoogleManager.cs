/*
 * Wraps Google Play Games sign-in, sign-out, achievements, leaderboards and score reporting behind
 * one lazily created shared instance. Start configures the Play Games client with saved games and
 * activates it, which must happen before the other methods so that Social calls route to Play
 * Games. The UI methods check whether the local user is authenticated and, if not, authenticate
 * first and open the UI only from the success callback.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
public class GoogleManager
{
    #region Singleton
    static GoogleManager instance = null;
    public static GoogleManager Instance
    {
        get
        {
            // Created on first access; every later access returns the same object.
            if(instance == null)
            {
                instance = new GoogleManager();
            }
            return instance;
        }
    }
    #endregion
    public void Start()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();

        PlayGamesPlatform.InitializeInstance(config);
        
        PlayGamesPlatform.DebugLogEnabled = true;

        PlayGamesPlatform.Activate();
    }
    public void Log()
    {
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
        // Reporting is asynchronous and the success flag passed to the callback is not used.
        PlayGamesPlatform.Instance.ReportScore(score, "YOUR_LEADERBOARD_ID", (bool success) => {
        });
    }
    public void ShowLeaderboardUI()
    {
        if (!Social.localUser.authenticated)
        {
            // On failure nothing is shown or logged.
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

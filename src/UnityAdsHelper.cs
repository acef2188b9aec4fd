/*
 * Offers a rewarded video as a revive, initialising the ads service whenever the object is
 * enabled. A finished ad sets life to 2 in both StaticData and PlayerStatus, hides this object and
 * sets Time.timeScale to 1. NoButton sets Time.timeScale to 1, hides this object and calls AllDie.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
public class UnityAdsHelper : MonoBehaviour
{
    private string android_game_id = "YOUR_UNITY_ADS_GAME_ID";
    private string ios_game_id = "xxxxxxx";
    private string rewarded_video_id = "rewardedVideo";

    void OnEnable()
    {
        Initialize();
        Debug.Log("ads init");
    }
    void Initialize()
    {
        Advertisement.Initialize(android_game_id);
    }
    public void ShowRewardedAd()
    {
        // If no ad is ready, nothing happens and this object stays shown.
        if (Advertisement.IsReady(rewarded_video_id))
        {
            Debug.Log("ShowRewardedAd function");
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(rewarded_video_id, options);
        }


    }

    public void NoButton()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);

        PlayerStatus.instance.AllDie();
    }

    private void HandleShowResult(ShowResult result)
    {
        Debug.Log(result);
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                //광고를 안끝까지 보지 않으면 Finished 되지 않음.
                StaticData.Instance.life = 2;
                PlayerStatus.instance.life = 2;
                gameObject.SetActive(false);

                Time.timeScale = 1;

                break;
            // Skipped and failed results only log, leaving this object shown and Time.timeScale
            // unchanged.
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}

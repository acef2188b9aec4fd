using UnityEngine;
using UnityEngine.Advertisements;
//!!!!!!!!!!!!!!!주의사항!!!!!!!!!!!!!!
//Ads 스크립트는 Scene에서 항상 작동하고 있어야함.
//해당 Scene에서 광고를 트는 SetActive(true);가 있다면 
//그 Scene 을 로드하는 과정에서 Update함수 즉 SetActive(true);가 적용되기 전 에 ShowRewardedAd를 호출한다면
//광고를 틀 수 없음.
//그것을 방지하기 위해 Ads는 Start가 아닌 Awake에서 Initailze함수를 호출.
//이후 어느Scene에서든 ShowRewardedAd 함수를 호출하면 정상 작동할 것임.

public class Ads : MonoBehaviour
{
    /// <summary>
    /// Only the Android game id is passed to Advertisement.Initialize, so both platforms initialize
    /// with this value.
    /// </summary>
    private string android_game_id = "YOUR_UNITY_ADS_GAME_ID";
    private string ios_game_id = "xxxxxxx";
    private string rewarded_video_id = "rewardedVideo";

    /// <summary>
    /// Initialize runs in Awake so the ad service is set up before any Start in the scene can call
    /// ShowRewardedAd.
    /// </summary>
    void Awake()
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
        Debug.Log(Advertisement.IsReady(rewarded_video_id));

        // When the placement isn't ready nothing is shown and no callback fires, so time scale
        // stays as the caller left it.
        if (Advertisement.IsReady(rewarded_video_id))
        {
            Debug.Log("ShowRewardedAd function");
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(rewarded_video_id, options);
        }


    }

    public void NoButton()
    {
        //만약 NoButton Object가 <Ads.cs>를 컴포넌트로 가진다면 SetAcitve(false);
        //때문에 Ads스크립트를 Awake 단계에서 실행되게 만들어줘야 함. 그렇지 않다면 광고에대한 정보가 Null
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The show-result callback; only a finished ad closes the panel and resumes time.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {

        Debug.Log(result);
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                //광고를 안끝까지 보지 않으면 Finished 되지 않음.
                gameObject.SetActive(false);
                Time.timeScale = 1;

                break;
            // Skipped or failed ads leave the panel open and the game paused.
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}

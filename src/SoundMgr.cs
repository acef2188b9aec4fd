using UnityEngine;

public class SoundMgr : MonoBehaviour
{
    public AudioSource audioSource; // 사운드 출력원
    public int stageNumber; // 스테이지 구분
                            // 배경음 모음
    public AudioClip[] bgm;
    // Singleton Class여서 static 객체에 저장해놓는다
    private static SoundMgr instance;
    // Singleton 기법으로 다른 오브젝트에 접근하는 것을 막아놓는다
    public static SoundMgr Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        // Singleton 변수에 할당된 인스턴스가 없다면 
        if (instance == null)
        {
            // 인스턴스에 자기 자신을 할당한다 
            instance = this;
        }
        // Singleton 변수에 할당된 인스턴스가 있다면 
        else
        {
            // 이 인스턴스가 달라졌다는 뜻이고 필요 없기 때문에 파괴해준다
            Destroy(this.gameObject);
        }

        // Only a manager whose source is silent picks the clip bgm[stageNumber - 1] and persists
        // across scenes. stageNumber 1 selects bgm[0].
        if (!audioSource.isPlaying)
        {
            // 이 코드를 통해 출력원을 멈추고 
            audioSource.Stop();
            // 배경음으로 바꾼다
            audioSource.clip = bgm[stageNumber - 1];
            // 이것때문에 다음 씬으로 넘어가도 파괴되지 않는다
            DontDestroyOnLoad(this.gameObject);
            // 그리고 출력원을 실행시켜 배경음을 출력한다
            audioSource.Play();
        }
    }

    /// <summary>
    /// Removes the music object, which ends the music that DontDestroyOnLoad kept alive across
    /// scene loads.
    /// </summary>
    public void Destroy()
    {
        Destroy(this.gameObject);
    }
}

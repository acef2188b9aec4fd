using UnityEngine;

// 체크포인트 매니저 입니다.
public class CheckPointManager : MonoBehaviour
{
    // 현재 사용되고 있는 체크포인트 입니다 
    public Transform currentCheck;
    // 처음 시작할때 사용되는 스타트 포인트 입니다.
    public Transform StartPoint;
    // Singleton으로 객체를 받아서 외부에서 접근이 못하게 합니다.
    public static CheckPointManager Instance;
    // Use this for initialization
    void Awake ()
    {
        // 만줘 매니저가 없다면
        if (Instance == null)
        {
            // 매니저의 객체를 자기 자신으로 지정합니다.
            Instance = this;
        }
        // 시작할때 스타트 포인트가 게임 포인트로 잡힙니다.
        currentCheck = StartPoint;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// The checkpoint touched last becomes current, even if it lies before the previous one. Until
    /// then, the current point is StartPoint.
    /// </summary>
    public void OnNextPoint(CheckPoint currntPos)
    {
        // 정해진 체크포인트 포지션을 현재 체크 포지션에 바구어 줍니다.
        currentCheck = currntPos.GetComponent<Transform>();
    }
}

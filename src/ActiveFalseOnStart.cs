using UnityEngine;
/// <summary>
/// Hides its object in Start, so other scripts can still find its components during their own
/// Awake.
/// </summary>
public class ActiveFalseOnStart : MonoBehaviour
{
    void Start()
    {
        gameObject.SetActive(false);
    }
    //이 스크립트를 사용할 경우 Camvas나 다른 Object 의 Start 단계에서 
    //Active(false)로 만든 Object는 Start단계가 아닌 update 단계에서 Active(false)가 되므로
    //Start에서 GetComponent로 해당 Object의 컴포넌트에 접근 할 수 없게 된다.
    //때문에 Ads에 해당 스크립트를 구현하여 Start단계에서 Active(false) 해버리면 이전 주석과 같은 문제가 
    //발생하기 때문에 Ads에 해당 스크립트를 구현해선 안된다.

    // 각자의 Object에서 독립적으로 스크립트를 실행하는것을 권장함.
}

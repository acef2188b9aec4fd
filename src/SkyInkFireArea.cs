using UnityEngine;

// 플레이어가 일정 구간에 위치해있을 때만 높은 높이로 생성됨
public class SkyInkFireArea : MonoBehaviour
{
    private SkyInkFire skyInkFire;
    public bool isOff;       // 1페이즈용

    private void Start()
    {
        skyInkFire = GetComponentInParent<SkyInkFire>();        // 자신 위의 스크립트인 SkyInkFire 컴포넌트 호출해준다.
    }

    // 플레이어 감지
    // 플레이어가 높이 변수를 높게 조정해줌
    private void OnTriggerEnter2D(Collider2D other)
    {
        // While the player is inside this area the columns spawn at height 30, and at 10
        // otherwise. When isOff is set, entering turns SkyInkFire off.
        if (other.tag.Equals("Player") && !isOff)
            skyInkFire.height = 30f;

        else if(other.tag.Equals("Player") && isOff)
            skyInkFire.enabled = false;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag.Equals("Player") && !isOff)
            skyInkFire.height = 10f;
    }
}

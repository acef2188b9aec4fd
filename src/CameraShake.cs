using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
    Vector3 originPos;

    // Use this for initialization
    void Start()
    {
        // MainCamera 오브젝트의 현재 위치 저장
        originPos = this.transform.localPosition;
    }

    // 흔들림 시간을 Duration으로 지정해 준다.
    public IEnumerator Shake(float _amount, float _duration)
    {
        // 타이머 초기화
        float timer = 0;

        // A zero duration still shakes for one frame. Offsets stay within _amount of originPos, in
        // x and y only.
        while (timer <= _duration)
        {
            transform.localPosition = (Vector3)Random.insideUnitCircle * _amount + originPos;
            timer += Time.deltaTime;

            yield return null;
        }

        // 카메라 위치 원복
        transform.localPosition = originPos;
    }
}

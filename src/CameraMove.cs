using UnityEngine;

/// <summary>
/// Follows a point ahead of the player, clamps it to the limitPos box, and moves the background by
/// a share of each step.
/// </summary>
public class CameraMove : MonoBehaviour
{
    Transform thisTransform;
    public Transform targetTransForm;
    public Transform[] limitPos;
    public Transform back;

    public float lengthOfTargetFromCamera = 5; //레이의 시점이 주인공 등 뒤에 있어 카메라 위치를 플레이어에서 오른쪽 방향으로 5만큼 떨어진 위치에 시점을 옮겨 총을 쏘도록 만듬
    public float backSpeed = 0.5f;
    public float camSpeed = 5;
    void Start()
    {
        thisTransform = transform;
        targetTransForm = GameObject.FindWithTag("Player").transform;
        back = GameObject.FindWithTag("Background").transform;
    }

    void FixedUpdate()
    {
        // Time.deltaTime inside FixedUpdate returns the fixed step, so the smoothing is frame-rate
        // independent.
        Vector3 temp = Vector3.Lerp(thisTransform.position , targetTransForm.position + targetTransForm.right * lengthOfTargetFromCamera , Time.deltaTime * camSpeed);
        // limitPos[0] is the lower-left corner and limitPos[1] the upper-right.
        if (temp.x < limitPos[0].position.x)
        {
            temp.x = limitPos[0].position.x;
        }
        if (temp.y < limitPos[0].position.y)
        {
            temp.y = limitPos[0].position.y;
        }
        if (temp.x > limitPos[1].position.x)
        {
            temp.x = limitPos[1].position.x;
        }
        if (temp.y > limitPos[1].position.y)
        {
            temp.y = limitPos[1].position.y;
        }

        //BackGroundPosition x,y값을 임의로 넣어 놓았는데, 이전에 이 값이 없는 경우
        //배경이 카메라를 따라 가지 않았음
        //BackGround는 카메라에 찍히지만, 플레이어(카메라에는 찍히지 않음)보다 뒤에 존재
        //따라서 background.position을 보간하면 카메라는 1:1로 그대로 이동 하더라도
        //배경과의 거리가 점점 줄어듬. 즉, 그만 큼 보간 해야함.
        temp.z = -10 ;

        //temp - thisTransform.position  = 보간한 position 이동값
        back.position += (temp - thisTransform.position) * backSpeed;
        // Example: with a 2-unit camera step and backSpeed 0.5, the background moves 1.
        thisTransform.position = temp;
       
    }
}

using UnityEngine;

public class Sample : MonoBehaviour
{
    public Transform target;                        // 둥글게 처리하는 대상 오브젝트 
    public float radius;                            // 둥글게 처리되는 영역의 반지름 
    public float intensity;                         // 필터가 덮는 정도 
    public Shader shader;                           // 사용할 Shader 
    private Material material;                      // 쉐이더를 적용할 메터리얼 
    private Camera cam;                             // 메인 카메라 

    // Use this for initialization
    void Start()
    {
        material = new Material(shader);
        cam = GetComponent<Camera>();
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // Zero intensity copies the frame unchanged and skips the material.
        if (intensity == 0f)
        {
            // 필터가 덮는 정도가 0이면 필터 효과를 생략 
            Graphics.Blit(source, destination);
        }
        else
        {
            // Both offsets stay 0 when no target is set.
            float offsetX = 0f, offsetY = 0f;

            // 집중시키는 오브젝트가 지정된 경우 
            if (target != null)
            {
                // 필터 화면 좌표로 변환 
                offsetX = -(cam.WorldToScreenPoint(target.position).x / Screen.width - 0.5f);
                // Offsets are the negated distance from the screen center, as a fraction of the
                // screen. A target at 0.75 of the width gives -0.25.
                offsetY = -(cam.WorldToScreenPoint(target.position).y / Screen.height - 0.5f);
            }

            // 메터리얼에 쉐이더 인수 설정하고 이미지 효과 실시 
            material.SetFloat("_offsetX", offsetX);               // 초점 위치 x 
            material.SetFloat("_offsetY", offsetY);               // 초점 위치 y 
            // 이 값이 클수록 반지름이 커진다
            material.SetFloat("_a", radius / cam.aspect);         // 타원형 가로 길이 
            // _a is radius divided by the aspect ratio. At 16:9, a radius of 0.5 gives _a of about
            // 0.28 and _b of 0.5.
            material.SetFloat("_b", radius);                      // 타원형 세로 길이 
            material.SetFloat("_bwBlend", intensity);             // 원본 텍스처 위에 덮는 정도 
            Graphics.Blit(source, destination, material);         // 필터 실시 
        }
    }
}

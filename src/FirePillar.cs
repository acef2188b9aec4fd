/*
 * A pillar that waits upTime seconds, then rises upSpeed per frame while no more than upRange
 * above its start. stayTime seconds after rising began, it snaps back and the cycle restarts.
 */
using UnityEngine;

public class FirePillar : MonoBehaviour
{
    public float upTime;
    private float checkTime;
    public float stayTime;
    private float checkTime1;
    public float upRange;
    private Vector2 startPos;
    public float upSpeed;

    private void Start()
    {
        startPos = transform.position;
    }
    private void Update()
    {
        checkTime += Time.deltaTime;
        if (upTime <= checkTime)
        {
            if (upRange >= transform.position.y - startPos.y)
            {
                transform.Translate(0, upSpeed, 0);
            }
            checkTime1 += Time.deltaTime;
            // stayTime counts from the start of rising, not from reaching the top. With upTime 2
            // and stayTime 1, the reset happens at 3 s.
            if(checkTime1 >= stayTime)
            {
                transform.position = startPos;
                checkTime = 0;
                checkTime1 = 0;
            }
        }
    }
}

/*
 * Moves a spider on a thread in a two-phase loop. Phase one waits downTime, then drives the x
 * scale to one limit: minSize if up is set, maxSize otherwise. Phase two drives it back to the
 * other limit, and the loop repeats. tuch1 selects the phase, and ChangeSize moves the body as the
 * scale changes.
 */
using UnityEngine;


public class SpiderMob : MonoBehaviour
{
    public float minSize;
    public float maxSize;
    public float speed;
    public float downTime;
    public float upTime;
    public bool up;
    private float checkTime;
    private float checkTime1;
    
    private bool tuch1;
    private bool tuch2;

    private Vector3 newScale;
    private Vector3 pos;

    private void Start()
    {
        newScale = transform.localScale;
        pos = transform.position;
    }
    private void Update()
    {
        if(!tuch1)
        {
            checkTime1 = 0;
            checkTime += Time.deltaTime;
            if(checkTime >= downTime)
            {
                if(up)
                {
                    ChangeSize(-speed);
                    if (newScale.x <= minSize)
                    {
                        tuch1 = true;
                    }
                }
                else
                {
                    ChangeSize(speed);
                    if(newScale.x >= maxSize)
                    {
                        tuch1 = true;
                    }
                }
            }
        }
        // Checked separately from the branch above, so the frame that reaches a limit also runs
        // the first return step.
        if(tuch1)
        {
            checkTime = 0;
            checkTime1 += Time.deltaTime;
            if (up)
            {
                ChangeSize(speed);
                if (newScale.x >= maxSize)
                {
                    tuch1 = false;
                }
            }
            else
            {
                ChangeSize(-speed);
                if(newScale.x <= minSize)
                {
                    tuch1 = false;
                }
            }
        }
    }

    /// <summary>
    /// For example, speed 1 at 0.02 s adds 0.02 to the scale and lowers the body by 0.04.
    /// </summary>
    public void ChangeSize(float speed)
    {
        newScale.x += speed * Time.deltaTime;
        pos.y -= (speed * 2) * Time.deltaTime;
        // The clamp applies only to the scale. On a frame that hits a limit, pos still moves by
        // the full step.
        newScale.x = Mathf.Clamp(newScale.x, minSize, maxSize);
        transform.localScale = newScale;
        transform.position = pos;
    }
}

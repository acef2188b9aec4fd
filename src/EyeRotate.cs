/*
 * Sweeps the z rotation between minAngle and maxAngle at speed degrees per second, pausing 0.5 s
 * at each turn. On the second turn it stops and calls eyeAttackCtrl.EyeAttack_End. Ending always
 * takes exactly two flips, so speed is back to its starting sign for the next enable, while
 * OnDisable resets count and the angle to 0.
 */
using UnityEngine;
using System.Collections;

public class EyeRotate : MonoBehaviour 
{
    public EyeAttackCtrl eyeAttackCtrl;
    private float thisRotate;
    public float maxAngle, minAngle;
    public int speed, count;
    private bool isMove;
    private float waitTimer = 0f;
    public GameObject eyeLight;

	void Start () 
    {
        // The placed z angle, from -180 to 180. OnDisable resets it to 0, so only the first enable
        // starts from this value.
        thisRotate = transform.eulerAngles.z > 180f ? transform.eulerAngles.z - 360f : transform.eulerAngles.z;
	}

    private void OnEnable()
    {
        isMove = true;
    }

    private void StopPattern()
    {
        gameObject.SetActive(false);
    }

    void Update () 
    {
        if (!isMove)
            return;

        // The angle may pass a limit by one frame's step before it turns back.
        thisRotate += Time.deltaTime * speed;

        if(speed > 0)
        {
            if(thisRotate > maxAngle)
            {
                speed *= -1;
                count += 1;
                if (count == 2)
                {
                    isMove = false;
                    eyeAttackCtrl.EyeAttack_End();
                    return;
                }
                else
                {
                    // Term freezes Update for 0.5 s; this frame's angle is still applied below.
                    StartCoroutine(Term());
                }
            }
        }
        else if (speed < 0)
        {
            if(thisRotate < minAngle)
            {
                speed *= -1;
                count += 1;
                if (count == 2)
                {
                    isMove = false;
                    eyeAttackCtrl.EyeAttack_End();
                    return;
                }
                else
                {
                    StartCoroutine(Term());
                }
            }
        }

        // On the ending turn, the return above skips this line, so the overshot angle is never
        // shown.
        transform.rotation = Quaternion.Euler(0f, 0f, thisRotate);
	}

    private IEnumerator Term()
    {
        isMove = false;
        yield return new WaitForSeconds(0.5f);
        isMove = true;
    }

    private void OnDisable()
    {
        isMove = false;
        waitTimer = 0f;
        count = 0;
        transform.eulerAngles = Vector3.zero;
        thisRotate = 0f;
    }

}

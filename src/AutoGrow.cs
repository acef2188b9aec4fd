/*
 * Animates an object's X scale up past 1 at growSpeed per second and holds it for hideWaitTime. It
 * then deactivates the object, first shrinking X back below 0 when isHide is set. Grow starts from
 * Start_Grow or when U is pressed, and OnDisable resets the scale so the next run starts from zero
 * width.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scales an object over time, then either disables it or shrinks it back along X first when
/// isHide is set.
/// </summary>
public class AutoGrow : MonoBehaviour
{
    public bool isHide;
    public float growSpeed = 8f;
    public float growTime = 1f;
    public float hideWaitTime = 1f;

    public bool isX;

    public void Start_Grow()
    {
        StartCoroutine(Grow());
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            StartCoroutine(Grow());
        }
    }

    IEnumerator Grow()
    {
        Vector3 dir = isX ? transform.right : transform.up;
        float timer = 0f;
        // X grows until it passes 1.
        while (transform.localScale.x <= 1f)
        {
            // With growSpeed 8 and X reset to 0 by OnDisable, X passes 1 after about 0.125 s. The
            // check runs before each step, so X ends a little above 1.
            transform.localScale += new Vector3(growSpeed * Time.deltaTime * 1f, 0f, 0f);
            yield return null;
            timer += Time.deltaTime;
        }

        yield return new WaitForSeconds(hideWaitTime);
        if (!isHide)
        {
            gameObject.SetActive(false);
        }
        else
        {
            while (transform.localScale.x >= 0f)
            {
                transform.localScale -= Vector3.right * growSpeed * Time.deltaTime;
                yield return null;
            }
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        if (isHide)
        {
            transform.localScale = new Vector3(0f, 1f, 1f);
        }
        else
        {
            transform.localScale = new Vector3(0f, 0.05f, 1f);
        }
    }
}

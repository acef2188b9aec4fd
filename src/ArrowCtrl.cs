/*
 * Blinks arrowObj on and off count times, each cycle lasting twice waitTime; the defaults give 4
 * blinks over 2.4 seconds, started through OnOffArrow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowCtrl : MonoBehaviour
{
    public GameObject arrowObj;
    public int count = 4;
    public float waitTime = 0.3f;

    public void OnOffArrow()
    {
        StartCoroutine(OnOff());
    }

    IEnumerator OnOff()
    {
        for (int i = 0; i < count; i++)
        {
            arrowObj.SetActive(true);
            yield return new WaitForSeconds(waitTime);
            arrowObj.SetActive(false);
            yield return new WaitForSeconds(waitTime);
        }
    }
}

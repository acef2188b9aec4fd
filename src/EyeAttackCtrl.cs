/*
 * Animates the eye object. On enable, it grows by 1.5 per second for about a second, shrinks by
 * 0.5 per second for another second, then turns on eyeCCTV. EyeAttack_End shrinks it at 1.8 per
 * second until its x scale goes below zero, plays the boss's "EyeAttack_End" animation and turns
 * off both objects. StopPattern turns both off at once.
 */
using UnityEngine;
using System.Collections;

public class EyeAttackCtrl : MonoBehaviour 
{
    public GameObject eyeCCTV;
    public Stage3_Boss stage3_Boss;

    private void OnEnable()
    {
        StartCoroutine(EyeAnim_Start());   
    }

    public void StopPattern()
    {
        eyeCCTV.SetActive(false);
        gameObject.SetActive(false);
    }

    private IEnumerator EyeAnim_Start()
    {
        float elapsedTimer = 0f;

        while (elapsedTimer < 1f)
        {
            transform.localScale += Vector3.one * 1.5f * Time.deltaTime;

            yield return null;
            elapsedTimer += Time.deltaTime;
        }

        // After both loops the net change is about +1 per axis; for example, a scale of 0 ends
        // near 1.
        elapsedTimer = 0f;

        while (elapsedTimer < 1f)
        {
            transform.localScale -= Vector3.one * 0.5f * Time.deltaTime;

            yield return null;
            elapsedTimer += Time.deltaTime;
        }

        eyeCCTV.SetActive(true);
    }

    public void EyeAttack_End()
    {
        StartCoroutine(EyeAnim_End());

    }

    private IEnumerator EyeAnim_End()
    {
        // The loop runs while x is still at or above zero, so the scale ends just below zero. From
        // 1.0 it takes about 0.56 s.
        while (transform.localScale.x >= 0)
        {
            transform.localScale -= Vector3.one * 1.8f * Time.deltaTime;

            yield return null;
        }

        stage3_Boss.boss_WingVer_Anim.Play("EyeAttack_End");
        gameObject.SetActive(false);
        eyeCCTV.SetActive(false);
    }
}

/*
 * On each enable, records the bar's anchored position and shifts the bar 150 units up. It then
 * slides the bar back at speed units per second until it reaches the recorded height, which gives
 * it a drop-in entrance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HpBarMove : MonoBehaviour
{
    private Vector3 originPos;
    private RectTransform rectTransform;
    public float speed = 150.0f;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        originPos = rectTransform.anchoredPosition;
        Move();
    }

    public void Move()
    {
        StartCoroutine(Move_Cor());
    }

    private IEnumerator Move_Cor()
    {
        rectTransform.anchoredPosition += new Vector2(0, 150.0f);
        while (rectTransform.anchoredPosition.y != originPos.y)
        {
            rectTransform.anchoredPosition = Vector2.MoveTowards(rectTransform.anchoredPosition, originPos, speed * Time.deltaTime);
            yield return null;
        }
    }
}

/*
 * One side of a linked pulley pair. While the player is on this side, its x scale grows and the
 * other side's shrinks, and each side's position moves 1.5 units down per unit of scale gained.
 * Start sets the scale to firstSize and lowers the object by 1.5 times that; disabling restores
 * these start values.
 */
using UnityEngine;

public class PullyObj : MonoBehaviour
{
    public PullyObj otherPully;

    private float minSize = 0.1f;
    private float maxSize = 2f;
    [Range(0.5f,2)]
    public float firstSize;

    public float speed;

    private Vector3 reSetScale;
    private Vector3 reSetPos;

    private Vector3 newScale;
    private Vector3 pos;

    public bool onPlayer;
    private void Start()
    {
        newScale = transform.localScale;
        newScale.x = firstSize;
        transform.localScale = newScale;
        pos = transform.position;
        pos.y -= (newScale.x * 1.5f);
        transform.position = pos;
        reSetScale = newScale;
        reSetPos = pos;
    }

    private void Update()
    {
        if (onPlayer)
        {
            // The loaded side grows, so it moves from minSize up and stops only at maxSize.
            if(transform.localScale.x >= minSize)
            {
                if(transform.localScale.x < maxSize)
                {
                    ChangeSize(speed);
                    otherPully.ChangeSize(-speed);
                }
            }
        }
    }
    /// <summary>
    /// The values from the previous call are applied first and the next ones only computed, so the
    /// shown transform lags one frame behind newScale and pos.
    /// </summary>
    public void ChangeSize(float speed)
    {
        transform.localScale = newScale;
        transform.position = pos;

        float lastSize = newScale.x;
        newScale.x += speed * Time.deltaTime;
        // For example, speed 0.5 at 0.02 s adds 0.01 to the scale and lowers pos by 0.015. A
        // negative speed shrinks the scale and raises pos the same way.
        newScale.x = Mathf.Clamp(newScale.x,minSize, maxSize);
        // Position follows the clamped scale, so it stops where the scale stops.
        pos.y -= (newScale.x - lastSize) * 1.5f;
    }

    public void ResetThis()
    {
        transform.position = reSetPos;
        transform.localScale = reSetScale;
        newScale = reSetScale;
        pos = reSetPos;
    }
    private void OnDisable()
    {
        ResetThis();
    }
}

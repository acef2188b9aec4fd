using UnityEngine;

/// <summary>
/// A block of the running stage: while isMove it moves left, and is removed past endX.
/// </summary>
public class BlockMove : MonoBehaviour
{
    public bool isMove;
    public float speed = 3f;
    public float endX = -40f;

    private void Update()
    {
        if (!isMove)
        {
            return;
        }

        transform.position += Vector3.left * speed * Time.deltaTime;
        if (transform.position.x < endX)
        {
            Destroy(gameObject);
        }
    }
}

using System.Collections;
using UnityEngine;

/// <summary>
/// The scrolling background moves left while isMove. On the pooled "Warning" sign it hides itself
/// back into the pool hideTime seconds after it is shown; a hideTime of 0 never hides.
/// </summary>
public class BackGroundCtrl : MonoBehaviour
{
    public bool isMove;
    public float speed = 1f;
    public float hideTime = 1f;

    private void OnEnable()
    {
        if (hideTime > 0)
        {
            StartCoroutine(Hide());
        }
    }

    private void Update()
    {
        if (isMove)
        {
            transform.position += Vector3.left * speed * Time.deltaTime;
        }
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(hideTime);
        ObjectPool.Instance.PushToPool("Warning", gameObject);
    }
}

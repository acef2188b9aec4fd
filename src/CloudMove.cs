/*
 * Scrolls a cloud left 0.2 units per frame. Once it is 20 times its x scale past the start marker,
 * it wraps to the end marker's x.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour
{
    public Transform start;
    public Transform end;
    private void Start()
    {
        
    }

    private void Update()
    {
        transform.Translate(-0.2f,0,0);
        if (transform.position.x <= start.position.x - transform.localScale.x * 20)
        {
            Vector3 pos1 = transform.position;
            pos1.x = end.position.x;
            transform.position = pos1;
        }
    }
}

using UnityEngine;

/// <summary>
/// Keeps this child sprite facing the same way as its parent sprite.
/// </summary>
public class ThronSlime : MonoBehaviour
{
    SpriteRenderer parentRender;
    SpriteRenderer thisRender;
    // Start is called before the first frame update
    void Start()
    {
        parentRender = transform.parent.GetComponent<SpriteRenderer>();
        thisRender = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        thisRender.flipX = parentRender.flipX;
    }
}

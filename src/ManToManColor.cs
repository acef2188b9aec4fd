using UnityEngine;

/// <summary>
/// Copies the colour of another renderer every frame; toColor must be set.
/// </summary>
public class ManToManColor : MonoBehaviour
{
    public SpriteRenderer toColor;

    private SpriteRenderer thisRender;
    // Start is called before the first frame update
    void Start()
    {
        thisRender = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        thisRender.color = toColor.color;
    }
}

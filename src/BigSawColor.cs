using UnityEngine;

public class BigSawColor : MonoBehaviour
{
    SpriteRenderer thisRender;
    SpriteRenderer childRender;
	// Use this for initialization
	void Start () {
        thisRender = GetComponent<SpriteRenderer>();
        childRender = transform.GetChild(0).GetComponent<SpriteRenderer>();
    }
	
	// Update is called once per frame
	void Update () {
        // Copies the first child's color every frame so both renderers match.
        thisRender.color = childRender.color;
	}
}

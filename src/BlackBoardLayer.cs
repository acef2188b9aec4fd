using UnityEngine;

public class BlackBoardLayer : BlackColor
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Reassigns the Board layer every frame, overriding any change made elsewhere.
        gameObject.layer = LayerMask.NameToLayer("Board");
    }
}

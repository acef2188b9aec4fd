using UnityEngine;

public class BlackInkPoint : MonoBehaviour
{
    [Range(0f, 1f)]                  
    public float chageSpeed;            // 바뀔 속도
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        BlackInkMove inkObj = collision.GetComponent<BlackInkMove>();
        if (inkObj == null)
            return;

        // Any ink entering this trigger keeps the new speed until another point changes it.
        inkObj.moveSpeed = chageSpeed;
    }
}

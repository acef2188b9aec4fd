using UnityEngine;

public class TestRot : MonoBehaviour
{
    private Transform tr;
    private GameObject player;

    void Awake()
    {
        tr = transform;
    }

    void Start()
    {
        player = GameObject.FindWithTag("Player");
    }

    void Update()
    {
        SetDegree();
    }

    private void SetDegree()
    {
        Vector3 dir = player.transform.position - tr.position;

        // Atan2(x, y) is measured from up and clockwise-positive; z turns counterclockwise, so the
        // angle is negated to point the object's up at the player (a target to the right gives -90).
        float angle = -Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg;

        Vector3 rot = new Vector3(0, 0, angle);

        tr.eulerAngles = rot;
    }

    /// <summary>
    /// This method is never called.
    /// </summary>
    private void SetDirection()
    {
        float dir = player.transform.position.x - tr.position.x > 0 ? 180 : 0;
        tr.eulerAngles = new Vector2(0, dir);
    }
}

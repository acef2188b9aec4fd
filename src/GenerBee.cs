using UnityEngine;

/// <summary>
/// Pooled bee that flies toward the player while the player is within 10 units of its spawn point,
/// else drifts back.
/// </summary>
public class GenerBee : BlackColor
{
    public float moveSpeed;
    Vector2 startPos;
    Transform playerPos;
    Vector2 target;
    SpriteRenderer thisRander;

    float Range = 10;
    // Start is called before the first frame update
    void Start()
    {
        thisRander = GetComponent<SpriteRenderer>();
        playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    }

    // A pooled bee comes back at a new spawn point, so the point is taken on each enable.
    private void OnEnable()
    {
        startPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Range is measured from the spawn point, not from the bee, so the chase stops once the
        // player leaves that circle.
        float dis = Vector2.Distance(startPos, playerPos.position);

        if (dis <= Range)
        {
            Vector3 dir = playerPos.position - transform.position;

            // dir is not normalised, so speed grows with distance: 4 units away at moveSpeed 2
            // moves 8 units per second.
            transform.Translate(dir * Time.deltaTime * moveSpeed);
        }
        else
        {
            transform.position = Vector2.Lerp(transform.position, startPos, Time.deltaTime);
        }
        CheckFlipX(playerPos.position);
    }

    void CheckFlipX(Vector3 target)
    {
        if (target.x + 0.1f >= transform.position.x)
        {
            thisRander.flipX = true;
        }
        else
        {
            thisRander.flipX = false;
        }
    }
    /// <summary>
    /// Disabling returns the bee to the "Bee1" pool.
    /// </summary>
    private void OnDisable()
    {
        Singleton<ObjectPool>.Instance.PushToPool("Bee1", gameObject, null);
    }
}

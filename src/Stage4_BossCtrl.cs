/*
 * Walks the stage 4 boss sideways, turns it around at walls and hurts the player on contact.
 */
using UnityEngine;

public class Stage4_BossCtrl : EnemyObject
{
    [Space(20)]
    [Header("Boss Status")]
    public bool onPattern = false;
    public bool onRage = false;
    public bool isMove;
    public bool canUse = false;

    private Transform playerTr;
    public float speed = 1f;
    public int touchDamage = 10;
    /// <summary>
    /// Translate works in local space, so with dir -1 a yaw of 0 moves toward -x and a yaw of 180
    /// moves toward +x.
    /// </summary>
    private float dir = -1;


    protected override void Start()
    {
        playerTr = GameObject.FindWithTag("Player").transform;
    }

    protected override void Update()
    {
        // Pressing L turns the boss to face the player.
        if (Input.GetKeyDown(KeyCode.L))
        {
            PlayerDirectionCheck();
        }

        if (!isMove)
            return;

        transform.Translate(dir * speed * Time.deltaTime, 0, 0);
    }

    void Phase1_Select()
    {

    }

    void PlayerDirectionCheck()
    {
        // A player to the right gives yaw 180, which with dir -1 points the walk toward the
        // player.
        float y = playerTr.position.x - transform.position.x > 0 ? 180 : 0;
        transform.eulerAngles = new Vector3(0, y, 0);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player"))
        {
            other.GetComponent<PlayerStatus>().Hit(touchDamage, true);
        }

        if (other.tag.Equals("Wall"))
        {
            // Flipping the yaw on a wall reverses the walking direction.
            float y = transform.eulerAngles.y == 0 ? 180 : 0;
            transform.eulerAngles = new Vector3(0, y, 0);
        }
    }
}

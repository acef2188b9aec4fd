/*
 * Moves the boss's ink form back and forth along the ground and damages the player on contact.
 * Start_Term arms it after 1.5 s. Update then steers it toward the player and drops an InkStream
 * every waterCoolTime seconds. After inkFormCoolTme seconds, Update stops it and sinks it before
 * calling the boss's End_InkForm, and walls reverse its heading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InkFormCtrl : MonoBehaviour
{
    public Stage4_Boss stage4_Boss;
    public bool isMove;
    public int damage = 30;
    public float speed = 3f;
    float timer;
    public float dir = -1f;
    float waterTimer;
    public float waterCoolTime = 1f;
    float inkFormTimer;
    public float inkFormCoolTme = 8f;
    Transform playerTr;

    // Start is called before the first frame update
    void Start()
    {
        playerTr = GameObject.FindWithTag("Player").transform;
    }

    public void Start_Term()
    {
        timer = 0f;
        waterTimer = 0f;
        inkFormTimer = 0f;
        StartCoroutine(Term());
    }
    IEnumerator Term()
    {
        yield return new WaitForSeconds(1.5f);
        isMove = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isMove)
        {
            return;
        }

        inkFormTimer += Time.deltaTime;
        if (inkFormTimer >= inkFormCoolTme)
        {
            // isMove is cleared before hiding, so Update stops steering and spawning while Hide
            // sinks the object.
            isMove = false;
            inkFormTimer = 0f;
            Hide_InkForm();
        }

        waterTimer += Time.deltaTime;
        if (waterTimer >= waterCoolTime)
        {
            waterTimer = 0f;
            WaterSpawn();
        }

        PlayerPosCheck();
        // dir is -1, so the form travels toward -X when Y is 0 and toward +X when Y is 180.
        transform.Translate(dir * speed * Time.deltaTime, 0f, 0f);
    }

    void Hide_InkForm()
    {
        StartCoroutine(Hide());
    }

    IEnumerator Hide()
    {
        float elapsedTimer = 0f;
        // At 3 units per second for about 0.5 s, the form sinks roughly 1.5 units.
        while (elapsedTimer <= 0.5f)
        {
            transform.position += Vector3.down * 3f * Time.deltaTime;
            yield return null;
            elapsedTimer += Time.deltaTime; 
        }
        stage4_Boss.End_InkForm();
    }

    void PlayerPosCheck()
    {
        // Turns around only after heading away from the player for 0.5 s in a row. timer resets
        // whenever the heading already points at the player, so brief crossings don't flip it.
        if (transform.position.x > playerTr.position.x)
        {
            if (transform.eulerAngles.y == 180f)
            {
                timer += Time.deltaTime;
                if (timer >= 0.5f)
                {
                    timer = 0f;
                    transform.Rotate(0f, -180f, 0f);
                }
            }
            else
            {
                timer = 0f;
            }
        }
        else
        {
            if (transform.eulerAngles.y == 0)
            {
                timer += Time.deltaTime;
                if (timer >= 0.5f)
                {
                    timer = 0f;
                    transform.Rotate(0f, 180, 0f);
                }
            }
            else
            {
                timer = 0f;
            }
        }
    }

    void WaterSpawn()
    {
        GameObject inkStreamObj = ObjectPool.Instance.PopFromPool("InkStream");
        inkStreamObj.transform.position = new Vector2(transform.position.x, -5f);
        inkStreamObj.SetActive(true);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player"))
        {
            other.GetComponent<PlayerStatus>().Hit(damage, true);
        }
        if (other.tag.Equals("Wall"))
        {
            // This local dir is a Y angle, not the movement-sign field. Flipping it between 0 and
            // 180 reverses travel.
            float dir = transform.eulerAngles.y == 0 ? 180 : 0;
            transform.eulerAngles = new Vector3(0f, dir, 0f);
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hive that pops a random bee from the pool every generTime seconds, up to five tracked bees.
/// </summary>
public class GenerBulk : BlackColor
{
    public float generTime;
    float CheckTime;

    public List<GameObject> beeList;

    int beeKind;
    // Start is called before the first frame update
    void Start()
    {
        // Replaces any list assigned in the Inspector with an empty one.
        beeList = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {
        CheckTime += Time.deltaTime;
        if (CheckTime >= generTime)
        {
            GenerBee();
            CheckTime = 0;
        }
    }

    void GenerBee()
    {
        // The check is > 4, so the list stops at five bees; entries are never removed here.
        if (beeList.Count > 4)
        {
            return;
        }
        // The int overload excludes the upper bound, so beeKind is only 1 or 2.
        beeKind = Random.Range(1, 3);

        Debug.Log(beeKind);

        GameObject bee = null;

        switch (beeKind)
        {
            case 1:
                bee = Singleton<ObjectPool>.Instance.PopFromPool("Bee1", null);
                break;
            case 2:
                bee = Singleton<ObjectPool>.Instance.PopFromPool("Bee2", null);
                break;
        }

        float offsetY = Random.Range(-1f, 1f);
        float offsetX = Random.Range(-1f, 1f);

        // Places the bee at a random offset of up to one unit on each axis from the hive.
        bee.transform.position = new Vector3(this.transform.position.x + offsetX, this.transform.position.y + offsetY);
        bee.gameObject.SetActive(true);

        beeList.Add(bee);
    }

}

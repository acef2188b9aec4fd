/*
 * Tracks a level's finish conditions: it counts seconds, keeps the monster ColorControllers, and
 * when the player enters its trigger it reports achievements and opens a panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoBossStage : MonoBehaviour
{
    private static GoBossStage instance;
    public GameObject panel;

    // 현재 업적
    public List<ColorController> monsters = new List<ColorController>();

    float checkTime; // updateTime

    [HideInInspector]
    public bool sawInk;

    public static GoBossStage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GoBossStage();
            }
            return instance;
        }
    }

    private void Awake()
    {
        // Awake overwrites instance, so the scene object becomes the one BlackInkMove reads
        // through Instance.
        instance = this;
        // 존재하는 몬스터를 모두 더한다
        ColorController[] monpefab = FindObjectsOfType<ColorController>();
        foreach (ColorController mon in monpefab)
        {
            // Only controllers flagged isMonster count toward the cleared-all-monsters
            // achievement.
            if (mon.isMonster)
            {
                monsters.Add(mon);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        checkTime += Time.deltaTime;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            // The player must arrive within 120 seconds of this object waking; progress 100 marks
            // the achievement complete.
            if (checkTime <= 120)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100, null);
            }

            // sawInk is set by BlackInkMove when the ink touches the camera.
            if (sawInk == false)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100, null);
            }
            
            if (monsters.Count <= 0)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100, null);
            }
            panel.SetActive(true);
        }
    }

    public void DieMonster(ColorController mon)
    {
        foreach (ColorController m in monsters)
        {
            if (m == mon)
            {
                // Leaving the loop right after Remove avoids enumerating a list that has changed.
                monsters.Remove(mon);
                break;
            }
        }
    }
}

/*
 * Proximity trigger paired with an ink spider: when the player enters, it freezes the spider and
 * disables its colliders, plays the spider's "Explosion" animation after 0.5 s, and 0.3 s later
 * places a black damaging explosion here with the spider's explosionDamage, then returns the
 * spider to the "InkSpider" pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class InkExplosion : MonoBehaviour
{
    public GameObject inkSpider;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            StartCoroutine(ExplosionInkSpider());
        }
    }
    IEnumerator ExplosionInkSpider()
    {
        for (int i = 0; i < inkSpider.GetComponent<InkSpiderCtrl>().cols.Length; i++)
        {
            inkSpider.GetComponent<InkSpiderCtrl>().cols[i].enabled = false;
        }
        inkSpider.GetComponent<InkSpiderCtrl>().isMove = false;
        yield return new WaitForSeconds(0.5f);
        inkSpider.GetComponent<InkSpiderCtrl>().anim.Play("Explosion");
        yield return new WaitForSeconds(0.3f);
        GameObject exp = Singleton<ObjectPool>.Instance.PopFromPool("Explosion");
        exp.transform.position = this.transform.position;
        exp.GetComponent<SpriteRenderer>().color = Color.black;
        exp.GetComponent<ExplosionCtrl>().explosionDamage = inkSpider.GetComponent<InkSpiderCtrl>().explosionDamage;
        // The pooled explosion may still hold heal = true from an ink spider's death, so it is
        // cleared here.
        exp.GetComponent<ExplosionCtrl>().heal = false;
        exp.SetActive(true);
        Singleton<ObjectPool>.Instance.PushToPool("InkSpider", inkSpider);
    }
}

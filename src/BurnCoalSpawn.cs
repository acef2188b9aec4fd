/*
 * On each enable, pops one BurnCoal from the pool at spawnTr, hands it the shared camSam and
 * starts its pattern. Update counts up to coolTime seconds, then calls flyVersionCtrl.Phase5_Hide
 * once per enable. StopPattern returns every object tagged "BurnCoal" to the pool.
 */
using UnityEngine;
using System.Collections;

public class BurnCoalSpawn : MonoBehaviour 
{
    public Transform spawnTr;
    private float timer;

    public float coolTime = 10f;

    public FlyVersionCtrl flyVersionCtrl;
    public Sample camSam;
    private bool isHide;

    private void OnEnable()
    {
        PlayPattern();
        timer = 0f;
        isHide = false;
    }

    private void Update()
    {
        if (isHide)
            return;

        timer += Time.deltaTime;

        if(timer >= coolTime)
        {
            isHide = true;
            flyVersionCtrl.Phase5_Hide();
        }
    }

    public void PlayPattern()
    {
        StartCoroutine(SpawnBurnCoal());
    }

    private IEnumerator SpawnBurnCoal()
    {
        // The zero-second wait moves the spawn out of OnEnable into a later frame.
        yield return new WaitForSeconds(0f);

        GameObject burnCoal = ObjectPool.Instance.PopFromPool("BurnCoal");
        burnCoal.transform.position = spawnTr.position;
        // camSam must be set before PlayPattern, because the coal's first poison tick runs at once
        // and writes camSam.radius.
        burnCoal.GetComponent<BurnCoal>().camSam = camSam;
        camSam.target = burnCoal.transform;
        // This reads the coal's scale before SetActive, so it may be the scale from its last life;
        // the coal's OnEnable then resets the scale to one, and the first poison tick overwrites
        // this radius with scale / 3.2.
        camSam.radius = burnCoal.GetComponent<BurnCoal>().colCheckObj.localScale.x * 1.32f;
        burnCoal.SetActive(true);
        burnCoal.GetComponent<BurnCoal>().PlayPattern();
    }

    public void StopPattern()
    {
        GameObject[] burnCoals = GameObject.FindGameObjectsWithTag("BurnCoal");

        for(int i = 0; i < burnCoals.Length; ++i)
        {
            ObjectPool.Instance.PushToPool("BurnCoal", burnCoals[i]);
        }
    }
}

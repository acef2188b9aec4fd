/*
 * Pooled spider driven by ShootWeb: ShootPattern slides it out along its -up, SelectAngleAndShoot
 * turns it by a random angle and launches one growing web from webFireTr, and EndPattern pulls it
 * back and returns it to the "ShootSpider" pool. min, max and typeNumber, set by ShootWeb before
 * any shot, choose the angle set and its sign.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShootSpiderCtrl : MonoBehaviour
{
    public float growTime;
    public float shootSpeed;
    public float angleZ;
    public int min;
    public int max;

    public Transform webFireTr;

    public int typeNumber;
    public float shootReadyTime = 0.4f;
    public float speed = 1.0f;

    public float growSpeed = 10;

    public AudioSource audioSource;
    public AudioClip shootSound;

    public void ShootPattern()
    {
        StartCoroutine(ShootReady());
    }
    IEnumerator ShootReady()
    {
        float elapsedTime = 0.0f;

        // With speed 1 and shootReadyTime 0.4 it moves out about 0.4 units.
        while (elapsedTime <= shootReadyTime)
        {
            transform.localPosition -= (transform.up * speed) * Time.deltaTime;
            yield return null;
            elapsedTime += Time.deltaTime;
        }
    }

    public void EndPattern()
    {
        StartCoroutine(ShootEnd());
    }

    IEnumerator ShootEnd()
    {
        float elapsedTime = 0.0f;

        // Moves back at twice the speed for three times as long, about 2.4 units with the
        // defaults, well past where it started, before pooling.
        while (elapsedTime <= shootReadyTime * 3)
        {
            transform.localPosition += (transform.up * speed) * Time.deltaTime * 2;
            yield return null;
            elapsedTime += Time.deltaTime;
        }

        Singleton<ObjectPool>.Instance.PushToPool("ShootSpider", this.gameObject);
    }

    void AngleSetting()
    {
			// Random.Range with int arguments excludes the upper bound, hence max + 1: min 1, max
			// 4 rolls 30, 15, 45 or 0 degrees, and min 3, max 5 rolls 45, 0 or 22.5.
			switch (Random.Range(min, max + 1))
			{
				case 1:
					angleZ = 30;
					break;
				case 2:
					angleZ = 15;
					break;
				case 3:
					angleZ = 45;
					break;
				case 4:
					angleZ = 0;
					break;
				case 5:
					angleZ = 22.5f;
					break;
			}
		// Type 1 keeps the angle positive, type 0 negates it, and type 2 picks either sign about
		// evenly.
		if (typeNumber == 1)
        {
            return;
        }
        if(typeNumber == 0)
        {
            angleZ *= -1;
        }
        if(typeNumber == 2)
        {
            angleZ = Random.Range(0.0f, 1.0f) > 0.5f ? angleZ : -angleZ;
        }
    }
    public void SelectAngleAndShoot()
    {
        AngleSetting();
        // The angle is added to the current rotation, so the web leaves along the spider's spawn
        // facing tilted by angleZ.
        this.transform.eulerAngles += new Vector3(0, 0, angleZ);
        
        audioSource.PlayOneShot(shootSound);

        GameObject web = Singleton<ObjectPool>.Instance.PopFromPool("SmallSpiderWeb");
        // The web starts with zero height; SmallWebCtrl grows its y scale from there.
        web.transform.localScale = new Vector3(web.transform.localScale.x, 0, 1);
        web.GetComponent<SmallWebCtrl>().speed = growSpeed;
        web.GetComponent<SmallWebCtrl>().growTime = growTime;
        web.GetComponent<SmallWebCtrl>().shootSpeed = shootSpeed;
        web.transform.position = webFireTr.position;
        web.transform.eulerAngles = this.transform.eulerAngles;
        web.SetActive(true);


    }
}

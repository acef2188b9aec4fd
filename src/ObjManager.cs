/*
 * Follows the camera with a trigger that turns level objects on near the view and remembers them
 * for reset. Start puts every CheckObj inside a new ObjPos holder loaded from Resources and, when
 * on is set, deactivates it. Holders entering the trigger activate their object, and when on is
 * set, holders leaving deactivate it. currentObj records objects that have entered, and ResetObj
 * reactivates each one and restores its color and pulleys. Start must run before either trigger
 * handler, since they use currentObj.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjManager : MonoBehaviour
{
    private Transform thisTr;

    private Transform mainCam;

    private CheckObj[] allObj;

    private List<Transform> currentObj;

    public static ObjManager instance;

    public bool on;
    private bool reset;

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        thisTr = transform;
        // Camera.main requires a camera tagged MainCamera.
        mainCam = Camera.main.transform;
        allObj = FindObjectsOfType<CheckObj>();
        currentObj = new List<Transform>();
        SetFalseObj();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 cP = mainCam.position;
        cP.z = 0f;
        // Keeps this trigger at the camera's x and y on the z = 0 plane.
        thisTr.position = cP;
    }

    private void SetFalseObj()
    {
        foreach(var a in allObj)
        {
            // Each holder is created at its object's position from the "ObjPos" prefab in
            // Resources.
            GameObject p = Instantiate(Resources.Load("ObjPos") as GameObject, a.transform.position, Quaternion.identity);
            // Reparenting makes the object the holder's first child, which the trigger handlers
            // read with GetChild(0).
            a.transform.SetParent(p.transform);
            // The holder gets its object's tag.
            p.tag = a.tag;
            // noRe objects stay active even when on is set.
            if(on && !a.noRe)
                a.gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        ObjPos o = collision.GetComponent<ObjPos>();
        if(o != null)
        {
            // Holders without a child are ignored.
            if (collision.transform.childCount <= 0)
                return;
            var child = collision.transform.GetChild(0);
            var b = child.GetComponent<CheckObj>();
            // Adding comes before the noRe test, and only non-noRe objects are removed on exit, so
            // a noRe object is added once and stays to be reset.
            if (!currentObj.Contains(child))
                currentObj.Add(child);
            if (b.noRe)
                return;
            child.gameObject.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        ObjPos o = collision.GetComponent<ObjPos>();
        if (o != null)
        {
            if (collision.transform.childCount <= 0)
                return;
            var child = collision.transform.GetChild(0);
            var b = child.GetComponent<CheckObj>();
            // When on is clear, objects are never hidden on leaving, but they are still dropped
            // from the reset list.
            if (on && !b.noRe)
                child.gameObject.SetActive(false);
            if(!b.noRe)
                currentObj.Remove(child);
        }
    }

    public void ResetObj()
    {
        for(int i = currentObj.Count - 1; i >= 0; --i)
        {
            // The object is activated before DieThis so the reset runs on an active object.
            currentObj[i].gameObject.SetActive(true);
            ColorController c = currentObj[i].GetComponent<ColorController>();
            if( c!= null)
            {
                c.DieThis();
            }

            PullyObj[] p = currentObj[i].GetComponentsInChildren<PullyObj>();
            if(p != null)
            {
                foreach(var k in p)
                {
                    k.ResetThis();
                }
            }
        }
    }
}

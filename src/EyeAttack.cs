/*
 * Builds a fan-shaped vision cone. Awake precomputes samplings ray directions spread over ang
 * degrees around local down, plus a triangle fan. Each frame, Update casts those rays, cuts each
 * one at its nearest Board hit, and writes the points into both the PolygonCollider2D and the
 * mesh. If the Player stays in the cone for touchTime seconds, LegAttack shows a warning at the
 * player's x. After legSpawnTime it drops a LegDrop there, and it re-arms after coolTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EyeAttack : MonoBehaviour 
{
    private Transform thisTransform;
    private Mesh mesh;
    private PolygonCollider2D coll;
    public int samplings = 10;
    public float range = 7f;
    public float ang = 45f;
    private List<Vector2> vertex1 = new List<Vector2>();
    private List<Vector3> samplePos = new List<Vector3>();

    private List<int> tri = new List<int>();
    private float timer;

    private bool canAttack = true;
    public float coolTime = 4f;
    public float legSpawnTime = 1.5f;
    public float downSpeed = 10f;
    public float touchTime = 0.25f;

    private void Awake()
    {
        coll = GetComponent<PolygonCollider2D>();
        thisTransform = transform;
        mesh = GetComponent<MeshFilter>().mesh;

        // At least two samples keep the step divisor (samplings - 1) above zero.
        samplings = Mathf.Clamp(samplings, 2, 100);

        Vector3 rotPoint = Vector3.down * range;
        // Directions start at +ang/2 and step by -ang/(samplings-1). With ang 45 and 10 samples,
        // they run from 22.5° down to -22.5° in 5° steps around a downward vector of length range.
        Vector3 leftEdge = new Vector3(0f, 0f, ang/2);
        Vector3 stepAngle = new Vector3(0f, 0f, -1 * ang / (samplings - 1));
        Quaternion rotation = thisTransform.rotation;
        rotation.eulerAngles = leftEdge;
        rotPoint = rotation * rotPoint;
        rotation.eulerAngles = stepAngle;

        for(int i = 0; i < samplings; ++i)
        {
            samplePos.Add(rotPoint);
            rotPoint = rotation * rotPoint;
        }

        // Vertex 0 is the apex, which Update adds first as Vector2.zero. Each triangle joins the
        // apex to samples i and i+1, giving samplings - 1 triangles, for example 9 for 10 samples.
        for(int i = 0; i < samplings -1; ++i)
        {
            tri.Add(0);
            tri.Add(i + 1);
            tri.Add(i + 2);
        }
    }

    private void OnEnable()
    {
        canAttack = true;    
    }

    private void Update()
    {
        vertex1.Clear();

        vertex1.Add(Vector2.zero);

        foreach(Vector3 pos in samplePos)
        {
            // Directions are rotated by the current rotation, so the cone follows the object as it
            // turns. The AND with the Board mask leaves only Board bits, so the rays test against
            // Board alone.
            RaycastHit2D[] hits = Physics2D.RaycastAll(thisTransform.position, thisTransform.rotation * pos, range, ~(LayerMask.GetMask("Cam", "Player")) & LayerMask.GetMask("Board"));
            Vector2? hitPos = null;

            foreach(RaycastHit2D hit in hits)
            {
                // Keeps whichever hit is closest to the origin.
                if (hitPos != null)
                {
                    hitPos = Vector2.Distance(thisTransform.position, hitPos.Value) < Vector2.Distance(thisTransform.position, hit.point) ? hitPos.Value : hit.point;
                }
                else
                {
                    hitPos = hit.point;
                }
            }

            if(hitPos != null)
            {
                // Hit points come back in world space and are converted to local space, because
                // collider points and mesh vertices are local.
                vertex1.Add(thisTransform.InverseTransformPoint(hitPos.Value));
            }
            else
            {
                vertex1.Add(pos);
                Bounds bounds = mesh.bounds;
                bounds.size = thisTransform.rotation * (pos * range * 2f);
                mesh.bounds = bounds;
            }
        }

        // There are always samplings + 1 points, which matches the triangle indices built in
        // Awake.
        coll.points = vertex1.ToArray();
        mesh.vertices = Convert(vertex1.ToArray());
        mesh.triangles = this.tri.ToArray();
    }

    private Vector3[] Convert(Vector2[] vector2s)
    {
        Vector3[] v = new Vector3[vector2s.Length];
        for(int i = 0; i < vector2s.Length; ++i)
        {
            v[i] = vector2s[i];
        }

        return v;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (!canAttack)
            return ;

        if(collision.tag == "Player")
        {
            // Time builds up only while canAttack is true, and OnTriggerExit2D zeroes it. The
            // player must therefore stay inside without a break for touchTime (0.25 s).
            timer += Time.deltaTime;

            if(timer >= touchTime)
            {
                timer = 0f;
                canAttack = false;
                StartCoroutine(LegAttack(collision.transform));
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            timer = 0f;
        }
    }

    private IEnumerator LegAttack(Transform playerTr)
    {
        GameObject warning = ObjectPool.Instance.PopFromPool("Warning");
        // Only x follows the player; the warning keeps its own y.
        warning.transform.position = new Vector2(playerTr.position.x, warning.transform.position.y);
        warning.GetComponent<BackGroundCtrl>().hideTime = 1.5f;
        warning.SetActive(true);

        yield return new WaitForSeconds(legSpawnTime);

        GameObject legDrop = ObjectPool.Instance.PopFromPool("LegDrop");
        // The leg falls from y = 20 at the warning's x, not at the player's position at this
        // moment.
        legDrop.transform.position = new Vector2(warning.transform.position.x, 20f);
        legDrop.GetComponent<LegDropCtrl>().isPhase2 = true;
        legDrop.GetComponent<LegDropCtrl>().downSpeed = downSpeed;
        legDrop.SetActive(true);

        yield return new WaitForSeconds(coolTime);
        // Re-arming only after coolTime means at most one attack every legSpawnTime + coolTime
        // seconds, 5.5 s by default.
        canAttack = true;
    }

}

/*
 * Builds a vision cone whose mesh and polygon collider are clipped against Board-layer geometry
 * every frame. Awake computes a fan of local sample directions and the triangle list once. Update
 * raycasts along each direction, keeps the nearest hit or the full-range endpoint, and writes the
 * same point list to both the collider and the mesh. Leaving the trigger resets checkTime.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;



public class BossEye : MonoBehaviour
{
    Transform thisTransform;
    Mesh mesh;
    public TrapWallController thisTrap;
    public float findTime;

    float checkTime;

    bool findPlayer;
    PolygonCollider2D coll;
    

    List<Vector2> vertices = new List<Vector2>();
    List<Vector3> samplePos = new List<Vector3>();
    List<int> tri = new List<int>();
    public int samplings = 10;
    public float range = 7f;
    public float ang = 45f;
    private void Awake()
    {
        coll = GetComponent<PolygonCollider2D>();

        thisTransform = transform;
        mesh = GetComponent<MeshFilter>().mesh;
        // Clamping keeps at least two samples, so the step divisor samplings - 1 is never zero.
        samplings = Mathf.Clamp(samplings, 2, 100);

        Vector3 vec = Vector3.down * range;
        Vector3 startAngles = new Vector3(0, 0, ang / 2f);
        Vector3 stepAngles = new Vector3(0, 0, -ang / (samplings - 1));
        Quaternion rot = thisTransform.rotation;
        // Overwriting eulerAngles drops the transform's own rotation, so the samples stay in local
        // space and Update applies the current rotation. With ang 45 and samplings 10, the fan
        // starts at +22.5 degrees and steps -5 degrees.
        rot.eulerAngles = startAngles;
        vec = rot * vec;
        rot.eulerAngles = stepAngles;
        for (int i = 0; i < samplings; i++)
        {
            samplePos.Add(vec);
            vec = rot * vec;
        }
        // The triangle fan uses vertex 0 as its hub: samplings - 1 triangles whose indices reach
        // samplings, which matches the origin plus one vertex per sample.
        for (int i = 0; i < samplings - 1; i++)
        {
            tri.Add(0);
            tri.Add(i + 1);
            tri.Add(i + 2);
        }
    }

    private void Update()
    {
        vertices.Clear();
        vertices.Add(Vector2.zero);
        foreach (Vector3 sample in samplePos)
        {
            Ray2D r = new Ray2D(transform.position, thisTransform.rotation * sample);
            // The mask keeps Board bits that are not also Cam or Player bits, and the loop below
            // compares distances to find the nearest hit.
            RaycastHit2D[] hits = Physics2D.RaycastAll(thisTransform.position, thisTransform.rotation * sample, range, ~LayerMask.GetMask("Cam", "Player") & LayerMask.GetMask("Board"));

            Vector2? hit2D = null;
            foreach (RaycastHit2D hit in hits)
            {
                if (hit2D.HasValue)
                {
                    hit2D = Vector2.Distance(transform.position, hit2D.Value) < Vector2.Distance(transform.position, hit.point) ? hit2D = hit2D.Value : hit2D = hit.point;
                }
                else
                    hit2D = hit.point;
            }
            if (hit2D.HasValue)
            {

                vertices.Add(thisTransform.InverseTransformPoint(hit2D.Value));
            }

            else
            {
                // With no hit, the unclipped sample endpoint at full range is used.
                vertices.Add(sample);
            }
        }
        coll.points = vertices.ToArray();
        mesh.vertices = Convert(vertices.ToArray());
        mesh.triangles = tri.ToArray();
    }
    Vector3[] Convert(Vector2[] vector2s)
    {
        Vector3[] vector3s = new Vector3[vector2s.Length];
        for (int i = 0; i < vector2s.Length; i++)
        {
            vector3s[i] = vector2s[i];
        }
        return vector3s;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            
        }
    }

    

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            checkTime = 0;
        }
    }
}

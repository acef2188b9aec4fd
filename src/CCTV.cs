/*
 * Builds a fan-shaped sight area that serves both as a drawn mesh and as the trigger polygon that
 * catches the player. Awake works out the sample directions and the triangle fan once. Each frame,
 * Update casts a ray along every direction, cuts it at the nearest hit, and writes the same local
 * points into the PolygonCollider2D and the mesh. If the player stays inside for findTime seconds,
 * the linked trap walls rise and the parent ColorController turns white. Leaving resets the timer,
 * and disabling turns the parent black again.
 */
using System.Collections.Generic;



using UnityEngine;



 

public class CCTV : MonoBehaviour



{

   Transform thisTransform;



   Mesh mesh;



   public TrapWallController thisTrap;



   public float findTime;



   float checkTime;



   bool findPlayer;



   PolygonCollider2D coll;



   bool startOn;



   public bool isWide;



   // 시작할 때 시야 최대 범위에 대한 벡터 리스트를 생성합니다.

   List<Vector2> vertex1 = new List<Vector2>();

   List<Vector3> samplePos = new List<Vector3>();

   List<int> tri = new List<int>();



   // ===================== Set Around of View =================

   // View의 샘플링 갯수

   public int samplings = 10;

   // Sight의 길이

   public float range = 7.0f;

   // View의 시야각

   public float ang = 45;

   //======================================================



   void Awake()



   {



      coll = GetComponent<PolygonCollider2D>();

      thisTransform = transform;

      mesh = GetComponent<MeshFilter>().mesh;



      samplings = Mathf.Clamp(samplings, 2, 100);



      // 시작할 때 시야 범위 계산

      Vector3 rotPoint = Vector3.down * range;

      // With ang 45 and samplings 10, the fan starts at +22.5 degrees and steps by -45/9 = -5
      // degrees, so the samples run evenly down to -22.5 around the local down axis.
      Vector3 leftEdge = new Vector3(0.0f, 0.0f, ang / 2.0f);

      Vector3 stepAngle = new Vector3(0.0f, 0.0f, -ang / (samplings - 1));

     

      

      // Setting eulerAngles replaces the copied rotation outright, so the samples stay in local
      // space; Update applies the live transform rotation when casting.
      Quaternion t_rotation = thisTransform.rotation;

      t_rotation.eulerAngles = leftEdge;

      rotPoint = t_rotation * rotPoint;

      startOn = true;

     // The same quaternion is reused as the fixed per-sample step rotation.
     t_rotation.eulerAngles = stepAngle;

      for (int i = 0; i < samplings; i++)



      {



         samplePos.Add(rotPoint);

         rotPoint = t_rotation * rotPoint;



      }

      // This builds a triangle fan around vertex 0, the origin Update adds first: 10 samples give
      // 9 triangles, (0,1,2) through (0,9,10), so the vertex count must stay at samplings + 1.
      for (int i = 0; i < samplings - 1; ++i)

      {

         tri.Add(0);

         tri.Add(i + 1);

         tri.Add(i + 2);

      }



   }



 



   void Update()



   {



      // viewMesh를 계속 그립니다.

      vertex1.Clear();

      // Index 0 must be the camera origin, because the triangles and the collider polygon both
      // close back to it.
      vertex1.Add(Vector2.zero);



      foreach (var item in samplePos)

      {

         // The mask reduces to the Board bit alone when Board is a different layer from Cam and
         // Player, so only Board colliders can cut the sight; the ray reaches twice range.
         RaycastHit2D[] t_hit = Physics2D.RaycastAll(thisTransform.position, thisTransform.rotation * item, range * 2, ~((1 << LayerMask.NameToLayer("Cam")) | (1 << LayerMask.NameToLayer("Player"))) & (1 << LayerMask.NameToLayer("Board")));

         Vector2? hitPos = null;



         foreach (var item1 in t_hit)

         {

            // This keeps whichever hit lies closest to the camera, whatever order the hits come
            // in.
            if (hitPos != null)

            {

               Vector2 t_pos = Vector2.Distance(thisTransform.position, (Vector2)hitPos) < Vector2.Distance(thisTransform.position, item1.point) ? (Vector2)hitPos : item1.point;

               hitPos = t_pos;

            }

            else

            {

               hitPos = item1.point;

            }



         }



         if (hitPos != null)

         {

           

            // Hit points are in world space, while collider points and mesh vertices are local, so
            // each hit point is converted back.
            vertex1.Add(thisTransform.InverseTransformPoint((Vector3)hitPos));

         }

         else

         {

            

            // With no hit, the vertex is the unrotated sample, already local and exactly range
            // long.
            vertex1.Add(item);

            if (isWide)

            {

               // The mesh bounds decide when the renderer culls the mesh. Here their size comes
               // from the rotated sample scaled by range * 4, for example 7 * 7 * 4 = 196 units
               // long at the default range.
               Bounds t_Bounds = mesh.bounds;

               t_Bounds.size = thisTransform.rotation * (item * range * 4);

               mesh.bounds = t_Bounds;

            }

         }

      }



      // The collider and the mesh share one point list, so what is detected matches what is drawn.
      coll.points = vertex1.ToArray();



      mesh.vertices = Convert(vertex1.ToArray());



      // Triangles are set after the vertices so that their indices are checked against the new
      // vertex array.
      mesh.triangles = tri.ToArray();



   }



   /// <summary>
   /// Widens each point to a Vector3 with z at 0, the form that mesh.vertices takes.
   /// </summary>
   Vector3[] Convert(Vector2[] vector2s)



   {



      Vector3[] t_vector3s = new Vector3[vector2s.Length];



      for (int i = 0; i < vector2s.Length; i++)



      {



         t_vector3s[i] = vector2s[i];



      }



      return t_vector3s;



   }



   void OnTriggerStay2D(Collider2D collision)



   {

      if (collision.tag == "Player")

      {



         checkTime += Time.deltaTime;

         // The timer restarts after firing, so with findTime 2 a player who stays inside triggers
         // the walls at 2 s, again at 4 s, and so on.
         if (checkTime >= findTime)

         {

            thisTrap.GoUpWall();



            ColorController t_color = transform.GetComponentInParent<ColorController>();

            t_color.isBlack = false;

            t_color.ChangeColor("WhiteColor");

            t_color.isChange = true;

            checkTime = 0;

         }



      }



   }



 



   /// <summary>
   /// Leaving the area drops any partial detection, so the next entry starts again from zero.
   /// </summary>
   private void OnTriggerExit2D(Collider2D collision)



   {



      if (collision.tag == "Player")



      {



         checkTime = 0;



      }



   }



   void OnDisable()



   {



      // This blacks the parent immediately through its renderer, rather than through the isChange
      // transition used on detection.
      if (startOn)

      {

         ColorController t_color = transform.GetComponentInParent<ColorController>();

         if(t_color!=null)

         {

            t_color.isBlack = true;

            t_color.thisRender.color = Color.black;

         }



      }



   }



}

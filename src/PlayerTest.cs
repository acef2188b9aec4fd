/*
 * Moves the object straight through its transform with WASD, 0.1 units per held key per frame, so
 * speed depends on the frame rate. A left click runs InkHit on the ColorController under the
 * cursor when that controller is black or evil. GoJump pushes upward through the Rigidbody2D.
 */
using UnityEngine;



 

public class PlayerTest : MonoBehaviour

{

   Vector3 currentPos;

   // Start is called before the first frame update

   void Start()

   {



   }



   // Update is called once per frame

   void Update()

   {

      if (Input.GetMouseButtonDown(0))

      {

         InkHit();

      }





      currentPos = transform.position;



      // Each axis is changed separately, so holding A and D together gives a net x change of 0.
      if (Input.GetKey(KeyCode.A))



      {

         currentPos.x -= 0.1f;



      }

      if (Input.GetKey(KeyCode.D))

      {



         currentPos.x += 0.1f;





      }

      if (Input.GetKey(KeyCode.S))

      {



         currentPos.y -= 0.1f;





      }



      if (Input.GetKey(KeyCode.W))

      {



         currentPos.y += 0.1f;





      }



      transform.position = currentPos;



   }







   private void OnCollisionStay2D(Collision2D collision)

   {



   }

   void InkHit()



   {



      Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);



      // A zero direction and distance turns the ray into a point test that picks up a collider
      // overlapping the cursor.
      RaycastHit2D hit = Physics2D.Raycast(mousePosition, Vector2.zero, 0f);



      if (hit.collider == null)

      {



         return;



      }



      ColorController cpyHit = hit.transform.GetComponent<ColorController>();



      if (cpyHit == null)

      {



         return;



      }







      Vector3 t_mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);



      t_mousePos.z = -1;



      if (cpyHit.isBlack || cpyHit.isEvil)

      {





         cpyHit.InkHit(1, false);



      }





   }



   public void GoJump(float power)



   {



      Rigidbody2D thisRig = GetComponent<Rigidbody2D>();



      // The Vector3 becomes a Vector2 force applied with the default ForceMode2D.Force.
      thisRig.AddForce(new Vector3(0, power));





   }







}

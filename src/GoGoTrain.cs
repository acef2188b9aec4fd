/*
 * Moves the train left at speed units per second while GoGo is set. Once it reaches destination's
 * x, it stops, snaps back to startPos, and has the parent TrafficLight restart its cycle.
 */
using UnityEngine;



public class GoGoTrain : MonoBehaviour

{

   public bool GoGo;



   public Transform startPos;

   public Transform destination;



   public float speed;



   void Start()

   {



      transform.position = startPos.position;



   }



   void Update()

   {



      if (GoGo)

      {

         MoveTrain();





      }



   }



   void MoveTrain()

   {



      transform.Translate(Vector3.left * Time.deltaTime * speed);



      // Only x is compared, so destination must lie left of startPos; Translate moves along the
      // train's local axes by default.
      if (transform.position.x <= destination.position.x)

      {

         GoGo = false;



         transform.position = startPos.position;



         TrafficLight t_lights = transform.parent.GetComponent<TrafficLight>();



         t_lights.ResetTime();



      }





   }



}

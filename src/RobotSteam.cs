/*
 * Copies pos's world position onto this object every frame, so it follows that transform.
 */
using UnityEngine;



 

public class RobotSteam : MonoBehaviour

{

   public Transform pos;





   void Start()

   {



   }



 

   void Update()

   {





      transform.position = pos.transform.position;





   }

}

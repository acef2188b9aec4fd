/*
 * Moves this object each frame to the target's x and y while keeping its own z, so a camera keeps
 * its depth.
 */
using UnityEngine;



 

public class TestCam : MonoBehaviour

{



   public GameObject target;



   void Start()

   {



   }



   void Update()

   {



      Vector3 t_targetPos = transform.position;



      t_targetPos.y = target.transform.position.y;



      t_targetPos.x = target.transform.position.x;



      transform.position = t_targetPos;



   }



}

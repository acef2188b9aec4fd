/*
 * Does nothing; both Start and Update are empty.
 */
using UnityEngine;



public class ViewController : MonoBehaviour

{

   void Start()

   {



   }



   void Update()

   {



   }

}

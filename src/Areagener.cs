using UnityEngine;



public class AreaGener : MonoBehaviour

{

   GenerTrapMonster thisGener;



   // Start is called before the first frame update

   void Start()

   {

      thisGener = GetComponent<GenerTrapMonster>();



   }



 

   private void OnTriggerEnter2D(Collider2D collision)

   {



      if (collision.tag == "Player")

      {



         // Starts the spawner with no controller, so its monsters are not counted against a wall.
         thisGener.on = true;



      }





   }



}

/*
 * Shows a wall's remaining strength as its material's texture offset y, which starts at 1. A
 * bullet hit is ignored while this object's TrapWall is rising; otherwise it shakes this fill for
 * half a second and lowers both this fill and the paired otherFill. A fill that reaches zero
 * lowers the parent controller's walls and refills to 1.
 */
using UnityEngine;



 

public class TrapWallFill : MonoBehaviour

{

   TrapWallController thisController;







   [HideInInspector]

   public Material thisMater;



   Material otherMater;





   [Range(0,100)]

   public int hitDamage;





   public SpriteRenderer thisRender;







   public TrapWallFill otherFill;





   [HideInInspector]

   public Vector2 newTex;



   bool damage;

   float waveTime;

   float thisX;



   // Start is called before the first frame update

   void Start()

   {



      thisController = GetComponentInParent<TrapWallController>();



      // Renderer.material gives this renderer its own copy, so offset changes do not spread to
      // other objects sharing the asset.
      thisMater = thisRender.material;



      newTex = thisMater.mainTextureOffset;





      newTex.y = 1;





      thisMater.mainTextureOffset = newTex;



      thisX = transform.position.x;



   }



   // Update is called once per frame

   void Update()



   {



      if (damage)



      {



         waveTime += Time.deltaTime;

         Vector3 t_pos = transform.position;

         // Each frame starts from the saved thisX before adding up to 0.1 of jitter, so the shake
         // never drifts.
         t_pos.x = thisX;



         float t_random = Random.Range(-0.1f, 0.1f);



         t_pos.x += t_random;



         transform.position = t_pos;



         if (waveTime >= 0.5f)



         {



            waveTime = 0;

            damage = false;



         }



      }







   }





   private void OnTriggerEnter2D(Collider2D collision)



   {



      if (collision.transform.tag == "Bullet")



      {



         TrapWall t_wall = GetComponent<TrapWall>();

         if (t_wall.isUp)

         {

            return;



         }



         // The bullet must carry a Bullet component.
         int t_damage = collision.GetComponent<Bullet>().damage;



         damage = true;



         // Both fills of the pair take the same damage, so they drain together.
         otherFill.HitWithMater(t_damage);



         HitWithMater(t_damage);







      }





   }







   public void HitWithMater(float damage)



   {



      // An empty fill ignores further hits until it is refilled.
      if (newTex.y <= 0)



      {





         return;



      }





      // Float division: damage 60 removes 0.1 per hit, so ten hits empty a full fill.
      newTex.y -= damage / 600;



      thisMater.mainTextureOffset = newTex;



      if (newTex.y <= 0)



      {



         thisController.DownWall();



         newTex.y = 1;



         thisMater.mainTextureOffset = newTex;



      }



   }



}

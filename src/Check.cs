using UnityEngine;

public class Check : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        Vector3 enemyPos = PlayerStatus.instance.transform.position;
        //적의 방향
        Vector3 directionRight = Vector3.Normalize(enemyPos - transform.position);
        //적을 바라보는 방향과 각의 각도
        float angle = Mathf.Atan2(directionRight.y, directionRight.x) * Mathf.Rad2Deg;

        // Logs the direction to the player in degrees, from -180 to 180, with 0 pointing right.
        Debug.Log(angle);
    }
}

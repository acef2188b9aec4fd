/*
 * White-state gear that turns slowly. Each frame it takes BlackGear's rotateSpeedUp, subtracts 2,
 * clamps the result to the range 0 to maxSpeed and rotates about z by that many degrees per
 * second.
 */
using UnityEngine;

public class WhiteGear : WhiteColor
{

    private float moveRange;
    [Range(-1f,1f)]
    public float moveSpeed;

    private float currentSpeed;
    private float maxSpeed;

    private BlackGear thisBlack;
    // Start is called before the first frame update
    void Start()
    {
        thisBlack = GetComponent<BlackGear>();
        currentSpeed = thisBlack.rotateSpeedUp;
        maxSpeed = thisBlack.maxSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        if(currentSpeed >= 0)
        {
            currentSpeed = thisBlack.rotateSpeedUp;
            currentSpeed -= 2f;
            // Example: rotateSpeedUp 10 gives 8 degrees per second, and 1 gives 0, so the gear
            // stands still.
            currentSpeed = Mathf.Clamp(currentSpeed, 0f, maxSpeed);
            transform.Rotate(new Vector3(0, 0, currentSpeed * Time.deltaTime));
        }
    }
}

// A small working replacement for the engine maker's sample aeroplane controller, which is not this game's
// code: Move alone, turning the plane by the inputs and flying it forward at a speed that throttle raises
// and air brakes lower. No lift, drag or stall.
using UnityEngine;

public class AeroplaneController : MonoBehaviour
{
    public float speed;
    public float maxSpeed = 100f;
    public float acceleration = 20f;
    public float brakeDeceleration = 40f;
    public float turnSpeed = 45f;

    public void Move(float roll, float pitch, float yaw, float throttle, bool airBrakes)
    {
        speed = Mathf.Clamp(speed + (airBrakes ? -brakeDeceleration : throttle * acceleration) * Time.deltaTime, 0f, maxSpeed);
        transform.eulerAngles += new Vector3(pitch, yaw, -roll) * (turnSpeed * Time.deltaTime);
        transform.Translate(0, 0, speed * Time.deltaTime);
    }
}

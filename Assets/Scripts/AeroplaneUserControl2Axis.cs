/*
 * Reads device tilt every physics step, eases it toward a calibrated neutral, and clamps it into
 * roll and pitch values that are shared through static GlovalScripts fields along with the plane's
 * height. When tilte_flag is set, those tilt values steer the AeroplaneController at full
 * throttle. Otherwise the keyboard axes and Fire1 air brakes drive it, but only while the global
 * auto-mode flag is clear.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof (AeroplaneController))]
public class AeroplaneUserControl2Axis : MonoBehaviour
{
    private AeroplaneController aeroplane;         // The aeroplane controller that is used to move the aeroplane.
    private Vector3 initaccval;
    private bool tilte_up_flag = false;
    public bool auto_mode = false;
    public bool tilte_flag = false;
    public float maxRollAngle = 80f;
    public float maxPitchAngle = 80f;
    private Vector3 curAc = Vector3.zero;

    private void Awake()
    {
        // Set up the reference to the aeroplane controller.
        aeroplane = GetComponent<AeroplaneController>();
    }
    
    // Use this for initialization
    private void Start()
    {
        initaccval = Input.acceleration;
        // The neutral pose keeps x at 0 and y at -0.5, taking only z from the device. A reading of
        // (0.2, -0.3, z) therefore becomes (0.2, 0.2, 0) after subtraction.
        initaccval = new Vector3(0f, -0.5f, Input.acceleration.z);
        GlovalScripts.gv_auto_mode_flag = false;
    }

    // Fixed update is called in sync with physics
    private void FixedUpdate()
    {
        if (GlovalScripts.gv_zoom_flag)
        {
            // While zoomed, the lerp factor is smaller, so response is smoother. At a 0.02 s step
            // that is 0.2 of the gap per step, against 0.6 otherwise.
            curAc = Vector3.Lerp(curAc, Input.acceleration - initaccval, Time.deltaTime * 10f);
        }
        else
        {
            curAc = Vector3.Lerp(curAc, Input.acceleration - initaccval, Time.deltaTime * 30f);
        };

            // Clamping keeps the published inputs in -1..1 whatever the raw tilt.
            float roll = Mathf.Clamp(curAc.x * 1f, -1f, 1f);
        float pitch = Mathf.Clamp(curAc.y * 1f, -1f, 1f);
        GlovalScripts.inp_X = roll;
        GlovalScripts.inp_Y = pitch;

        GlovalScripts.player_height_val = this.transform.position.y;

        if (tilte_flag)
        {
            // Pass the input to the aeroplane
            float roll2axis = (1.5f) * roll;
            // Scaling runs after the clamp, so the values passed on can exceed 1. For example, a
            // pitch of 0.5 becomes 1.0.
            float pitch2axis = 2f * pitch;
            bool airBrakes = false;
            // airBrakes is fixed false here, so tilt flight always runs at throttle 1.
            float throttle = airBrakes ? -1 : 1;
            AdjustInputForMobileControls(ref roll2axis, ref pitch2axis, ref throttle);
            aeroplane.Move(roll2axis, pitch2axis, 0, throttle, airBrakes);
        }
        else
        {
            float turnInput = Input.GetAxis("Horizontal");
            float pitchInput = Input.GetAxis("Vertical");

            bool airBrakes = Input.GetButton("Fire1");
            float throttle = airBrakes ? -1 : 1;

            // Start clears this flag, and while it stays set the keyboard path sends no Move at
            // all.
            if (!GlovalScripts.gv_auto_mode_flag)
            {
                AdjustInputForMobileControls(ref turnInput, ref pitchInput, ref throttle);
                aeroplane.Move(turnInput, pitchInput, 0, throttle, airBrakes);
            }
        }
    }


    private void AdjustInputForMobileControls(ref float roll, ref float pitch, ref float throttle)
    {
    }
}

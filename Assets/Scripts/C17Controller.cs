/*
 * Drives C17 gear and ramp door animations. At start the loaded scene index picks the initial gear
 * and door state. Each frame, altitude around 30 units toggles the gear, with isGearUp as a latch
 * so each change fires once. The gear uses a pair of opposite Animator bools. The doors use one
 * legacy clip played forward to open or backward to close. With DemoStart set, two coroutines
 * alternate take-off and landing every five seconds.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// The script controls animations:
/// Open/Close ramp doors;
/// Put gears up/down.
/// </summary>
public class C17Controller : MonoBehaviour 
{
    public Animator LocalAnimator;
    
    public Animation RampDoors;
    
	// Use this for initialization
	void Start () 
    {
        isGearUp = false;
        // Scenes 0, 2, 5 and 8 start closed with gear down. Scenes 3, 6 and 9 start closed with
        // gear up. Scenes 1, 4 and 7 start with doors open and gear down.
        if( Application.loadedLevel == 0 || Application.loadedLevel == 2 || Application.loadedLevel == 5 || Application.loadedLevel == 8 )
        {
            CloseDoors();

            GearDown();

            isGearUp = false;
        }

        if (Application.loadedLevel == 3 || Application.loadedLevel == 6 || Application.loadedLevel == 9 )
        {
            CloseDoors();
            GearUp();
            isGearUp = true;
        }

        if (Application.loadedLevel == 1 || Application.loadedLevel == 4 || Application.loadedLevel == 7)
        {
            GearDown();

            OpenDoors();
        }        

        if (DemoStart) StartCoroutine(TakeOffMode());
    }
    public bool DemoStart;
    public bool isGearUp;
    void Update()
    {
        // At exactly y == 30 neither branch runs, so the gear keeps its current state.
        if (  transform.position.y > 30f && isGearUp == false)
        {
           GearUp();
           isGearUp = true;
        }

        if (transform.position.y < 30f && isGearUp == true )
        {
            GearDown();
            isGearUp = false;
        }
    }
    /// <summary>
    /// Put gear up
    /// </summary>
    public void GearUp()
    {
        Debug.Log("Gear up");
        // Both bools are set opposite so the animator never sees both true.
        LocalAnimator.SetBool("GearUp", true);
        LocalAnimator.SetBool("GearDown", false);
    }

    /// <summary>
    /// Put gear down
    /// </summary>
    public void GearDown()
    {
        Debug.Log("Gear down");
        LocalAnimator.SetBool("GearDown", true);
        LocalAnimator.SetBool("GearUp", false);
    }

    /// <summary>
    /// Close doors
    /// </summary>
    public void CloseDoors()
    {
        // Reversing speed and starting at the clip's end plays the opening animation backward,
        // which closes the doors.
        RampDoors["RampDoorsOpen"].speed = -1f;
        RampDoors["RampDoorsOpen"].time = RampDoors["RampDoorsOpen"].length;
        RampDoors.Play("RampDoorsOpen");
    }
    /// <summary>
    /// Open doors
    /// </summary>
    public void OpenDoors()
    {
        RampDoors["RampDoorsOpen"].speed = 1f;
        RampDoors["RampDoorsOpen"].time = 0f;
        RampDoors.Play("RampDoorsOpen");
    }

    /// <summary>
    /// Demo C17 take off mode
    /// </summary>
    /// <returns></returns>
    private IEnumerator TakeOffMode()
    {
        GearUp();
        CloseDoors();

        yield return new WaitForSeconds(5.0f);

        // Each coroutine starts the other, so the demo alternates indefinitely.
        StartCoroutine(LandingMode());        
    }
    /// <summary>
    /// Demo C17 landing mode
    /// </summary>
    /// <returns></returns>
    private IEnumerator LandingMode()
    {
        OpenDoors();
        GearDown();

        yield return new WaitForSeconds(5.0f);

        StartCoroutine(TakeOffMode());
    }
}

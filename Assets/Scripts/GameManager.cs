/*
 * Runs a level's countdown and outcome. Update calls LevelTimer every frame while allowTimer is
 * set, and once the clock falls below one second it starts LevelFailed, which stops the timer and
 * after two seconds tells the UIController. LevelComplete sets isParked and notifies the
 * UIController after two seconds. LoadPoint1Done hands physics and the active camera from the
 * first vehicle to the second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class GameManager : MonoBehaviour {
	
	public GameObject UIController;
	public GameObject[] Vehicles;
	public GameObject[] Cams;
	public bool isParked;
	public float Level_clockTime ;
	public bool allowTimer;

	public GameObject[] LoadPoints;
	
	void Start(){
				if (Application.loadedLevel == 2 || Application.loadedLevel == 3 || Application.loadedLevel == 5 ||
						Application.loadedLevel == 6 || Application.loadedLevel == 8 || Application.loadedLevel == 9) {
						Physics.gravity = new Vector3 (0, -9.8f, 0);
				} else {
						Physics.gravity = new Vector3 (0, -9.8f, 0);
				}
		}
	
	public IEnumerator LevelComplete()
	{
		yield return new WaitForSeconds(2);
		isParked = true;
		UIController.GetComponent<UIController>().LevelComplete ();
	}
	
	public IEnumerator LevelFailed()
	{
		allowTimer = false;
		yield return new WaitForSeconds(2);
		UIController.GetComponent<UIController>().LevelFailed ();
		
	}
	
	public void LevelTimer()
	{
		// Decrementing only while positive lets the clock overshoot zero by at most one frame's
		// deltaTime.
		if (Level_clockTime > 0){
			Level_clockTime -= Time.deltaTime;
		}
		// For example, 125.4 seconds gives seconds 5 and minutes 2.
		int seconds = (int) (Level_clockTime % 60);
		int minutes = (int) (Level_clockTime / 60);
			
		Debug.Log ("Minutes:" + minutes + " Seconds:" + seconds);
	}
	
	public IEnumerator LoadPoint1Done()
	{
		yield return new WaitForSeconds(1);
		LoadPoints[1].transform.gameObject.collider.enabled = true;
		// Needs at least two entries in LoadPoints, Vehicles and Cams; only the second vehicle is
		// then moved by physics.
		Vehicles[1].transform.gameObject.rigidbody.isKinematic = false;
		Vehicles[0].transform.gameObject.rigidbody.isKinematic = true;
		Cams[1].SetActive(true);
		Cams[0].SetActive(false);
	}

	void Update(){
		if(allowTimer){
			LevelTimer ();
			if (Level_clockTime < 1){
				StartCoroutine("LevelFailed");
				allowTimer = false;
			}
		}
	}
}

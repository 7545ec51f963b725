/*
 * Shows the result panels on request and records the Drop button. Each frame, when it has a
 * paraglider, it copies that paraglider's flags for whether the parachute can open and whether it
 * is open. The Open Parachute button sets the paraglider's opened flags only when the paraglider
 * allows it.
 */
using UnityEngine;

public class UIController : MonoBehaviour {

	public GameObject LevelCompletePanel;
	public GameObject LevelFailedPanel;
	public GameObject car;
	public GameObject person;
	public bool dropped;
	public float paragliderForceZ;
	public bool canOpenPara;
	public bool paraOpened;
	// The level's paraglider; none on other levels.
	public ParagliderCollision paraglider;

	void Update () {
		if (paraglider) {
			canOpenPara = paraglider.canOpenParachute;
			paraOpened = paraglider.parachuteOpened;
		}
	}

	public void LevelComplete () {
		LevelCompletePanel.SetActive (true);
	}

	public void LevelFailed () {
		LevelFailedPanel.SetActive (true);
	}

	// The Open Parachute button.
	public void OpenParachute () {
		if (paraglider.canOpenParachute) {
			paraglider.hasOpenedParachute = true;
			paraglider.parachuteOpened = true;
		}
	}

	// The Drop button.
	public void Drop () {
		dropped = true;
	}
}

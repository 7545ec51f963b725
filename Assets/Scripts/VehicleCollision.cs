/*
 * Marks arrival at a pickup-tagged trigger, and on the manager's first load point starts its
 * LoadPoint1Done coroutine.
 */
using UnityEngine;

public class VehicleCollision : MonoBehaviour {
	public bool atPickupPoint;

	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "PickupPoint") {
			atPickupPoint = true;
		}
		GameManager gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		if (col.gameObject == gameManager.LoadPoints[0]) {
			gameManager.StartCoroutine ("LoadPoint1Done");
		}
	}
}

/*
 * Makes a pedestrian walk toward targetCar while that car's VehicleCollision reports
 * atPickupPoint. It also reacts to collisions with objects tagged "Car". At the pickup point,
 * contact counts as a pickup and hides the pedestrian. Elsewhere, the first contact plays a sound,
 * triggers the Die animation, shows a failure message and starts the GameManager's LevelFailed
 * coroutine.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoToCar : MonoBehaviour {
		public bool hit;
		public bool pickedUp;
		public GameObject targetCar;
		public AnimationClip animWalk;
		public AnimationClip animDie;

		
		// Use this for initialization
		void Start () {
				hit = false;
				pickedUp = false;
		}
		
		// Update is called once per frame
		void Update () {
				
				if (targetCar.GetComponent<VehicleCollision> ().atPickupPoint) {
						this.GetComponent<Animator> ().SetTrigger ("Walk");
						// Using its own height keeps the pedestrian upright while it turns toward
						// the car.
						transform.LookAt (new Vector3 (targetCar.transform.position.x, transform.position.y, targetCar.transform.position.z)); 
						transform.Translate (0, 0, 0.06f);
				}
		}
	void OnCollisionEnter(Collision col){
				if (col.gameObject.tag == "Car") {
						if (targetCar.GetComponent<VehicleCollision> ().atPickupPoint) {
								pickedUp = true;
								gameObject.SetActive (false);
						} else {
								// The hit flag means repeated contacts trigger the failure only
								// once.
								if (hit == false) {
										this.audio.Play ();
										this.GetComponent<Animator> ().SetTrigger ("Die");
										transform.LookAt (targetCar.transform.position);
										hit = true;
										
										GameObject.Find ("LevelFailedText").GetComponent<Text> ().text = "Try not to hit the person.";
										GameObject.Find ("LevelFailedText").GetComponent<Text> ().enabled = true;
										
										GameObject.Find ("GameManager").GetComponent<GameManager> ().StartCoroutine ("LevelFailed");
								}
						}
				}
		}
}

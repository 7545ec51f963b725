/*
 * Ends a paraglider run with a pass or a fail. Collisions, checkpoint triggers and per-frame
 * checks of height and body tilt each set a message in levelFailedText and start the GameManager's
 * LevelComplete or LevelFailed coroutine by name. Checkpoint triggers add to a visit count, and a
 * landing passes only when that count equals the length of the checkpoints array. Start must run
 * first, since Update uses the GliderBody object and the AudioSource that Start looks up.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ParagliderCollision : MonoBehaviour {

	public AudioClip fallAudio;
	public bool hasOpenedParachute;
	public bool canOpenParachute;
	public bool parachuteOpened;
	public bool blasted;
	public GameObject Game_Manager;
	public AudioClip splashSound;
	public GameObject Splash;
	public GameObject mainCam;
	public Text levelFailedText;
	
	public GameObject[] checkpoints;
	public int checkpointsVisited;
	
	private float t;
	private GameObject gliderBody;

	private AudioSource audioSource;
	private bool drowned;
	private bool tiltFailed;
	
	public Animator diver;

	// Use this for initialization
	void Start () {
		hasOpenedParachute = false;
		canOpenParachute = true;
		checkpointsVisited = 0;
		parachuteOpened = false;
		t = 0;
		gliderBody = GameObject.Find("GliderBody");
		blasted = false;
		audioSource = GetComponent<AudioSource>();
	}

	void OnCollisionEnter(Collision col){
		if(col.gameObject.tag=="LandZone")
		{
			diver.SetBool("Land",true);
			GetComponent<ParaglideController>().landed = true;
			// Both branches zero pitch and roll but keep yaw, set speedFactor to 10 and make the
			// body kinematic. For example, with three checkpoints and two visited, the count is 2
			// and the length is 3, so the run fails with the checkpoint message.
			if(checkpointsVisited == checkpoints.Length)
			{
				transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0);
				GetComponent<ParaglideController>().speedFactor = 10;
				rigidbody.isKinematic = true;
				Game_Manager.GetComponent<GameManager>().StartCoroutine("LevelComplete");
			}
			else
			{
				transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0);
				levelFailedText.text = "You must visit all the checkpoints.";
				levelFailedText.enabled = true;
				GetComponent<ParaglideController>().speedFactor = 10;
				rigidbody.isKinematic = true;
				Game_Manager.GetComponent<GameManager>().StartCoroutine("LevelFailed");
			}
		}
		else if (col.gameObject.name != "GliderBody")
		{
			// canOpenParachute is cleared only in Update's below-500 branch, so a hit after that
			// point gets the height message.
			if(!canOpenParachute)
			{
				diver.SetBool("Land",true);
				levelFailedText.text = "Open parachute at a greater height.";
			}
			else
			{
				levelFailedText.text = "Try not to hit other objects.";
			}
			levelFailedText.enabled = true;
			Debug.Log(col.gameObject.name);
			GetComponent<ParaglideController>().speedFactor = 0;
			Game_Manager.GetComponent<GameManager>().StartCoroutine("LevelFailed");
		}
	}

	void OnTriggerEnter(Collider col){
		if(col.gameObject.tag == "Checkpoint")
		{
			// Disabling the box collider stops the trigger from firing again, so each checkpoint
			// is counted once even if the glider flies back through it.
			col.GetComponent<BoxCollider>().enabled = false;
			checkpointsVisited++;
			GameObject.Find("CheckpointSound").audio.Play();
		}
	}

	// Update is called once per frame
	void Update () {
		// tiltFailed lifts the glider and fails the level once, not every frame it stays tilted.
		if(parachuteOpened && !tiltFailed){
			// localEulerAngles are read in the range 0 to 360, so negative tilts wrap around. A
			// pitch of -45 reads as 315 and passes, while -50 reads as 310 and fails. Pitch may go
			// just under 50 degrees either way, and roll up to 90 degrees either way.
			if(gliderBody.transform.localEulerAngles.x > 50 && gliderBody.transform.localEulerAngles.x < 180){
				Debug.Log(gliderBody.transform.localEulerAngles);
				gliderBody.transform.Translate(0,1,0);
				levelFailedText.text = "Try to keep it straight.";
				levelFailedText.enabled = true;
				tiltFailed = true;
				Game_Manager.GetComponent<GameManager>().StartCoroutine("LevelFailed");
			}else if(gliderBody.transform.localEulerAngles.x < 320 && gliderBody.transform.localEulerAngles.x > 180){
				Debug.Log(gliderBody.transform.localEulerAngles);
				gliderBody.transform.Translate(0,1,0);
				levelFailedText.text = "Try to keep it straight.";
				levelFailedText.enabled = true;
				tiltFailed = true;
				Game_Manager.GetComponent<GameManager>().StartCoroutine("LevelFailed");
			}else if(gliderBody.transform.localEulerAngles.z > 90 && gliderBody.transform.localEulerAngles.z < 180){
				Debug.Log(gliderBody.transform.localEulerAngles);
				gliderBody.transform.Translate(0,1,0);
				levelFailedText.text = "Try to keep it straight.";
				levelFailedText.enabled = true;
				tiltFailed = true;
				Game_Manager.GetComponent<GameManager>().StartCoroutine("LevelFailed");
			}else if(gliderBody.transform.localEulerAngles.z < 270 && gliderBody.transform.localEulerAngles.z > 180){
				Debug.Log(gliderBody.transform.localEulerAngles);
				gliderBody.transform.Translate(0,1,0);
				levelFailedText.text = "Try to keep it straight.";
				levelFailedText.enabled = true;
				tiltFailed = true;
				Game_Manager.GetComponent<GameManager>().StartCoroutine("LevelFailed");
			}
		}
		else if(transform.position.y < 500 && !hasOpenedParachute){
			diver.SetBool("Fall",true);
			hasOpenedParachute = true;
			canOpenParachute = false;
			audio.clip = fallAudio;
			audio.Play();
			gliderBody.transform.Translate(new Vector3(0, -20, 20));
			GameObject.FindGameObjectWithTag("LandZone").SetActive(false);
			StartCoroutine("LevelFailCoroutine");
		}
		// Splash is set active again on every frame the glider spends below -10, not just the
		// first.
		if(transform.position.y < -10){
			Splash.SetActive(true);
			// drowned keeps the splash sound and the failure from restarting every frame spent below -10.
			if(!drowned)
			{
				audioSource.loop = false;
				audioSource.clip = splashSound;
				audioSource.Play();
				drowned = true;
				Game_Manager.GetComponent<GameManager>().StartCoroutine("LevelFailed");
			}
		}
	}
	

	/// <summary>
	/// Starts LevelFailed 1.5 seconds after the call, while the fall clip set in Update is playing.
	/// </summary>
	IEnumerator LevelFailCoroutine()
	{
		yield return new WaitForSeconds(1.5f);
		Game_Manager.GetComponent<GameManager>().StartCoroutine("LevelFailed");
	}
}

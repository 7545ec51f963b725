using UnityEngine;

public class ParaglideController : MonoBehaviour {
	public float speedFactor;
	public bool landed;

	// Glides forward at speedFactor units a second until it has landed.
	void Update () {
		if (!landed) {
			transform.Translate (0, 0, speedFactor * Time.deltaTime);
		}
	}
}

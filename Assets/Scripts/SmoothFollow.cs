/*
 * Positions the camera behind and above a target, easing its yaw and height toward the target's
 * each LateUpdate. Start caches the UIController from ui_con; for level indices 1, 4 and 7 it also
 * caches the car's VehicleCollision and the person's GoToCar, and for 3, 6 and 9 it starts a timer
 * that later sets dropped. Before each follow step, LateUpdate rewrites target, distance, height
 * and damping from UIController state for the loaded level.
 */
using System;
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
[Serializable]
public class SmoothFollow : MonoBehaviour
{
	public Transform target;

	public float distance = 10f;

	public float height = 5f;

	public float heightDamping = 2f;

	public float rotationDamping = 3f;

	public float forceZ;

	public GameObject ui_con;

	public UIController UI_Access;

	public bool dropped;

	public bool falling;

	public VehicleCollision VC;

	public GoToCar GTC;

	public virtual void Start()
	{
		UI_Access = ui_con.GetComponent<UIController>();
		// VC and GTC are assigned only for these indices, and LateUpdate reads them only under the
		// same check.
		if (Application.loadedLevel == 1 || Application.loadedLevel == 4 || Application.loadedLevel == 7)
		{
			VC = UI_Access.car.GetComponent<VehicleCollision>();
			GTC = UI_Access.person.GetComponent<GoToCar>();
		}
		Debug.Log("abay");
		if (Application.loadedLevel == 3 || Application.loadedLevel == 6 || Application.loadedLevel == 9)
		{
			falling = false;
			dropped = false;
			Debug.Log("han");
			// Three seconds after Start, dropped turns true, which enables the zoom-in branch in
			// LateUpdate.
			StartCoroutine(ChangeDamping());
		}
		forceZ = UI_Access.paragliderForceZ;
	}

	public virtual System.Collections.IEnumerator ChangeDamping()
	{
		yield return new WaitForSeconds(3);
		Debug.Log("bhai");
		dropped = true;
	}

	public virtual void LateUpdate()
	{
		// While the car is at the pickup point and the person is not yet picked up, the camera
		// tracks the person. Once picked up, it tracks the car again; otherwise target stays
		// unchanged.
		if (Application.loadedLevel == 1 || Application.loadedLevel == 4 || Application.loadedLevel == 7)
			if (VC.atPickupPoint && !GTC.pickedUp)
			{
				target = UI_Access.person.transform;
				transform.LookAt(UI_Access.person.transform);
			}
			else if (GTC.pickedUp) target = UI_Access.car.transform;
		if (Application.loadedLevel == 2 || Application.loadedLevel == 5 || Application.loadedLevel == 8)
			if (UI_Access.dropped)
			{
				distance = 15f;
				height = 10f;
				heightDamping = 3f;
				rotationDamping = 4f;
				target = UI_Access.person.transform;
			}
		if (Application.loadedLevel == 3 || Application.loadedLevel == 6 || Application.loadedLevel == 9)
		{
			forceZ = UI_Access.paragliderForceZ;
			falling = !UI_Access.canOpenPara;
			// Steps are applied per frame, not scaled by time. A limit can be passed by part of
			// one step: a distance of 19.8 becomes 20.3.
			if (UI_Access.paraOpened)
			{
				if (distance < 20f) distance += 0.5f;
				if (height < 25f) height += 0.1f;
				if (heightDamping > 2f) heightDamping -= 0.1f;
				// Once heightDamping drops below 2.4, it snaps to 2 or 1 by the sign of forceZ; a
				// forceZ of exactly 0 leaves it unchanged.
				if (heightDamping < 2.4f && forceZ < 0) heightDamping = 2f;
				if (heightDamping < 2.4f && forceZ > 0) heightDamping = 1f;
			}
			else if (falling)
			{
				if (distance < 40f) distance++;
				if (height > 1f) height--;
				if (heightDamping > 2f) heightDamping--;
			}
			else if (dropped)
			{
				if (distance > 2.9f) distance -= 0.1f;
				if (height > 13.1f) height -= 0.1f;
				if (heightDamping < 15f) heightDamping += 0.1f;
			}
		}
		// With no target, the camera keeps its current position.
		if (!target) return;
		var wantedRotationAngle = target.eulerAngles.y;
		var wantedHeight = target.position.y + height;
		var currentRotationAngle = transform.eulerAngles.y;
		var currentHeight = transform.position.y;
		// The lerp factor is damping times frame time: a rotationDamping of 3 at 60 fps covers 5%
		// of the remaining angle each frame.
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
		// Starting from the target, the camera moves back by distance along the smoothed yaw, then
		// takes the smoothed height as its y.
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		transform.position = new Vector3( transform.position.x, currentHeight , transform.position.z);
		transform.LookAt(target);
	}

	public virtual void Main()
	{
	}
}
